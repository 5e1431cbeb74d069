using UnityEngine;

public class CloudMover : MonoBehaviour {
    public Vector2 speed;
    private Material myMaterial;
    /// <summary>
    /// Static, so every cloud layer shares one scroll position and they all move together.
    /// </summary>
    static Vector2 pos = Vector2.zero;
    /// <summary>
    /// The game time of the last advance, so the shared position moves once a frame however many
    /// layers run.
    /// </summary>
    static float movedAt = -1;

    // Use this for initialization
    void Start () {
        myMaterial = GetComponent<MeshRenderer>().material;
        UpdateFromSettings();
	}
	
	// Update is called once per frame
	void Update () {
        if ( movedAt != Time.time )
        {
            movedAt = Time.time;
            pos += speed * Time.deltaTime;
        }
        myMaterial.mainTextureOffset = pos;
    }

    /// <summary>
    /// Shifts the shared position, so every cloud layer moves by the same amount.
    /// </summary>
    public void Translate( Vector2 offset )
    {
        pos += offset;
    }

    public void UpdateFromSettings()
    {
        // Only hides the mesh; Update keeps advancing the offset, so clouds resume in step when
        // shown again.
        GetComponent<MeshRenderer>().enabled = GameInfo.Settings.cloudsEnabled;
    }
}
