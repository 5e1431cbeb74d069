/// <summary>
/// A question num1 operation num2 ("+" or "-") and its result.
/// </summary>
public class MathQuestion
{
    public readonly int num1;
    public readonly string operation;
    public readonly int num2;
    public readonly int result;

    public MathQuestion(int num1, string operation, int num2)
    {
        this.num1 = num1;
        this.operation = operation;
        this.num2 = num2;
        result = operation == "+" ? num1 + num2 : num1 - num2;
    }
}
