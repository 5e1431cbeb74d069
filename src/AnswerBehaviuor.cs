/*
 * Drives one floating answer bubble: once activated it rises each frame, and it reports to the
 * `GameController` once it reaches the dead line. The controller and the dead line are found by
 * tag in `Awake`. The level's speed modifier is read in `Start`. `SetAnswer` re-initialises an
 * instance for a new value. Taps go to `GameController.AttemptToAnswerQuestion`, and the
 * controller answers through `ChangeColor`, `SetGold`, `SetVisible` and `StartRollback`. A
 * rollback temporarily turns the upward motion into downward motion.
 */
using UnityEngine;
using UnityEngine.UI;


public class AnswerBehaviuor : MonoBehaviour
{
	[SerializeField]
	private float speed;

	[SerializeField]
	private int answer;

	[SerializeField]
	private Text myText;

	[SerializeField]
	private RectTransform myRectTransform;

	[SerializeField]
	private MarkerController marker;

	[SerializeField]
	private Behaviour[] HideElements;

	[SerializeField]
	private Image baseImage;

	[SerializeField]
	private Sprite normalImage;

	[SerializeField]
	private Sprite goldImage;
	[SerializeField]
	private GameObject glitter;

	private bool active = false;
	private bool beenUsed = false;

    private bool hidden = false;

    private float rollBackTime;
    private float rollBackSpeed;
    private float speedMod;

    GameController gameController;

    [SerializeField]
    Transform deadLine;


    // Use this for initialization
    void Awake ()
	{
        // Both lookups need a scene object with the matching tag, otherwise `Awake` throws.
        gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
        deadLine = GameObject.FindGameObjectWithTag("DeadLine").GetComponent<Transform>();
    }

	void Start ()
	{
		speedMod = GameModes.GetSpeedMod(MainMenuManager.GetCurrentLevel());
    }

	// Update is called once per frame
	void Update ()
	{
		
		if(!gameController.IsGameOn())
			return;
		
		// This check runs every frame while the game is on and the bubble is at or above the line,
		// so the controller is notified repeatedly, not once.
		if(this.gameObject.transform.position.y >= deadLine.position.y)
		{
			gameController.AnswerReachEndPoint(this);
		}

		if(active)
			MovevingUp();
	}

	void MovevingUp()
	{
        if(rollBackTime > 0)
        {
            // Descends `rollBackSpeed` times faster than the normal rise, while the budget shrinks
            // at the same multiplied rate. For time 5 and speed 20 it lasts 0.25 s and undoes
            // exactly 5 s of normal rise.
            this.gameObject.transform.position -= Vector3.up * GameInfo.Settings.math.answerSpeed * Time.deltaTime * rollBackSpeed * speedMod;
            rollBackTime -= Time.deltaTime * rollBackSpeed;
        }
        else
        {
            this.gameObject.transform.position += Vector3.up * GameInfo.Settings.math.answerSpeed * Time.deltaTime * speedMod;
        }
		
	}

	 void SetPositionAndScaling()
	{
		myRectTransform.localScale = new Vector3(1f, 1f, 1f);
		myRectTransform.pivot = new Vector2(0.5f, 0.5f);
		myRectTransform.anchorMin = new Vector2(0.5f, 0.5f);
		myRectTransform.anchorMax = new Vector2(0.5f, 0.5f);
		myRectTransform.localPosition = new Vector3(0, 0, 0);
		myRectTransform.anchoredPosition = new Vector3(0, 0, 0);
	
	
	}

	public void SetBaseColor(Color color)
	{
		marker.SetBaseColor(color);
		marker.ResetColor();
	}

	public void SetAnswer(int answer)
	{
        SetVisible(true);
		baseImage.sprite = normalImage;
		this.answer = answer;
		myText.text = this.answer.ToString();
		// Re-enables clicking, which a green answer turns off.
		this.gameObject.GetComponent<CircleCollider2D>().enabled = true;
		marker.ResetColor();
		glitter.SetActive(false);
	}

    public void Active(bool active)
	{
		this.active = active;	
	}

	void OnMouseDown()
	{
		if(this.beenUsed)
			return;
			
        gameController.AttemptToAnswerQuestion(this.answer, this);
	}

    public void ChangeColor(string color)
    {
        if (color == "green")
        {
            marker.SetGreenColor();
            // A correct answer stops taking clicks. Strings other than "green" and "red" are
            // ignored.
            this.gameObject.GetComponent<CircleCollider2D>().enabled = false;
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

    public int GetAnswer()
    {
        return answer;
    }

    public void SetVisible(bool visible)
    {
        // `IsHidden` reports this flag; it changes only when `SetVisible` is called.
        hidden = !visible;
        foreach (var item in HideElements)
        {
            item.enabled = visible;
        }
        if (!visible)
        {
            glitter.SetActive(false);
        }
    }

    public bool IsHidden()
    {
        return hidden;
    }

    public void SetGold()
    {
		baseImage.sprite = goldImage;

        marker.SetWhiteColor();
		glitter.SetActive(true);
	}
}
