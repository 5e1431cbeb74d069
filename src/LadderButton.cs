/*
 * Shows a level number in a UI text and, when enabled, tints a graphic with a color.
 */
using UnityEngine;
using UnityEngine.UI;

public class LadderButton : MonoBehaviour
{
    public Text LevelText;
    public Graphic ColoredImage;
    public bool SetColor = false;

    public void SetLevelAndColor(int level, Color color)
    {
        LevelText.text = level.ToString();
        // Without SetColor, the color argument is ignored and only the text changes.
        if (SetColor)
        {
            ColoredImage.color = color;
        }

    }
}
