/// <summary>
/// The math level's sounds, played from AudioManager's clips.
/// </summary>
public class SoundController : AudioManager
{
    public void PlayWinSound()
    {
        PlaySound("win");
    }

    public void PlayLoseSound()
    {
        PlaySound("loss");
    }

    public void PlayExplodeSound()
    {
        PlaySound("explode");
    }

    public void PlayDropSound()
    {
        PlaySound("drop");
    }

    public void PlayWrongSound()
    {
        PlaySound("wrong");
    }
}
