/*
 * Button handler that stores the chosen language and reloads the active scene, so localized
 * components in that scene run Start again with it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SetLanguageButton : MonoBehaviour {
    public SystemLanguage Language;

    // Use this for initialization
    private void Start() {
        Button button = this.GetComponent<Button>();
        button.onClick.AddListener(OnClick);

    }

    private void OnClick() {
        LocalizationManager.SetCurrentLanguage(this.Language);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
