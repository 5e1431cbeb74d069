using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Colours a bubble's marker: its base colour, or green, red or white.
/// </summary>
public class MarkerController : MonoBehaviour
{
    [SerializeField]
    private Graphic image;

    private Color baseColor;

    public void SetBaseColor(Color color)
    {
        baseColor = color;
    }

    public void ResetColor()
    {
        image.color = baseColor;
    }

    public void SetGreenColor()
    {
        image.color = Color.green;
    }

    public void SetRedColor()
    {
        image.color = Color.red;
    }

    public void SetWhiteColor()
    {
        image.color = Color.white;
    }
}
