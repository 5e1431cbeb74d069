/*
 * Two coin amounts held in GameSettings.coins, filled from the settings JSON.
 */
using System;

[Serializable]
public class CoinSettings
{
    public int fbConnectCoins;
    public int fbInviteCoins;
}
