/// <summary>
/// The level modes, in the order GameModes rotates through them.
/// </summary>
public enum GameMode
{
    FINGER,
    MATH,
    ATTACK
}
