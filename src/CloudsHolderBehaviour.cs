/*
 * Scrolls two clouds left and leapfrogs them, so the pair tiles endlessly. The code expects at
 * least two entries in `clouds`.
 */
using UnityEngine;

public class CloudsHolderBehaviour : MonoBehaviour
{
    [SerializeField]
    private GameObject[] clouds;

    [SerializeField]
    private float cloudSpeed;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        MoveCloud(clouds[0]);
        MoveCloud(clouds[1]);
    }

    void MoveCloud(GameObject cloud) {
        float cloudLerpFactor = 0.125f;
		
        // The test uses the world x value, but the reposition uses local coordinates: the cloud is
        // placed 25 units to the right of its partner.
        if(cloud.transform.position.x < -20.0f) {
            float cloudDistance = 25;
			if(cloud == clouds[0])
			{
				clouds[0].transform.localPosition = new Vector3(clouds[1].transform.localPosition.x + cloudDistance, clouds[1].transform.localPosition.y, clouds[1].transform.localPosition.z);
			}
			else
			{
				clouds[1].transform.localPosition = new Vector3(clouds[0].transform.localPosition.x + cloudDistance, clouds[0].transform.localPosition.y, clouds[0].transform.localPosition.z);
			}
        }

        Vector3 start = new Vector3(cloud.transform.localPosition.x - cloudSpeed, cloud.transform.localPosition.y, cloud.transform.localPosition.z);

        // Lerping 1/8 of the way toward a point `cloudSpeed` further left moves each cloud
        // `cloudSpeed` × 0.125 per frame. For example, 0.8 gives 0.1 per frame, independent of
        // frame time.
        Vector3 newPos = Vector3.Lerp(cloud.transform.localPosition, start, cloudLerpFactor);
        cloud.transform.localPosition = newPos;
    }
}
