using System;

/// <summary>
/// keepAnswers is how many answered values stay in play before they are replaced by new ones.
/// </summary>
[Serializable]
public class MathSettings : ModeSettings
{
    public int maxQuestions;
    public int keepAnswers;
    public float answerSpeed;
    public float questionSpeed;
}
