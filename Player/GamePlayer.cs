/*
 * Drives the game from text commands. Start prepares the engine loop, data path and scenes, then
 * loads the first scene. Execute turns each line into an action: a tap, a click, a drag, a wait, a
 * text dump or a scene load. Most actions step the loop so their effects land before the next
 * command reads the scene.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: starts the engine at build index 0 and carries out the typed commands.
/// </summary>
public static class GamePlayer
{
    public static void Start(string serverUrl, string dataFolder)
    {
        EngineLoop.Reset();
        // Set before any scene loads, so scripts reading PlayerPrefs in their first frame use the
        // chosen folder.
        Application.persistentDataPath = dataFolder;
        // Scenes must be registered before LoadScene(0) can resolve index 0.
        Scenes.Register(serverUrl);
        SceneManager.LoadScene(0);
        EngineLoop.Step();
    }

    /// <summary>
    /// Carries out one command line; false for quit.
    /// </summary>
    public static bool Execute(string line)
    {
        // Split into at most two parts, so "tap Play now" gives the command "tap" and the argument
        // "Play now". A blank line gives "" and falls to the empty case.
        string[] parts = line.Trim().Split(' ', 2);
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            case "tap":
                Tap(arg);
                break;
            case "click":
                Click(arg);
                break;
            case "drag":
                // Invariant culture makes "0.5" parse the same in every locale. Text that is not a
                // number throws out of Execute.
                Drag(float.Parse(arg, CultureInfo.InvariantCulture));
                break;
            case "wait":
                // Seconds become whole steps. If Time.deltaTime were 0.02, "wait 1" runs 50 steps.
                // Zero or a negative time runs none.
                for (int i = (int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / Time.deltaTime); i > 0; i--)
                {
                    EngineLoop.Step();
                }
                break;
            case "show":
                Show();
                break;
            case "scene":
                SceneManager.LoadScene(arg);
                EngineLoop.Step();
                break;
            case "quit":
                return false;
            case "":
                break;
            default:
                Console.WriteLine("Unknown command: " + line);
                break;
        }
        return true;
    }

    /// <summary>
    /// The pointer goes down for one frame over the object named target, or else over the clickable
    /// object whose text shows target.
    /// </summary>
    private static void Tap(string target)
    {
        // An exact object name wins. Otherwise the first enabled collider whose own or child
        // enabled Text reads target is used, so a ball found by its number can be tapped.
        Transform found = UnityEngine.Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.name == target)
            ?? UnityEngine.Object.FindObjectsOfType<Collider>()
                .Where(c => c.enabled && c.GetComponentsInChildren<Text>().Any(t => t.enabled && t.text == target))
                .Select(c => c.transform).FirstOrDefault();
        if (found == null)
        {
            Console.WriteLine("Nothing to tap: " + target);
            return;
        }
        // Camera.main depends on a camera tagged MainCamera, as SceneKit.MainCamera sets it.
        EngineLoop.Click(Camera.main.WorldToScreenPoint(found.position));
    }

    private static void Click(string name)
    {
        // Invokes the listeners directly, with no pointer, and only on an enabled, interactable
        // button.
        Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name && b.enabled && b.interactable);
        if (button == null)
        {
            Console.WriteLine("No button to click: " + name);
            return;
        }
        button.onClick.Invoke();
        EngineLoop.Step();
    }

    private static void Drag(float dy)
    {
        // The drag starts at a fixed screen point. Four equal moves end at the start plus dy: for
        // "drag 200", y goes 690, 740, 790, 840.
        var position = new Vector2(360, 640);
        EngineLoop.Touch(TouchPhase.Began, position);
        for (int i = 0; i < 4; i++)
        {
            position.y += dy / 4;
            EngineLoop.Touch(TouchPhase.Moved, position);
        }
        EngineLoop.Touch(TouchPhase.Ended, position);
    }

    private static void Show()
    {
        Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
        // Skips disabled, fully transparent and empty labels, so only text a player could read is
        // printed.
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled && t.color.a > 0 && t.text != ""))
        {
            Console.WriteLine("  " + text.name + ": " + text.text);
        }
    }
}
