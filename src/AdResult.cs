/// <summary>
/// How an ad ended; NOT_AVAILABLE when none could be shown.
/// </summary>
public enum AdResult
{
    SUCCESS,
    SKIPPED,
    FAILED,
    NOT_AVAILABLE
}
