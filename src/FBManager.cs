/*
 * Starts the Facebook SDK once and tells listeners through OnInitialized when it is ready. That
 * call comes straight from Awake if the SDK was already initialized, or otherwise from the init
 * callback. The class also records whether the SDK reports the game as shown.
 */
using UnityEngine;
using Facebook.Unity;
using UnityEngine.UI;

public class FBManager : MonoBehaviour {
    /// <summary>
    /// A listener added after the call from Awake misses it and has to check IsInitialized instead,
    /// as FBMainScreen does in Start.
    /// </summary>
    public System.Action OnInitialized;
    bool Initialized;
    bool GameVisible;
    // Use this for initialization
    void Awake()
    {
        if ( !FB.IsInitialized )
        {
            FB.Init( InitCallback, OnHideUnity );
        }
        else
        {
            Initialized = true;
            FB.ActivateApp();
            if ( OnInitialized != null )
            {
                OnInitialized();
            }
        }
    }

    private void InitCallback()
    {
        if ( FB.IsInitialized )
        {
            Initialized = true;
            FB.ActivateApp();
            if ( OnInitialized != null )
            {
                OnInitialized();
            }
        }
        else
        {
            Debug.Log( "Failed to Initialize the Facebook SDK" );
        }
    }

    private void OnHideUnity( bool isGameShown )
    {
        GameVisible = isGameShown;
    }

    public bool IsInitialized()
    {
        return Initialized;
    }

    public bool IsGameVisible()
    {
        return GameVisible;
    }
}
