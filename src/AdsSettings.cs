/*
 * Serializable holder for two public integer ad thresholds.
 */
using System;

[Serializable]
public class AdsSettings
{
    public int showAdAfterFails;
    public int showAdAfterCompletes;
}
