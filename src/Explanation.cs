/// <summary>
/// The texts the ladder's explanation popup can show.
/// </summary>
public enum Explanation
{
    None,
    FingerThinks,
    FingerCalcs,
    NumberAttack,
    NumberDrop,
    GoldenBall
}
