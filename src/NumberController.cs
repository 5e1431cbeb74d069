/*
 * Shows an integer as the text of a UI Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumberController : MonoBehaviour
{
    [SerializeField]
    private Text text;

    public void SetNumber(int number)
    {
        text.text = number.ToString();
    }
}
