/*
 * Switches the main screen between a guest panel and a user panel depending on Facebook login
 * state. It fills the user panel with the profile name and picture from a Graph API call. The
 * screen refreshes when FBManager reports initialization, or in Start if that has already
 * happened, and after a successful login. It also opens the invite screen as a modal and hides the
 * welcome screen until the modal's callback restores it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class FBMainScreen : MonoBehaviour {
    public FBManager Manager;
    public GameObject GuestPannel;
    public GameObject UserPannel;
    public WebImageLoader profileImage;
    public Text profileName;
    public GameObject InviteScreen;
    public GameObject WelcomeScreen;
    public ModalManager modalManager;

    /// <summary>
    /// Set only when the profile answer arrives, so calls to UpdateLogin before then can each send
    /// another request.
    /// </summary>
    private bool loadedProfile;

    // Use this for initialization
    void Start()
    {
        if ( Manager.IsInitialized() )
        {
            UpdateLogin();
        }
    }

    void OnEnable()
    {
        Manager.OnInitialized += UpdateLogin;
    }

    void OnDisable()
    {
        Manager.OnInitialized -= UpdateLogin;
    }

    void UpdateLogin()
    {
        bool loginStatus = FB.IsLoggedIn;
        GuestPannel.SetActive( !loginStatus );
        UserPannel.SetActive( loginStatus );

        if ( loginStatus && !loadedProfile )
        {
            // Asks for a 256x256 picture. The response nests the picture's URL under picture, then
            // data, then url, which the callback reads one level at a time.
            FB.API( "me?fields=id,name,picture.width(256).height(256)", HttpMethod.GET, result =>
            {
                profileName.text = result.ResultDictionary[ "name" ] as string;
                var picture = result.ResultDictionary[ "picture" ] as IDictionary<string, object>;
                var data = picture[ "data" ] as IDictionary<string, object>;
                profileImage.Load( data[ "url" ] as string );
                loadedProfile = true;
            } );
        }
    }

    public void DoLogin()
    {
        var perms = new List<string>() { "public_profile", "email" };
        FB.LogInWithReadPermissions( perms, result =>
        {
            if ( result.Error != null )
            {
                Debug.LogWarning( "FB Login error: " + result.Error );
            }

            // Success is judged by FB.IsLoggedIn rather than by the error, so a login that fails
            // or is cancelled just leaves the guest panel showing.
            if ( FB.IsLoggedIn )
            {
                Debug.LogFormat( "Logged in, token: " + AccessToken.CurrentAccessToken.UserId );
                Debug.LogFormat( "Perms: " + string.Join( ",", AccessToken.CurrentAccessToken.Permissions.ToArray() ) );
                UpdateLogin();
            }
        } );
    }

    public void DoInvite()
    {
        WelcomeScreen.SetActive( false );
        modalManager.ShowModal( InviteScreen, ( ModalResult result ) =>
         {
             modalManager.CloseModal();
             WelcomeScreen.SetActive( true );
         } );
    }
}
