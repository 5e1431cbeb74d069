/*
 * Holds one UI Graphic so that callers can recolor it or get it back.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColoredButton : MonoBehaviour {
    [SerializeField]
    Graphic image;

    public void SetColor( Color color )
    {
        image.color = color;
    }

    public Graphic GetImage()
    {
        return image;
    }
}
