/// <summary>
/// The setting values a LocalizedSettingsText can show.
/// </summary>
public enum DisplayedSetting
{
    COINS_FB_CONNECT_COINS,
    COINS_FB_INVITE_COINS
}
