/*
 * Builds scene content in code, as an editor's scene file would. Obj makes objects, and Add and
 * Set fill component fields by reflection, including private ones. Label, Button, Power, Clouds
 * and Explosion compose these into the recurring widgets. Components added to an object created
 * inactive are not activated until the object is.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// What the scene files would hold: objects, components with their serialized fields, labels and
/// buttons wired as the editor wires them.
/// </summary>
public static class SceneKit
{
    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            // worldPositionStays false, so the position set next is relative to the parent.
            go.transform.SetParent(parent, false);
        }
        go.transform.localPosition = new Vector3(x, y, 0);
        // Deactivated before the caller adds components, so an inactive screen's scripts wait
        // until it is shown.
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Adds a component and sets its fields, given as name and value pairs, as the inspector does.
    /// </summary>
    public static T Add<T>(GameObject go, params object[] fields) where T : Component, new()
    {
        T component = go.AddComponent<T>();
        Set(component, fields);
        return component;
    }

    public static void Set(object target, params object[] fields)
    {
        // Arguments come in name, value pairs: ("speed", 1f, "text", label). An odd count runs off
        // the end of the array.
        for (int i = 0; i < fields.Length; i += 2)
        {
            FieldInfo field = null;
            // Walks up the base classes to reach private fields they declare. Every name must
            // exist somewhere in the chain, because past object the search fails with an
            // exception.
            for (Type t = target.GetType(); field == null; t = t.BaseType)
            {
                field = t.GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            // The value must be assignable to the field's type, or SetValue throws.
            field.SetValue(target, fields[i + 1]);
        }
    }

    public static Text Label(string name, Transform parent, string text, string key = null, float x = 0, float y = 0)
    {
        var label = Add<Text>(Obj(name, parent, x, y), "text", text);
        if (key != null)
        {
            // LocalizedText is added only after the text is set, and only when a key is given.
            Add<LocalizedText>(label.gameObject, "LocalizationKey", key);
        }
        return label;
    }

    public static Button Button(string name, Transform parent, UnityAction onClick, string text = null, string key = null)
    {
        // Without text the button sits on a bare object. With text it shares the label's object,
        // so the Text lies under the button for Tap and Show.
        var button = (text == null ? Obj(name, parent) : Label(name, parent, text, key).gameObject).AddComponent<Button>();
        if (onClick != null)
        {
            button.onClick.AddPersistentListener(onClick);
        }
        return button;
    }

    public static Camera MainCamera()
    {
        var camera = Obj("Main Camera").AddComponent<Camera>();
        // The tag is what Camera.main finds. At z -10, the camera views objects placed on the z 0
        // plane.
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        return camera;
    }

    public static AudioSource Audio(GameObject go, Component owner)
    {
        foreach (string clip in new[] { "Correct", "Correct2", "Correct3", "Wrong", "Win", "Loss", "Drop", "Explode" })
        {
            // The owner must declare all eight fields. Each gets a clip named after its field.
            Set(owner, clip, new AudioClip { name = clip });
        }
        return go.AddComponent<AudioSource>();
    }

    public static ActivatedPower Power(string name, Transform parent, string text, string key)
    {
        GameObject go = Label(name, parent, text, key).gameObject;
        // The bar image sits on a child named after the power plus "Bar". The BarFill turns from
        // white to green on activation.
        var bar = Add<BarFill>(go, "barTexture", Add<Image>(Obj(name + "Bar", go.transform)), "normalColor", Color.white, "activateColor", Color.green);
        return Add<ActivatedPower>(go, "barFill", bar);
    }

    public static GameObject Prefab(GameObject go)
    {
        EngineLoop.MakePrefab(go);
        return go;
    }

    public static GameObject Explosion()
    {
        GameObject go = Obj("Explosion");
        Obj("Sparks", go.transform).AddComponent<ParticleSystem>();
        // Multiplier 1.5 and force 4 are fixed for every explosion built here.
        Add<UnityStandardAssets.Effects.ParticleSystemMultiplier>(go, "multiplier", 1.5f);
        Add<UnityStandardAssets.Effects.ExplosionPhysicsForce>(go, "explosionForce", 4f);
        return Prefab(go);
    }

    public static GameObject Clouds(Transform parent, bool withPair)
    {
        GameObject go = Obj("Clouds", parent);
        go.AddComponent<MeshRenderer>();
        Add<CloudMover>(go, "speed", new Vector2(0.02f, 0));
        if (withPair)
        {
            GameObject pair = Obj("CloudPair", parent, 0, 3);
            // The pair sits 3 units up, with its two clouds 12.5 units apart along x.
            Add<CloudsHolderBehaviour>(pair, "clouds", new[] { Obj("CloudA", pair.transform), Obj("CloudB", pair.transform, 12.5f) }, "cloudSpeed", 0.5f);
        }
        return go;
    }
}
