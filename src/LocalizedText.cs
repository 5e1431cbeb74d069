/*
 * Replaces the Text content with the localized string for LocalizationKey once at Start. When
 * ChangeAlignment is set and the language is right to left, it swaps left and right horizontal
 * alignment.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedText : MonoBehaviour {
    public string LocalizationKey;
    public bool ChangeAlignment;

    // Use this for initialization
    private void Start() {
        var text = this.GetComponent<Text>();
        // The text is set only here, so a language change shows only after Start runs again, for
        // example after a scene reload.
        text.text = LocalizationManager.GetLocalizedText(LocalizationKey);

        if (ChangeAlignment && LocalizationManager.IsRTL()) {
            // Centre alignments have no case and stay unchanged.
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
