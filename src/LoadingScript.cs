/*
 * At startup a coroutine loads settings, initializes social and ads, then loads scene 1 in the
 * background, holding its activation until the server startup reply arrives or 5 seconds pass.
 * Settings start from a bundled JSON asset. Settings cached in PlayerPrefs replace them if their
 * version is at least minSettingsVer. The server's settings then replace those if it reports a
 * different version that also meets the minimum, and they are cached. configLoaded is the flag
 * that the server callback sets and the coroutine polls.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using Messages;
using System;

public class LoadingScript : MonoBehaviour {
  [SerializeField] private Image barImage;
  [SerializeField] private ServerConnection serverConnection;
  [SerializeField] private long minSettingsVer;
  [SerializeField] private TextAsset defaultSettings;
  [SerializeField] private SocialManager SocialManager;

  private bool configLoaded = false;

  private void Start()
  {
    StartCoroutine(LoadGame());
  }

  IEnumerator LoadGame()
  {
    var loadStart = Time.realtimeSinceStartup;
    Debug.Log("=== Loading Start");
    // Load config
    LoadGameConfig();
    barImage.fillAmount = 0.1f;
    // Yielding one frame between steps lets the progress bar redraw before the next initialization
    // runs.
    yield return null;

    // Load social
    Debug.Log("=== Loading social");
    SocialManager.Initialize();
    barImage.fillAmount = 0.15f;
    yield return null;

    // Load ads
    Debug.Log("=== Loading ads");
    AdsManager.Initialize();
    barImage.fillAmount = 0.2f;
    yield return null;

    //start loading the game scene
    Debug.Log("=== Loading game");
    var asyncLoad = SceneManager.LoadSceneAsync(1);
    // With activation held back, the load's progress stops at 0.9, so the scene is fully loaded
    // but not shown until activation is allowed.
    asyncLoad.allowSceneActivation = false;

    // Waits at most 5 s from load start for the startup reply, filling the bar as the scene
    // loads; after that the game goes on with whatever settings are loaded.
    while(!configLoaded && (Time.realtimeSinceStartup < loadStart + 5)) 
    {
      // Dividing by 0.9 maps the held-back progress onto 0–1, so the bar runs from 0.2 to 1.0; for
      // example, progress 0.45 gives 0.2 + 0.5 × 0.8 = 0.6.
      barImage.fillAmount = 0.2f + (asyncLoad.progress / 0.9f) * 0.8f;
      yield return null;
    }

    Debug.LogFormat("=== Allowing activation after {0}", Time.realtimeSinceStartup - loadStart);
    asyncLoad.allowSceneActivation = true;

    while(!asyncLoad.isDone)
    {
      barImage.fillAmount = 0.2f + (asyncLoad.progress / 0.9f) * 0.8f;
      yield return null;
    }

    Debug.Log("=== Loading Done");
  }

  void LoadGameConfig()
  {
    GameInfo.Settings = JsonUtility.FromJson<GameSettings>(defaultSettings.text);

    // load local settings
    if(PlayerPrefs.HasKey("serverSettings"))
    { 
      // The version is kept as a string under its own key beside the cached settings and is parsed
      // as a 64-bit number.
      var loadedSettingsVersion = Int64.Parse(PlayerPrefs.GetString("serverSettingsVersion"));
      if(loadedSettingsVersion >= minSettingsVer)
      {
        GameInfo.Settings = JsonUtility.FromJson<GameSettings>(PlayerPrefs.GetString("serverSettings"));
        GameInfo.SettingsVersion = loadedSettingsVersion;
        Debug.LogFormat("Loaded settings {0}", GameInfo.SettingsVersion); 
      }
      else
        Debug.LogWarningFormat("Ignoring old loaded settings: {0} - below min {1}", loadedSettingsVersion, minSettingsVer);
    }

    // The reply comes later through this callback, and the version sent is that of whatever
    // settings are now loaded.
    serverConnection.SendStartup(GameInfo.SettingsVersion, (result) => {
      if(result.Success) {
        // An equal version means the loaded settings are kept and nothing is rewritten.
        if(result.Result.settingsVersion != GameInfo.SettingsVersion)
        {
          if(result.Result.settingsVersion >= minSettingsVer)
          {
            GameInfo.Settings = result.Result.settings;
            GameInfo.SettingsVersion = result.Result.settingsVersion;

            PlayerPrefs.SetString("serverSettings", JsonUtility.ToJson(GameInfo.Settings));
            PlayerPrefs.SetString("serverSettingsVersion", GameInfo.SettingsVersion.ToString());
            PlayerPrefs.Save();
            Debug.LogFormat("Updated settings to {0}", GameInfo.SettingsVersion); 
          }
          else
            Debug.LogWarningFormat("Ignoring old received settings: {0} - below min {1}", result.Result.settingsVersion, minSettingsVer);
        }
        else
          Debug.LogFormat("Aleady have latest settings - {0}", result.Result.settingsVersion); 
      }
      else
        Debug.Log("Can't connect to server: " + result.Error);

      // This is set after success and after failure, so a failed request also ends the coroutine's
      // wait early.
      configLoaded = true;
    });

  }
}
