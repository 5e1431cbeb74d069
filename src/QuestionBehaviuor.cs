using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One rising question bubble in the math mode. GameController checks the current one against the
/// dead line.
/// </summary>
public class QuestionBehaviuor : MonoBehaviour
{
    [SerializeField]
    private Text myText;

    [SerializeField]
    private MarkerController marker;

    [SerializeField]
    private GameObject highlight;

    private MathQuestion question;
    private bool active;
    private float rollBackTime;
    private float rollBackSpeed;
    private float speedMod;

    void Start()
    {
        speedMod = GameModes.GetSpeedMod(MainMenuManager.GetCurrentLevel());
    }

    void Update()
    {
        if (!active || MainMenuManager.IsGamePaused())
            return;

        // Moves like the answers: down at rollBackSpeed times the rising rate while the rollback
        // time, drained at that same rate, lasts.
        if (rollBackTime > 0)
        {
            transform.position -= Vector3.up * GameInfo.Settings.math.questionSpeed * Time.deltaTime * rollBackSpeed * speedMod;
            rollBackTime -= Time.deltaTime * rollBackSpeed;
        }
        else
        {
            transform.position += Vector3.up * GameInfo.Settings.math.questionSpeed * Time.deltaTime * speedMod;
        }
    }

    public void SetQuestion(MathQuestion question, Color color)
    {
        this.question = question;
        myText.text = question.num1 + " " + question.operation + " " + question.num2;
        marker.SetBaseColor(color);
        marker.ResetColor();
        highlight.SetActive(false);
    }

    public void Active(bool active)
    {
        this.active = active;
    }

    /// <summary>
    /// Highlights the question while it is the one to answer.
    /// </summary>
    public void ToggleQuestion(bool current)
    {
        highlight.SetActive(current);
    }

    public void ChangeColor(string color)
    {
        if (color == "green")
        {
            marker.SetGreenColor();
        }
        else if (color == "red")
        {
            marker.SetRedColor();
        }
    }

    public void StartRollback(float time, float speed)
    {
        rollBackTime = time;
        rollBackSpeed = speed;
    }

    public bool IsRollingBack()
    {
        return rollBackTime > 0;
    }

    public int GetAnswer()
    {
        return question.result;
    }
}
