using UnityEngine;

public class QuestionMakerController : MonoBehaviour
{
    [SerializeField]
    private GameObject questionExample;

    /// <summary>
    /// The new bubble is parented to this object; its question and marker colour are set before it
    /// is returned.
    /// </summary>
    public QuestionBehaviuor CreateQuestion(int num1, string operation, int num2, Color color)
    {
        GameObject question = Instantiate(questionExample, transform);
        QuestionBehaviuor questionBehaviour = question.GetComponent<QuestionBehaviuor>();
        questionBehaviour.SetQuestion(new MathQuestion(num1, operation, num2), color);
        return questionBehaviour;
    }
}
