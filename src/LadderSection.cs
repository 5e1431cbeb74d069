/*
 * One row of the level ladder: SetLevel sets its markers, background, color, side label and lock
 * state for a level from static game state, and InitPositionAndSize and SetOffset place it. Clicks
 * go back to the owning LadderScreen, either to choose the level or to open an explanation at the
 * row's height. InitPositionAndSize must run before SetOffset or ExplanationClicked, since it
 * caches the RectTransform they use.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

public class LadderSection : MonoBehaviour
{
    public GameObject pointer;
    public GameObject checkmark;
    public GameObject lockIcon;
    public GameObject powerGoldBall;
    public GameObject powerNumberDrop;
    public GameObject giftMarker;
    public GameObject sideLabel;
    public Text sideLabelText;
    public Button button;
    public LadderButton comingSoonBackground;
    public LadderButton fingerBackground;
    public LadderButton mathBackground;
    public LadderButton attackBackground;
    public LadderScreen screen;

    private RectTransform myTransform;

    private Vector2 basePosition;

    private int level;

    public void SetLevel(int level, bool force)
    {
        // Skips the work when a reused row gets the same level again; force redraws it anyway.
        if (this.level == level && !force)
            return;

        this.level = level;

        name = "LadderSection: " + level;

        pointer.SetActive(level == MainMenuManager.GetCurrentLevel());

        if (level == GameInfo.Settings.goldBallStart)
        {
            powerGoldBall.SetActive(true);
            AssignExplainButton(powerGoldBall, Explanation.GoldenBall);
        }
        else
        {
            powerGoldBall.SetActive(false);
        }

        if (level == GameInfo.Settings.numberDropStart)
        {
            AssignExplainButton(powerNumberDrop, Explanation.NumberDrop);
            powerNumberDrop.SetActive(true);
        }
        else
        {
            powerNumberDrop.SetActive(false);
        }

        giftMarker.SetActive(GiftManager.IsLevelGift(level));

        // Background selection

        var mode = GameModes.GetGameMode(level);

        // Modes without a case here keep the coming-soon background.
        var background = comingSoonBackground;

        switch (mode)
        {
            case GameMode.FINGER: background = fingerBackground; break;
            case GameMode.MATH: background = mathBackground; break;
            case GameMode.ATTACK: background = attackBackground; break;
        }

        // random button colors, deterministic across all runs

        UnityEngine.Random.InitState(level * 7919); // big prime number :)
        var buttonColor = GameButton.GenerateColor(UnityEngine.Random.Range(0f, 1f), 0.4f, 1f);
        UnityEngine.Random.InitState(Environment.TickCount); // back to default

        // Exactly one of the four backgrounds stays active.
        fingerBackground.gameObject.SetActive(fingerBackground == background);
        mathBackground.gameObject.SetActive(mathBackground == background);
        attackBackground.gameObject.SetActive(attackBackground == background);
        comingSoonBackground.gameObject.SetActive(comingSoonBackground == background);

        background.SetLevelAndColor(level, buttonColor);

        // Pointing the button at the active background's image makes its press tinting follow the
        // visible graphic.
        button.targetGraphic = background.ColoredImage;

        button.interactable = true;

        // Side label (game name)

        if (GameModes.IsModeStartLevel(level))
        {
            sideLabel.SetActive(true);
            sideLabelText.text = LocalizationManager.GetLocalizedText(GameModes.GetTitle(mode));
            AssignExplainButton(sideLabel, GameModes.GetExplanation(mode));
        }
        else
        {
            sideLabel.SetActive(false);
        }

        // Lock and Checkmark

        if (level > MainMenuManager.GetMaxLevel() + 1)
        {
            checkmark.SetActive(false);
            lockIcon.SetActive(true);
        }
        else
        {
            lockIcon.SetActive(false);
            checkmark.SetActive(level != MainMenuManager.GetMaxLevel() + 1);
        }
    }

    private void AssignExplainButton(GameObject obj, Explanation key)
    {
        var b = obj.GetComponent<Button>();
        // Clearing listeners first keeps a reused row from firing several explanation calls per
        // click.
        b.onClick.RemoveAllListeners();
        b.onClick.AddListener(() => ExplanationClicked(key));
    }

    public void InitPositionAndSize(Vector2 position, Vector2 size)
    {
        myTransform = GetComponent<RectTransform>();

        myTransform.anchoredPosition = basePosition = position;
        myTransform.sizeDelta = size;
    }

    public void SetOffset(float offset)
    {
        // The offset is applied from the stored base position, not added to the current one, so
        // repeated calls don't accumulate.
        myTransform.anchoredPosition = basePosition + new Vector2(0, offset);
    }

    public void Clicked()
    {
        screen.LevelChosen(level);
    }

    public void ExplanationClicked(Explanation key)
    {
        if (key == Explanation.None) return;
        Debug.Log("Explain clicked: " + key);
        screen.OpenExplanation(myTransform.anchoredPosition.y, key);
    }
}
