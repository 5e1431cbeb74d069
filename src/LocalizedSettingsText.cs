/*
 * Fills a Text with a localized format string whose {0} is a value read from GameInfo.Settings,
 * picked by displayedSetting. Start caches the Text, draws it once, then may mirror the alignment
 * for right-to-left languages. While the object is enabled, every GameInfo.OnSettingsUpdate event
 * redraws the text with the current values.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedSettingsText : MonoBehaviour {
    public string LocalizationKey;
    public DisplayedSetting displayedSetting;
    public bool ChangeAlignment;

    private Text text;
    private BaseProduct product;

    // Use this for initialization
    private void Start() {
        this.text = this.GetComponent<Text>();
        this.UpdateText();

        // Only the six left and right anchors are swapped; centre alignments are kept.
        if (ChangeAlignment && LocalizationManager.IsRTL()) {
            switch (this.text.alignment) {
                case TextAnchor.LowerRight:
                    this.text.alignment = TextAnchor.LowerLeft;
                    break;
                case TextAnchor.LowerLeft:
                    this.text.alignment = TextAnchor.LowerRight;
                    break;
                case TextAnchor.MiddleRight:
                    this.text.alignment = TextAnchor.MiddleLeft;
                    break;
                case TextAnchor.MiddleLeft:
                    this.text.alignment = TextAnchor.MiddleRight;
                    break;
                case TextAnchor.UpperRight:
                    this.text.alignment = TextAnchor.UpperLeft;
                    break;
                case TextAnchor.UpperLeft:
                    this.text.alignment = TextAnchor.UpperRight;
                    break;
            }
        }
    }

    /// <summary>
    /// Subscription follows the enabled state, and OnDisable removes the same handler, so a
    /// disabled object gets no redraws.
    /// </summary>
    private void OnEnable() {
        GameInfo.OnSettingsUpdate += this.UpdateText;
    }

    private void OnDisable() {
        GameInfo.OnSettingsUpdate -= this.UpdateText;
    }

    /// <summary>
    /// A setting with no case returns the literal "???", so it still shows up in the text rather
    /// than throwing.
    /// </summary>
    private string GetValue(DisplayedSetting setting) {
        switch (setting) {
            case DisplayedSetting.COINS_FB_CONNECT_COINS:
                return GameInfo.Settings.coins.fbConnectCoins.ToString();
            case DisplayedSetting.COINS_FB_INVITE_COINS:
                return GameInfo.Settings.coins.fbInviteCoins.ToString();
        }

        return "???";
    }

    private void UpdateText() {
        // The localized string is the format pattern, e.g. "Get {0} coins" with fbConnectCoins 50
        // gives "Get 50 coins".
        this.text.text = string.Format(LocalizationManager.GetLocalizedText(LocalizationKey), this.GetValue(displayedSetting));
    }

}
