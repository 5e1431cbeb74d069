/*
 * When the current language reads right to left, mirrors this object's horizontal anchors once at
 * Start and swaps the left and right alignment of any attached Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class LayoutFlipper : MonoBehaviour {
    // Use this for initialization
    private void Start() {
        if (LocalizationManager.IsRTL()) {
            RectTransform rect = this.GetComponent<RectTransform>();
            Vector2 oldMin = rect.anchorMin;
            Vector2 oldMax = rect.anchorMax;
            // Both x anchors are mirrored and swapped so that min stays below max, e.g. anchors
            // 0.1 and 0.3 become 0.7 and 0.9; y anchors, pivot and offsets stay as they are.
            rect.anchorMin = new Vector2(1 - oldMax.x, oldMin.y);
            rect.anchorMax = new Vector2(1 - oldMin.x, oldMax.y);

            // Change alignment
            Text text = this.GetComponent<Text>();

            // The Text is optional, so without one only the anchors flip; centre alignments have
            // no case and stay unchanged.
            if (text != null) {
                switch (text.alignment) {
                    case TextAnchor.LowerRight:
                        text.alignment = TextAnchor.LowerLeft;
                        break;
                    case TextAnchor.LowerLeft:
                        text.alignment = TextAnchor.LowerRight;
                        break;
                    case TextAnchor.MiddleRight:
                        text.alignment = TextAnchor.MiddleLeft;
                        break;
                    case TextAnchor.MiddleLeft:
                        text.alignment = TextAnchor.MiddleRight;
                        break;
                    case TextAnchor.UpperRight:
                        text.alignment = TextAnchor.UpperLeft;
                        break;
                    case TextAnchor.UpperLeft:
                        text.alignment = TextAnchor.UpperRight;
                        break;
                }

            }
        }
    }
}
