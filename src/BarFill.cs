/*
 * Drives a UI Image's fill and color with DOTween tweens, starting empty in normalColor.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BarFill : MonoBehaviour {

    public Image barTexture;

    public Color normalColor, activateColor;

    private void Start()
    {
        barTexture.fillAmount = 0f;
        barTexture.color = normalColor;
    }

    public void SetFill(float fill)
    {
        barTexture.DOFillAmount(fill, 0.3f);
    }

    /// <summary>
    /// Plays in order: fill to full, three flashes to activateColor (the last one held), then with
    /// resetAfter back to normalColor and empty; 1.3 seconds in all, 1.1 without reset.
    /// </summary>
    public void DoActivation(bool resetAfter = true)
    {
        var s = DOTween.Sequence();

        s.Append(barTexture.DOFillAmount(1f, 0.3f));
        s.Append(barTexture.DOColor(activateColor, 0.2f));
        s.Append(barTexture.DOColor(normalColor, 0.1f));

        s.Append(barTexture.DOColor(activateColor, 0.2f));
        s.Append(barTexture.DOColor(normalColor, 0.1f));

        s.Append(barTexture.DOColor(activateColor, 0.2f));

        if (resetAfter)
        {
            s.Append(barTexture.DOColor(normalColor, 0.1f));
            s.Append(barTexture.DOFillAmount(0f, 0.1f));
        }
    }

}
