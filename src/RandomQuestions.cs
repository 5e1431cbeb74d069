using System.Collections.Generic;
using UnityEngine;

public class RandomQuestions
{
    /// <summary>
    /// Additions and subtractions of numbers 1 to 9. A subtraction takes the larger number first, so
    /// results run from 0 to 18.
    /// </summary>
    public static List<MathQuestion> Generate(int count)
    {
        var questions = new List<MathQuestion>();
        for (int i = 0; i < count; i++)
        {
            int a = Random.Range(1, 10);
            int b = Random.Range(1, 10);
            if (Random.Range(0, 2) == 0)
            {
                questions.Add(new MathQuestion(a, "+", b));
            }
            else
            {
                questions.Add(new MathQuestion(System.Math.Max(a, b), "-", System.Math.Min(a, b)));
            }
        }
        return questions;
    }
}
