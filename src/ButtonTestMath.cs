/*
 * Builds a test grid of 8 rows (y 5 to -2) by 5 columns (x -2 to 2), which makes 40 buttons
 * numbered 0–39. The colour's first argument is s/40, running from 0 to 0.975.
 */
using UnityEngine;

public class ButtonTestMath : MonoBehaviour
{

    public GameObject ButtonPrefab;
    public GameObject ButtonContainer;
    public Vector3 ButtonScale;
    // Use this for initialization
    void Start()
    {
        int s = 0;
        for (int i = 5; i > -3; i--)
        {
            for (int j = -2; j < 3; j++)
            {
                GameObject st = Instantiate(ButtonPrefab, new Vector3(j, i, 0), Quaternion.identity, ButtonContainer.transform);
                st.transform.localScale = ButtonScale;
                st.GetComponent<ColoredButton>().SetColor(GameButton.GenerateColor(s / 40.0f, 0.4f, 1f));
                st.GetComponent<NumberController>().SetNumber(s);
                s++;
            }
        }
    }

    float MapColor(float b)
    {
        // Maps 0–1 onto 0.1–0.7, with a 0.2 jump above 0.25. For example, 0.5 gives 0.4 and then
        // 0.6.
        b = 0.1f + b * 0.6f;
        if (b > 0.25f)
        {
            b += 0.2f;
        }
        return b;
    }

    // Update is called once per frame
    void Update()
    {

    }


}
