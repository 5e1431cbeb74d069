using UnityEngine;

/// <summary>
/// What the main menu asks of the level that is playing.
/// </summary>
public interface IGameController
{
    void RollBackLevel();
    void ToggleDisplay(bool active);
    void ScrollBackground(Vector2 offset);
}
