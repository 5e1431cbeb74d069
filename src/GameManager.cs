/*
 * Runs a tap-in-order level. A random set of numbers is generated, sorted, and spawned as buttons.
 * The player must tap the smallest remaining number, which is always `Numbers[0]`. `Numbers` is
 * the shared list of outstanding values, and `numberMap` links each value to its button. Correct
 * taps charge the drop and gold powers, wrong taps reset both, and an empty list triggers the win
 * after one second. `RandomNum` must fill `Numbers` before `InitialNumbers` reads it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour, IGameController
{
    public GameObject buttonGO;
    public Transform buttonContainer;
    public GameObject ballDropperPrefab;
    public ActivatedPower numberDrop;
    public ActivatedPower goldBall;
    public GameObject explosionPrefab;
    public CloudMover clouds;
    public GameObject backgroundCanvas;
    public GameObject gameCanvas;
    public Text levelNumber;
    public AudioManager audioManager;
    public ParticleSystem dropEffect;
    public GameObject[] particleIndex;
    public ParticleSystem[] effect;
    private int correctSound;
    private int goldBallNumber = -1;
    private List<int> Numbers;
    private Dictionary<int, GameObject> numberMap = new Dictionary<int, GameObject>();

    void Start()
    {
        MainMenuManager.LevelStarted(this);
        levelNumber.text = "" + MainMenuManager.GetCurrentLevel();
        correctSound = 0;
        RandomNum(GameModes.GetNumberCount(MainMenuManager.GetCurrentLevel(), GameInfo.Settings.finger.maxNumbers));
        InitialNumbers();
        PowerHelper.SetupPowers(numberDrop, goldBall);

        if (MainMenuManager.GetCurrentLevel() == 1)
        {
            MainMenuManager.ShowTutorial(LocalizationManager.GetLocalizedText("FingerExplain"));
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            RayCast();
        }
    }

    public void InitialNumbers()
    {
        int level = MainMenuManager.GetCurrentLevel();

        // Seeding with the level (level 2 gives 15838) makes the base colour the same on every
        // replay of a level. Reseeding from the tick count afterwards keeps the layout varied.
        UnityEngine.Random.InitState(level * 7919);
        Color baseColor = GameButton.GenerateColor(UnityEngine.Random.Range(0f, 1f), 0.4f, 1f);
        UnityEngine.Random.InitState(Environment.TickCount);

        float speedMod = GameModes.GetSpeedMod(MainMenuManager.GetCurrentLevel());
        List<Vector3> spawnPos = new List<Vector3>();
        // Sorting is what makes `Numbers[0]` the next correct answer throughout `RayCast` and
        // `DropBalls`.
        Numbers.Sort();
        int i = -2;
        List<int> r5_line1 = RandomNumbers.RandomList(5);
        List<int> r5_line2 = RandomNumbers.RandomList(5);
        List<int> r5_line3 = RandomNumbers.RandomList(5);
        foreach (int number in Numbers)
        {
            Vector3 pos;
            int row = UnityEngine.Random.Range(1, 3);
            if (row == 3 && r5_line3.Count <= 1)
            {
                row = 2;
            }
            if (row == 2 && r5_line2.Count <= 1)
            {
                row = 1;
            }
            switch (row)
            {
                case 1:
                    // x is the `RandomList` value shifted by -3. Row 1 sits at y = i + 2 and row 2
                    // at y = i + 1.
                    pos = new Vector3(r5_line1[0] - 3, i + 2);
                    r5_line1.RemoveAt(0);
                    break;
                case 2:
                    pos = new Vector3(r5_line2[0] - 3, i + 1);
                    r5_line2.RemoveAt(0);
                    break;
                default:
                    pos = new Vector3(r5_line3[0] - 3, i);
                    r5_line1.RemoveAt(0);
                    break;
            }
            if (r5_line1.Count <= 1)
            {
                i--;
                r5_line1 = r5_line2;
                r5_line2 = r5_line3;
                r5_line3 = RandomNumbers.RandomList(5);
            }
            spawnPos.Add(pos);
            GameObject button = Instantiate(buttonGO, pos, Quaternion.identity, buttonContainer);
            button.name = "BT " + number;
            GameButton g = button.GetComponent<GameButton>();
            g.speedMod = speedMod;
            g.SetNumber(number);
            g.SetColor(baseColor);
            // Lets a number be turned back into its button for colouring, gold marking and
            // dropping.
            numberMap[number] = button;
        }
    }

    void RandomNum(int length)
    {
        int size = 40;
        if (length > 40)
        {
            size = 80;
        }
        if (length > 80)
        {
            size = 99;
        }
        if (length > 99)
        {
            length = 99;
        }
        // Picks the smallest pool (40, 80 or 99) that holds `length` and caps `length` at 99.
        // Dropping the first `size - length` entries keeps `length` values. For example, length 50
        // uses a pool of 80 and removes 30.
        Numbers = RandomNumbers.RandomList(size);
        if (length < size) // Not efficient
        {
            Numbers.RemoveRange(0, size - length);
        }
    }

    void DoCollapse()
    {
        Collapser.Collapse(buttonContainer.gameObject, -1, 1f, -2.4f);
    }

    void RayCast()
    {
        if (MainMenuManager.IsGamePaused())
        {
            return;
        }
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // Does this ray intersect any objects in the scene
        if (Physics.Raycast(ray, out hit, 100f))
        {
            // Hits below y -2.55 are ignored.
            if (hit.transform.position.y < -2.55)
            {
                return;
            }
            // A "Green" tag marks a button that was already answered or cleared, so it takes no
            // further action.
            if (hit.collider.gameObject.tag != "Green")
            {
                if (hit.collider.gameObject.GetComponent<GameButton>().currentNumber == goldBallNumber)
                {
                    goldBall.ActivatePower();
                    Instantiate(explosionPrefab, hit.collider.transform.position, Quaternion.Euler(90, 0, 0));
                    // The gold button is treated as the current smallest number, so it leaves the
                    // front of the list.
                    Numbers.RemoveAt(0);
                    hit.collider.gameObject.tag = "Green";
                    hit.collider.gameObject.GetComponent<GameButton>().Fade(0.5f);
                    Debug.LogFormat("Before drop: {0}", Numbers.Count);
                    if (Numbers.Count > 0)
                    {
                        // The drop fraction arrives as a percentage, so 50 means half of the
                        // remaining numbers.
                        DropBallsRate(GameInfo.Settings.finger.goldBall.dropCount / 100f);
                    }
                    // The collapse is delayed one second, presumably to let dropped balls leave
                    // first; in the code it is simply invoked after 1 s.
                    Invoke("DoCollapse", 1f);
                    Debug.LogFormat("After drop: {0}", Numbers.Count);
                    audioManager.PlaySound("explode");
                    if (Numbers.Count == 0)
                    {
                        correctSound = 0;
                        Invoke("WinCanvas", 1f);
                    }
                }
                else if (hit.collider.gameObject.GetComponent<GameButton>().currentNumber == Numbers[0])
                {
                    hit.collider.gameObject.GetComponent<GameButton>().SetColor(Color.green);
                    correctSound++;
                    PlayWinSound();
                    hit.collider.gameObject.tag = "Green";
                    particleIndex[0].transform.position = hit.collider.gameObject.transform.position;
                    effect[0].Play();
                    Numbers.RemoveAt(0);
                    if (numberDrop.Increase())
                    {
                        numberDrop.ActivatePower();
                        DropBalls(GameInfo.Settings.finger.ballDrop.dropCount);
                        Invoke("DoCollapse", 1f);
                        audioManager.PlaySound("drop");
                        dropEffect.Play();
                    }
                    if (goldBall.Increase())
                    {
                        if (Numbers.Count > 0)
                        {
                            // The new gold ball is always the next correct number, and only if one
                            // remains.
                            goldBallNumber = Numbers[0];
                            numberMap[goldBallNumber].GetComponent<GameButton>().MakeGold();
                        }
                    }
                    if (Numbers.Count <= 0)
                    {
                        correctSound = 0;
                        Invoke("WinCanvas", 1f);
                    }
                }
                else
                {
                    audioManager.PlaySound("wrong");
                    particleIndex[1].transform.position = hit.collider.gameObject.transform.position;
                    effect[1].Play();
                    hit.collider.gameObject.GetComponent<GameButton>().SetColor(Color.red);
                    hit.collider.gameObject.tag = "Red";
                    // A wrong tap clears the progress of both powers.
                    goldBall.ResetPower();
                    numberDrop.ResetPower();
                }
            }
        }
    }

    void WinCanvas()
    {
        audioManager.PlaySound("win");
        MainMenuManager.LevelCompleted();
    }

    void PlayWinSound()
    {
        // The count cycles 1, 2, 3 through rising sounds, then restarts. The fourth correct tap in
        // a row plays "correct" again.
        if (correctSound == 1)
        {
            audioManager.PlaySound("correct");
        }
        if (correctSound == 2)
        {
            audioManager.PlaySound("correct2");
        }
        if (correctSound == 3)
        {
            audioManager.PlaySound("correct3");
            correctSound = 0;
        }
    }

    void DropBalls(int count)
    {
        GameObject o = Instantiate(ballDropperPrefab);
        // Takes up to `count` of the smallest remaining numbers. The buttons lose their colliders
        // and are parented to a dropper that is destroyed after 3 s, which takes them with it.
        while (--count >= 0 && Numbers.Count > 0)
        {
            int n = Numbers[0];
            Numbers.RemoveAt(0);
            GameObject g = numberMap[n];
            g.GetComponent<Collider>().enabled = false;
            g.transform.SetParent(o.transform);
        }
        Destroy(o, 3f);
    }

    void DropBallsRate(float rate)
    {
        GameObject o = Instantiate(ballDropperPrefab);
        // The count is truncated. For example, a rate of 0.5 with 7 numbers drops 3.
        int count = (int)(rate * Numbers.Count);
        List<int> n = new List<int>(Numbers); //Copy
        // Shuffling a copy makes the dropped numbers random picks instead of the lowest ones.
        // `Numbers` stays sorted because items are only removed from it.
        RandomNumbers.Mix(n);
        List<GameObject> g = new List<GameObject>();
        while (--count >= 0 && Numbers.Count > 0)
        {
            int i = n[0];
            n.RemoveAt(0);
            Numbers.Remove(i);
            GameObject go = numberMap[i];
            go.GetComponent<Collider>().enabled = false;
            go.transform.SetParent(o.transform);
        }
        Destroy(o, 3f);
    }

    public void DoRollBack(float time, float speed)
    {
        // The rollback is applied to every `GameButton` in the scene, not only the ones in
        // `buttonContainer`.
        GameButton[] buttons = FindObjectsOfType<GameButton>();
        foreach (GameButton button in buttons)
        {
            button.StartRollback(time, speed);
        }
    }

    public void TimeBackClicked()
    {
        DoRollBack(10f, 10f);
    }

    public void RollBackLevel()
    {
        DoRollBack(5f, 20f);
    }

    public void ToggleDisplay(bool active)
    {
        gameCanvas.SetActive(active);
        backgroundCanvas.SetActive(active);
        buttonContainer.gameObject.SetActive(active);
    }

    public void ScrollBackground(Vector2 offset)
    {
        clouds.Translate(offset);
    }

    public void ResetClicked()
    {
        MainMenuManager.StartLevel();
    }
}
