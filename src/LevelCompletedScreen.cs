/*
 * Hides the completion screen and advances to the next level on click.
 */
using UnityEngine;

public class LevelCompletedScreen : MonoBehaviour
{

    public void NextLevelClicked()
    {
        gameObject.SetActive(false);

        MainMenuManager.NextLevel();
    }
}
