/*
 * Spawns a 5 by 8 grid of GameButton prefabs under ButtonContainer, numbering them 0 to 39 and
 * tinting each by its number.
 */
using UnityEngine;

public class ButtonTest : MonoBehaviour {

    public GameObject ButtonPrefab;
    public GameObject ButtonContainer;

	// Use this for initialization
	void Start () {

        var i = 0;

        for (var y = 5; y > -3; y--)
            for (var x = -2; x <3; x++)
            {
                var btn = Instantiate(ButtonPrefab,
                        new Vector3(x, y, 0), Quaternion.identity, ButtonContainer.transform);

                var b = btn.GetComponent<GameButton>();
                b.SetNumber(i);
                // i / 40 spreads the 40 buttons over 0 to just under 1, e.g. button 20 gives 0.5.
                b.SetColor(GameButton.GenerateColor(i / 40f, 0.4f, 1f));

                ++i;
            }
	}

    float MapColor(float b)
    {
        b = 0.1f + b * 0.6f;
        if (b > 0.25f) b += 0.2f;
        return b;
    }

	// Update is called once per frame
	void Update () {
	
	}
}
