/*
 * Shows the level-failed screen, choosing panels by how many TryAgain uses remain. With uses left,
 * it shows the chance count; with none, it offers a restart, plus a rewarded video when that ad is
 * available. Spending a chance or finishing the video rolls the level back, while restart restarts
 * it; each then hides the screen. While the screen is enabled, buying TryAgain100 calls
 * UseChanceClicked directly.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class LevelFailedScreen : MonoBehaviour {
    public GameObject noChancesPanel;
    public GameObject hasChancesPanel;

    public GameObject playVideoButton;
    public GameObject tryAgainButton;
    public GameObject orText;

    public Text chancesButtonText;

    public void OnEnable() {
        var uses = ExternalServices.Products.TryAgain.RemainingUses();
        if (uses > 0) {
            this.noChancesPanel.SetActive(false);
            this.hasChancesPanel.SetActive(true);

            this.chancesButtonText.text = string.Format(LocalizationManager.GetLocalizedText("ChancesRemaining"), uses);
        } else {
            this.tryAgainButton.SetActive(true);
            this.noChancesPanel.SetActive(true);
            this.hasChancesPanel.SetActive(false);
            var isAvailable = AdsManager.IsAvailable("rewardedVideo");
            this.playVideoButton.SetActive(isAvailable);
            this.orText.SetActive(isAvailable);
        }

        // Removed again in OnDisable, so a purchase only spends a chance while this screen is
        // showing.
        ExternalServices.Products.TryAgain100.OnBuy += UseChanceClicked;
    }

    public void OnDisable() {
        ExternalServices.Products.TryAgain100.OnBuy -= UseChanceClicked;
    }

    public void UseChanceClicked() {
        // If Consume fails, nothing rolls back and the screen stays open.
        if (ExternalServices.Products.TryAgain.Consume(1)) {
            MainMenuManager.RollBackLevel();
            gameObject.SetActive(false);
        }
    }

    public void BuyChanceClicked() {
        MainMenuManager.storeManager.StartPurchase(ExternalServices.Products.TryAgain100);
    }

    public void VideoClicked() {
        // Hidden first so a second tap cannot start another ad; only OnEnable shows it again.
        playVideoButton.SetActive(false);
        AdsManager.Show("rewardedVideo", (result, network) => {
            // Any other result leaves the screen open with the video button hidden.
            if (result == AdResult.SUCCESS) {
                MainMenuManager.serverConnection.SubmitEvent(new Messages.TrackAd {
                    network = network,
                    place = "REWARDEDVIDEO"
                });
                MainMenuManager.RollBackLevel();
                gameObject.SetActive(false);
            }
        });
    }

    public void RestartClicked() {
        MainMenuManager.RestartLevel();
        gameObject.SetActive(false);
    }
}
