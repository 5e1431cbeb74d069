/*
 * Finger mode settings in GameSettings.finger: the shared ModeSettings fields plus two more.
 */
using System;

[Serializable]
public class FingerSettings : ModeSettings
{
    public int maxNumbers;
    public float ballSpeed;
}
