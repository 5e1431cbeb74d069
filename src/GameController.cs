/*
 * Runs one math quiz level. It builds a column of questions and a shuffled column of answers,
 * moves the active question forward on each correct pick, and ends the level with a win after the
 * last question or a loss when the active question crosses the dead line. Answers that reach their
 * end point are moved back to the bottom of the column and can take the next queued result. Two
 * charged powers remove upcoming questions through DropQuestionList. Start must fill the shared
 * lists and questionIndex before Update or any answer callback reads them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameController : MonoBehaviour
{
    [SerializeField] private SoundController soundController;
    [SerializeField] private QuestionMakerController questionMaker;
    [SerializeField] private AnswerMakerController answerMaker;
    [SerializeField] private ActivatedPower numberDrop;
    [SerializeField] private ActivatedPower goldBall;
    [SerializeField] private GameObject ballDropperPrefab;
    [SerializeField] private GameObject explosionPrefab;
    [SerializeField] private GameObject gameCanvas;
    [SerializeField] private Camera gameCamera;
    [SerializeField] private ParticleSystem dropEffect;
    /// <summary>
    /// Index into shownQuestion of the active question; drops only remove entries after it, so it
    /// stays valid.
    /// </summary>
    private int questionIndex;
    /// <summary>
    /// Vertical spacing in world units between stacked items, also used to work out how many
    /// answers fit on screen.
    /// </summary>
    public float offset = 1.3f;

    private Transform deadLine;
    private UI_Controller ui_controller;
    /// <summary>
    /// Bottom-most answer placed so far; the next recycled answer is positioned relative to it.
    /// </summary>
    private AnswerBehaviuor lastAnswerBeenJump;
    // Gold Coins
    private int goldAnswer = -1;
    // Set by the first win or loss, so the level ends once; a rollback lets it play on.
    private bool gameOver;

    private List<QuestionBehaviuor> shownQuestion;
    private List<AnswerBehaviuor> shownAnswer;
    /// <summary>
    /// Results not yet shown, kept in question order and handed out as answers recycle.
    /// </summary>
    private List<int> answerAddQueue;
    /// <summary>
    /// Answers already used or whose questions were dropped, whose values may be replaced on their
    /// next recycle.
    /// </summary>
    private HashSet<AnswerBehaviuor> answersToRemove;

    private void Awake()
    {
        deadLine = GameObject.FindGameObjectWithTag("DeadLine").GetComponent<Transform>();
        ui_controller = GameObject.FindGameObjectWithTag("UI_Controller").GetComponent<UI_Controller>();
    }
    void Start()
    {
        PowerHelper.SetupPowers(this.numberDrop, this.goldBall);
        SetupQuestionsAndAnswers(GameModes.GetNumberCount(MainMenuManager.GetCurrentLevel(), GameInfo.Settings.math.maxQuestions));
    }

    void SetupQuestionsAndAnswers(int count)
    {
        shownQuestion = new List<QuestionBehaviuor>();
        shownAnswer = new List<AnswerBehaviuor>();
        answerAddQueue = new List<int>();
        answersToRemove = new HashSet<AnswerBehaviuor>();

        // Seeding with the level number gives each level the same colour every play (level 3 seeds
        // 23757); reseeding with TickCount afterwards keeps the questions different each run.
        Random.InitState(MainMenuManager.GetCurrentLevel() * 7919);
        Color color = GameButton.GenerateColor(Random.Range(0.0f, 1.0f), 0.4f, 1.0f);

        Random.InitState(System.Environment.TickCount);
        List<MathQuestion> questions = RandomQuestions.Generate(count);

        Vector3 pos = questionMaker.transform.position;
        foreach (var question in questions)
        {
            QuestionBehaviuor shown = CreateQuestion(question, color);
            shownQuestion.Add(shown);
            shown.transform.position = pos;
            shown.Active(true);
            pos.y -= offset;
        }
        shownQuestion[0].ToggleQuestion(true);

        // Number of answer slots between the answer maker and the dead line, truncated: a gap of 5
        // with offset 1.3 gives (int)(3.85 + 1) = 4.
        int showCount = (int)(((deadLine.transform.position.y - answerMaker.transform.position.y) / offset) + 1);
        var nums = new List<int>();
        // The first showCount results go on screen and the rest wait in the queue.
        foreach (var question in questions)
        {
            if (nums.Count < showCount)
            {
                nums.Add(question.result);
            }
            else
            {
                answerAddQueue.Add(question.result);
            }
        }

        // Only the visible answers are shuffled; the queue keeps question order.
        RandomNumbers.Mix(nums);
        pos = answerMaker.transform.position;
        foreach (var answer in nums)
        {
            AnswerBehaviuor shown = CreateAnswer(answer, color);
            shownAnswer.Add(shown);
            shown.transform.position = pos;
            shown.Active(true);
            pos.y -= offset;
        }

        // With zero questions, shownQuestion[0] above already throws, so this line always has an
        // answer to use.
        SetLastAnswerBeenJumped(shownAnswer[shownAnswer.Count - 1]);
    }

    void Update()
    {
        if (MainMenuManager.IsGamePaused())
        {
            return;
        }
        // If player do not answer question and the active Question reach the End Point, then GameOver
        if (shownQuestion.Count > 0 && shownQuestion[questionIndex].gameObject.transform.position.y >= deadLine.position.y)
        {
            if (!shownQuestion[questionIndex].IsRollingBack())
            {
                ActiveAnswerOrQuestionReachEndPoint();
            }
        }
    }

    private QuestionBehaviuor CreateQuestion(MathQuestion question, Color color)
    {
        return questionMaker.CreateQuestion(question.num1, question.operation, question.num2, color);
    }
    private AnswerBehaviuor CreateAnswer(int answer, Color color)
    {
        return answerMaker.CreateAnswer(answer, color);
    }

    private void AttemptToGoNextQuestion()
    {
        print("at: " + questionIndex + " + 1 = " + (questionIndex + 1) + " shownQuestion.Count = " + shownQuestion.Count);

        // Wins when no question follows the active one.
        if (questionIndex + 1 < shownQuestion.Count)
        {
            GoToNextQuestion();
        }
        else
        {
            GameOver(true);
        }
    }

    private void GoToNextQuestion()
    {
        shownQuestion[questionIndex].ToggleQuestion(false);
        questionIndex++;
        shownQuestion[questionIndex].ToggleQuestion(true);
    }

    private void SetLastAnswerBeenJumped(AnswerBehaviuor answer)
    {
        lastAnswerBeenJump = answer;
    }

    private void MakeCurrentAnswerJump(AnswerBehaviuor answer)
    {
        // A recycled answer gets a new value only if it is marked for removal and either more than
        // keepAnswers are marked or it is hidden; with an empty queue it keeps its old value and
        // stays marked.
        if (answersToRemove.Contains(answer))
        {
            if (answersToRemove.Count > GameInfo.Settings.math.keepAnswers || answer.IsHidden())
            {
                if (answerAddQueue.Count > 0)
                {
                    Debug.LogFormat("Adding answer {0} in place of {1}", answerAddQueue[0], answer.GetAnswer());
                    answer.SetAnswer(answerAddQueue[0]);

                    // The queued value may be the current gold target set while it was off screen,
                    // so gold is applied here.
                    if (answerAddQueue[0] == this.goldAnswer)
                    {
                        answer.SetGold();
                    }

                    answersToRemove.Remove(answer);
                    answerAddQueue.RemoveAt(0);
                }
            }
        }

        // If the last placed answer is less than one offset above the maker, the answer goes one
        // offset below it; otherwise it goes one offset below the maker. With maker y 0: last at
        // 0.5 gives -0.8, last at 2.0 gives -1.3.
        if (lastAnswerBeenJump.transform.position.y - answerMaker.transform.position.y < offset)
        {
            answer.gameObject.transform.position = new Vector3(
                    lastAnswerBeenJump.transform.position.x,
                    lastAnswerBeenJump.transform.position.y - offset,
                    lastAnswerBeenJump.transform.position.z);
        }
        else
        {
            answer.gameObject.transform.position = new Vector3(
                    answerMaker.transform.position.x,
                    answerMaker.transform.position.y - offset,
                    answerMaker.transform.position.z);
        }

        SetLastAnswerBeenJumped(answer);
    }

    private void GameOver(bool isWin)
    {
        // Lets the panel and sound fire once per play; StartRollback clears the flag.
        if (gameOver)
        {
            return;
        }
        gameOver = true;
        if (isWin)
        {
            // Invoke looks the method up by name, so renaming LevelCompleted stops the win panel
            // without a compile error.
            this.Invoke("LevelCompleted", 1f);
        }
        else
        {
            ui_controller.ShowLosePanel();
            soundController.PlayLoseSound();
        }
    }

    private void LevelCompleted()
    {
        ui_controller.ShowWinPanel();
        soundController.PlayWinSound();
    }

    /// <summary>
    /// Sets the layer of every descendant, but not of trans itself.
    /// </summary>
    void ChangeLayersRecursively(Transform trans, string name)
    {
        foreach (Transform child in trans)
        {
            child.gameObject.layer = LayerMask.NameToLayer(name);
            ChangeLayersRecursively(child, name);
        }
    }

    private void AnswerCorrect(AnswerBehaviuor answer)
    {
        // A correct gold pick fires the gold power, hides the answer behind an explosion and drops
        // a share of the remaining questions, with dropCount read as a percentage.
        if (answer.GetAnswer() == goldAnswer)
        {
            // Gold Coins
            goldBall.ActivatePower();
            // Once fired, no answer is gold until the power fills again.
            goldAnswer = -1;

            var explosion = GameObject.Instantiate(explosionPrefab, answer.gameObject.transform.position, Quaternion.Euler(90, 0, 0));
            ChangeLayersRecursively(explosion.transform, "UI");
            soundController.PlayExplodeSound();
            answer.SetVisible(false);

            this.DropQuestionsRate(GameInfo.Settings.math.goldBall.dropCount / 100f);
        }

        answer.ChangeColor("green");
        shownQuestion[questionIndex].ChangeColor("green");
        soundController.PlayCorrectSound();

        // Marks the used answer so it can take a queued value when it recycles.
        answersToRemove.Add(answer);

        if (numberDrop.Increase())
        {
            numberDrop.ActivatePower();
            DropQuestions(GameInfo.Settings.math.ballDrop.dropCount);
            dropEffect.Play();
            soundController.PlayDropSound();
        }

        // The gold target is the next question's result, read after any drop above has removed
        // questions; if that answer is not on screen, MakeCurrentAnswerJump marks it later.
        if (goldBall.Increase() && questionIndex + 1 < shownQuestion.Count)
        {
            // Gold Coins
            goldAnswer = shownQuestion[questionIndex + 1].GetAnswer();
            AnswerBehaviuor gold = shownAnswer.Find(a => a.GetAnswer() == goldAnswer);
            if (gold != null)
            {
                gold.SetGold();
            }
        }

        // Advancing comes last, so the win check sees the question count after this pick's drops.
        AttemptToGoNextQuestion();
    }

    private void AnswerWrong(AnswerBehaviuor answer)
    {
        answer.ChangeColor("red");
        shownQuestion[questionIndex].ChangeColor("red");
        soundController.PlayWrongSound();
        // A wrong pick clears both power charges; nothing else is lost.
        numberDrop.ResetPower();
        goldBall.ResetPower();
    }



    private void DropQuestionsRate(float rate)
    {
        // With rate 0.5, 9 questions and index 2, (int)(0.5 * 7) gives 3. The 6 questions after
        // the active one are shuffled, and all but 3 are removed from the front, which leaves 3
        // random picks.
        int questionDropCount = (int)(rate * (shownQuestion.Count - questionIndex));
        Debug.LogFormat("Remaining questions: {0}", shownQuestion.Count - questionIndex);
        Debug.LogFormat("Drop Count: {0}", questionDropCount);
        List<QuestionBehaviuor> currQuestions = new List<QuestionBehaviuor>();
        for (int i = questionIndex + 1; i < shownQuestion.Count; i++)
        {
            currQuestions.Add(shownQuestion[i]);
        }
        RandomNumbers.Mix(currQuestions);
        currQuestions.RemoveRange(0, currQuestions.Count - questionDropCount);
        Debug.LogFormat("After mix: {0}", currQuestions.Count);

        DropQuestionList(new HashSet<QuestionBehaviuor>(currQuestions));
    }

    void DropQuestions(int count)
    {
        HashSet<QuestionBehaviuor> toDrop = new HashSet<QuestionBehaviuor>();
        for (int i = questionIndex + 1; i < shownQuestion.Count; i++)
        {
            // Post-decrement stops after count items: count 2 takes the next two questions, and
            // count 0 takes none.
            if (count-- == 0) break;
            toDrop.Add(shownQuestion[i]);
        }
        DropQuestionList(toDrop);
    }

    void DropQuestionList(HashSet<QuestionBehaviuor> toDrop)
    {
        // Dropped questions and copies of their answers are parented to this instance, and are
        // destroyed with it after 2.5 seconds.
        var ballDrooper = GameObject.Instantiate(ballDropperPrefab, gameCanvas.transform);
        var localQuestionsHolder = ballDrooper.transform.Find("QuestionHolder").gameObject;
        var localAnswersHolder = ballDrooper.transform.Find("AnswerHolder").gameObject;

        foreach (var question in toDrop)
        {
            question.gameObject.transform.SetParent(localQuestionsHolder.transform);
            int anum = question.GetAnswer();
            shownQuestion.Remove(question);
            // Matches by value, taking the first match. A result not on screen is removed from the
            // queue so it never appears.
            var answer = shownAnswer.Find(a => a.GetAnswer() == anum);
            if (answer == null)
            {
                answerAddQueue.Remove(anum);
                continue;
            }

            answersToRemove.Add(answer);
            Debug.LogFormat("Setting remove answer {0}", answer.GetAnswer());

            // A copy falls with the dropper while the original is hidden and marked, so it can
            // return later with a queued value.
            GameObject.Instantiate(answer.gameObject, localAnswersHolder.transform);
            answer.SetVisible(false);
        }

        // Restacks from one offset below the maker every question at or below it, closing the
        // gaps; questions already above the maker keep their place.
        var pos = questionMaker.transform.position;
        pos.y -= offset;
        foreach (var question in shownQuestion)
        {
            if (question.transform.position.y <= questionMaker.transform.position.y)
            {
                question.transform.position = pos;
                pos.y -= offset;
            }
        }

        GameObject.Destroy(ballDrooper, 2.5f);
    }

    // Public Methods
    public bool IsGameOn()
    {
        // Reflects only the pause state, not whether the level has ended.
        return !MainMenuManager.IsGamePaused();
    }

    public void AttemptToAnswerQuestion(int value, AnswerBehaviuor answer)
    {
        if (gameOver)
        {
            return;
        }
        // Compares the picked value with the active question's result.
        if (shownQuestion[questionIndex].GetAnswer() == value)
        {
            AnswerCorrect(answer);
        }
        else
        {
            AnswerWrong(answer);
        }
    }

    public void ActiveAnswerOrQuestionReachEndPoint()
    {
        GameOver(false);

    }

    public void AnswerReachEndPoint(AnswerBehaviuor answer)
    {
        MakeCurrentAnswerJump(answer);
    }

    public void StartRollback(float time, float speed)
    {
        // Clearing the flag lets play resume and lets a later win or loss fire again; answers roll
        // back at one fifth of the given time and speed.
        gameOver = false;
        QuestionBehaviuor[] questions = questionMaker.gameObject.GetComponentsInChildren<QuestionBehaviuor>();
        foreach (QuestionBehaviuor question in questions)
        {
            question.StartRollback(time, speed);
        }

        AnswerBehaviuor[] answers = answerMaker.gameObject.GetComponentsInChildren<AnswerBehaviuor>();
        foreach (AnswerBehaviuor answer in answers)
        {
            answer.StartRollback(time / 5f, speed / 5f);
        }
    }

}
