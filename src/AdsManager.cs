/*
 * Shows ads through the ads service, and Initialize must come first. Show checks the placement:
 * with no ad ready, the callback gets NOT_AVAILABLE before Show returns. Otherwise the service's
 * result becomes an AdResult, passed on with the fixed network name.
 */
using System;
using UnityEngine.Advertisements;

/// <summary>
/// Shows video ads through the ads service; the callback gets the result and the ad network.
/// </summary>
public static class AdsManager
{
    private const string GameId = "numbers";
    private const string Network = "unity";

    public static void Initialize()
    {
        Advertisement.Initialize(GameId);
    }

    public static bool IsAvailable(string placement)
    {
        return Advertisement.IsReady(placement);
    }

    public static void Show(string placement, Action<AdResult, string> callback)
    {
        if (!IsAvailable(placement))
        {
            callback(AdResult.NOT_AVAILABLE, Network);
            return;
        }
        // Finished maps to SUCCESS and Skipped to SKIPPED; any other result, such as Failed, is
        // reported as FAILED.
        Advertisement.Show(placement, new ShowOptions
        {
            resultCallback = result => callback(
                result == ShowResult.Finished ? AdResult.SUCCESS :
                result == ShowResult.Skipped ? AdResult.SKIPPED : AdResult.FAILED, Network)
        });
    }
}
