/*
 * Spawns answer bubbles as children of this object from a prefab. Each one is given its value and
 * then its base color, which is reapplied through `ResetColor`.
 */
using UnityEngine;

public class AnswerMakerController : MonoBehaviour {

	[SerializeField]
	private GameObject answerExample;
	// Use this for initialization

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public AnswerBehaviuor CreateAnswer(int value, Color color)
	{
		
		GameObject answer = Instantiate(answerExample, this.gameObject.transform);
		AnswerBehaviuor answerBehaviour = answer.GetComponent<AnswerBehaviuor>();
		answerBehaviour.SetAnswer(value);
		answerBehaviour.SetBaseColor(color);
		return answerBehaviour;
	}
}
