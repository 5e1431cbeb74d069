/*
 * Shows a localized format string whose {0} is the localized price of a product looked up on a
 * StoreManager by its store id. If the price comes back null, it shows "..." and registers a
 * callback on AfterInitialized that fills in the price later. Alignment may be mirrored for
 * right-to-left languages.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedStoreText : MonoBehaviour {
    public string LocalizationKey;
    public string productId;
    public StoreManager storeManager;
    public bool ChangeAlignment;

    private Text text;
    private BaseProduct product;



    // Use this for initialization
    private void Start() {
        // A manager assigned in the inspector is kept; otherwise the first StoreManager found in
        // the scene is used.
        if (this.storeManager == null) {
            // Try and find
            this.storeManager = FindObjectOfType<StoreManager>();
        }


        this.text = this.GetComponent<Text>();
        this.product = this.storeManager.FindProductByStoreId(this.productId);
        string newPrice = this.storeManager.GetLocalizedPrice(product);
        // A null price leads to the placeholder plus a deferred update instead of an immediate
        // one.
        if (newPrice == null) {
            this.UpdateText("...");
            // The callback asks the manager again for the price of the product cached above.
            this.storeManager.AfterInitialized += () => {
                this.UpdateText(storeManager.GetLocalizedPrice(this.product));
            };
        }
        else {
            this.UpdateText(newPrice);
        }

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

    private void UpdateText(string price) {
        // price is either "..." or the localized price, and it replaces {0} in the pattern.
        this.text.text = string.Format(LocalizationManager.GetLocalizedText(LocalizationKey), price);
    }

}
