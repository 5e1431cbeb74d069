/*
 * Plays named sound effects through the AudioSource on the same object, and plays nothing while
 * the main menu reports sounds as off. PlaySound maps a lowercase key to one of the serialized
 * clips, and an unknown key plays nothing. PlayCorrectSound rotates through the three correct
 * clips, so repeated correct answers sound different.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {
    [SerializeField]
    AudioClip Correct;
    [SerializeField]
    AudioClip Correct2;
    [SerializeField]
    AudioClip Correct3;
    [SerializeField]
    AudioClip Wrong;
    [SerializeField]
    AudioClip Win;
    [SerializeField]
    AudioClip Loss;
    [SerializeField]
    AudioClip Drop;
    [SerializeField]
    AudioClip Explode;

    AudioSource audioSrc;

    // Use this for initialization
    void Start () {
        audioSrc = GetComponent<AudioSource>();
	}

    /// <summary>
    /// Which correct clip plays next, from 0 to 2; it wraps back to 0 after the third.
    /// </summary>
    private int correctSound = 0;

    public void PlaySound(string Clip)
    {
        if (!MainMenuManager.CanPlaySounds())
        {
            return;
        }

        switch (Clip)
        {
            case "correct": audioSrc.PlayOneShot(Correct); break;
            case "correct2": audioSrc.PlayOneShot(Correct2); break;
            case "correct3": audioSrc.PlayOneShot(Correct3); break;
            case "wrong": audioSrc.PlayOneShot(Wrong); break;
            case "win": audioSrc.PlayOneShot(Win); break;
            case "loss": audioSrc.PlayOneShot(Loss); break;
            case "drop": audioSrc.PlayOneShot(Drop); break;
            case "explode": audioSrc.PlayOneShot(Explode); break;
        }
    }

    /// <summary>
    /// Calls play correct, correct2, correct3, correct and so on. The counter still advances while
    /// sounds are off, because PlaySound only returns early and never stops the counter.
    /// </summary>
    public void PlayCorrectSound()
    {
        if (correctSound == 0)
        {
            PlaySound("correct");
            correctSound++;
        }
        else if (correctSound == 1)
        {
            PlaySound("correct2");
            correctSound++;
        }
        else if (correctSound == 2)
        {
            PlaySound("correct3");
            correctSound = 0;
        }
    }
}
