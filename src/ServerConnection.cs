using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Messages;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Posts JSON requests to the game server; each carries the player's id and name. Callbacks run on
/// the frame loop, from a coroutine.
/// </summary>
public class ServerConnection : MonoBehaviour
{
    /// <summary>
    /// Base address of the server; endpoint names are appended to it.
    /// </summary>
    [SerializeField]
    private string serverUrl;

    public void SendStartup(long version, Action<ServerResponse<StartupResult>> callback)
    {
        Post("startup", new Dictionary<string, object> { { "settingsVersion", version } }, callback);
    }

    public void GetRankings(int page, int rows, Action<ServerResponse<RankingsResult>> callback)
    {
        Post("rankings", new Dictionary<string, object> { { "page", page }, { "rows", rows } }, callback);
    }

    /// <summary>
    /// Sends a message with its class name as the event type; a failure is only logged.
    /// </summary>
    public void SubmitEvent(object message)
    {
        var body = new Dictionary<string, object> { { "type", message.GetType().Name }, { "data", message } };
        Post<object>("event", body, (response) =>
        {
            if (!response.Success)
                Debug.LogWarningFormat("Event not sent: {0}", response.Error);
        });
    }

    private void Post<T>(string path, Dictionary<string, object> body, Action<ServerResponse<T>> callback)
    {
        // The player id is made once and kept.
        if (!PlayerPrefs.HasKey("PlayerId"))
        {
            PlayerPrefs.SetString("PlayerId", Guid.NewGuid().ToString());
            PlayerPrefs.Save();
        }
        body["player"] = PlayerPrefs.GetString("PlayerId");
        body["name"] = Social.localUser.userName;

        StartCoroutine(Send(serverUrl.TrimEnd('/') + "/" + path, JsonConvert.SerializeObject(body), callback));
    }

    private IEnumerator Send<T>(string url, string json, Action<ServerResponse<T>> callback)
    {
        var headers = new Dictionary<string, string> { { "Content-Type", "application/json" } };
        var www = new WWW(url, Encoding.UTF8.GetBytes(json), headers);
        yield return www;

        var response = new ServerResponse<T> { Error = www.error };
        if (response.Error == null)
        {
            try
            {
                response.Result = JsonConvert.DeserializeObject<T>(www.text);
            }
            catch (JsonException e)
            {
                response.Error = e.Message;
            }
            if (response.Error == null && response.Result == null)
                response.Error = "Empty reply";
        }
        response.Success = response.Error == null;
        callback(response);
    }
}
