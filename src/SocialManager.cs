using UnityEngine;

/// <summary>
/// Signs the local user in to the social platform and reports the level reached as the score.
/// </summary>
public class SocialManager : MonoBehaviour
{
    private const string Leaderboard = "levels";

    public void Initialize()
    {
        Social.localUser.Authenticate(success => Debug.Log("Social sign-in: " + success));
    }

    public void ReportScore(int level)
    {
        Social.ReportScore(level, Leaderboard, success =>
        {
            if (!success)
            {
                Debug.LogWarning("Score not reported: " + level);
            }
        });
    }
}
