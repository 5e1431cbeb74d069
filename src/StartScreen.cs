/*
 * Hides the start screen and loads the current level when clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StartScreen : MonoBehaviour
{
    public void StartGameClicked()
    {
        gameObject.SetActive(false);

        MainMenuManager.StartLevel();
    }
}
