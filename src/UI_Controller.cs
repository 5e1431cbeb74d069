using UnityEngine;

/// <summary>
/// The math level's link to the main menu: registers the level, reports its end and acts on the
/// scene when the menu asks.
/// </summary>
public class UI_Controller : MonoBehaviour, IGameController
{
    [SerializeField]
    private GameController gameController;
    [SerializeField]
    private GameObject gameCanvas;
    [SerializeField]
    private GameObject backgroundCanvas;
    [SerializeField]
    private CloudMover clouds;

    void Start()
    {
        MainMenuManager.LevelStarted(this);
    }

    public void ShowWinPanel()
    {
        MainMenuManager.LevelCompleted();
    }

    public void ShowLosePanel()
    {
        MainMenuManager.LevelFailed();
    }

    public void RollBackLevel()
    {
        gameController.StartRollback(5f, 20f);
    }

    public void ToggleDisplay(bool active)
    {
        gameCanvas.SetActive(active);
        backgroundCanvas.SetActive(active);
    }

    public void ScrollBackground(Vector2 offset)
    {
        clouds.Translate(offset);
    }
}
