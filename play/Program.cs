// The host's part (DESIGN.md, "The start"): starts the engine stand-in, builds a scene's root
// controller the way the engine loads a scene (its serialized references filled with blank
// placeholders), steps frames and lets the game's log print. When the game loads another scene,
// the host builds that scene's root controller the same way. The scene table below is the host's
// only knowledge of the game.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    static readonly Dictionary<string, string> Scenes = new Dictionary<string, string>
    {
        { "Loading", "LoadingController" },
        { "Main", "MainController" },
        { "DeadCity", "DeadCityGamePlay" },
        { "GoldDungeon", "UIGoldDungeon" },
    };

    static int Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "Loading";
        float seconds = float.TryParse(Environment.GetEnvironmentVariable("PLAY_SECONDS"), out float s) ? s : 10f;
        if (!Scenes.ContainsKey(scene))
        {
            Console.Error.WriteLine("Unknown scene '" + scene + "'. Scenes: " + string.Join(", ", Scenes.Keys));
            return 2;
        }
        SceneManager.SceneLoader = Load;
        Load(scene);
        EngineLoop.Step(Mathf.RoundToInt(seconds * 60f), 1f / 60f);
        Console.WriteLine("[host] stopped after " + seconds + " s of game time");
        return 0;
    }

    static void Load(string scene)
    {
        Console.WriteLine("[host] scene " + scene);
        if (!Scenes.TryGetValue(scene, out string typeName))
        {
            Console.WriteLine("[host] scene " + scene + " has no root controller in this game: it stays empty");
            return;
        }
        Type type = TypeFinder.Find(typeName);
        var root = new GameObject(scene, typeof(RectTransform));
        root.SetActive(false);
        Component controller = root.AddComponent(type);
        foreach (FieldInfo f in SerializedFields(type))
            if (f.GetValue(controller) == null) f.SetValue(controller, Placeholder(f.FieldType, f.Name, root.transform));
        root.SetActive(true);
    }

    static IEnumerable<FieldInfo> SerializedFields(Type type)
    {
        for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if ((f.Attributes & FieldAttributes.NotSerialized) == 0 && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                    yield return f;
    }

    /// <summary>A blank object for a reference the scene would have filled in the editor.</summary>
    static object Placeholder(Type type, string name, Transform parent)
    {
        if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
        if (!typeof(UnityEngine.Object).IsAssignableFrom(type) || type.IsAbstract) return null;
        if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            if (type == typeof(GameObject)) return go;
            if (type == typeof(Transform) || type == typeof(RectTransform)) return go.transform;
            return go.AddComponent(type);
        }
        var asset = (UnityEngine.Object)Activator.CreateInstance(type, true);
        asset.name = name;
        return asset;
    }
}
