// Stand-in for Unity's UnityEngine: the members that the scripts, example and tests call, and a player loop that
// the host drives. It draws nothing, plays no sound and keeps the prefs in memory; images are blank.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
    // It leaves the level with its children: nothing more runs on them.
    public static void DestroyObject(GameObject obj)
    {
        // The object is removed at once; Unity defers destruction until after the current Update
        // loop.
        PlayerLoop.objects.Remove(obj);
        foreach (GameObject other in PlayerLoop.objects.ToArray())
        {
            if (other.transform.parent == obj.transform) DestroyObject(other);
        }
    }
}

public class GameObject : Object
{
    public string name;
    public bool active = true;
    public Transform transform;
    internal List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        PlayerLoop.objects.Add(this);
        transform = AddComponent<Transform>();
    }

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T();
        component.gameObject = this;
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

    public void SendMessage(string methodName)
    {
        foreach (Component component in components.ToArray()) PlayerLoop.Call(component, methodName);
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
}

public class Transform : Component
{
    public Transform parent;

    public void DetachChildren()
    {
        foreach (GameObject other in PlayerLoop.objects)
        {
            if (other.transform.parent == this) other.transform.parent = null;
        }
    }
}

public class Behaviour : Component
{
}

// Unity's messages (Awake, Start, Update, OnMouseEnter...) are the scripts' own methods, found by name.
public class MonoBehaviour : Behaviour
{
    internal bool started;
    internal List<Coroutine> routines = new();

    // The routine runs at once to its first yield.
    public void StartCoroutine(IEnumerator routine)
    {
        Coroutine coroutine = new Coroutine { steps = routine, owner = this, frame = PlayerLoop.frameCount };
        routines.Add(coroutine);
        coroutine.Step();
    }

    public void Invoke(string methodName, float time)
    {
        StartCoroutine(InvokeAfter(methodName, time));
    }

    IEnumerator InvokeAfter(string methodName, float time)
    {
        yield return new WaitForSeconds(time);
        PlayerLoop.Call(this, methodName);
    }
}

// A running coroutine: it waits out a WaitForSeconds in game time, and any other yield until the next frame.
internal class Coroutine
{
    internal IEnumerator steps;
    internal MonoBehaviour owner;
    internal int frame;   // the frame that started it does not count toward its wait
    internal float wait;

    internal void Step()
    {
        if (steps.MoveNext()) wait = steps.Current is WaitForSeconds delay ? delay.seconds : 0;
        else owner.routines.Remove(this);
    }

    internal void Advance(float seconds)
    {
        if (frame == PlayerLoop.frameCount) return;
        if (wait > 0) wait -= seconds;
        if (wait <= 0.0001f) Step();
    }
}

public record WaitForSeconds(float seconds);

public class GUITexture : Behaviour
{
    public Texture texture;
    public Rect pixelInset;
    public bool HitTest(Vector2 screenPosition) => pixelInset.Contains(screenPosition);
}

public class Texture : Object
{
}

public class Texture2D : Texture
{
}

public class AudioSource : Behaviour
{
    public int timesPlayed;
    public void Play() => timesPlayed++;
}

public static class PlayerPrefs
{
    public static SortedDictionary<string, object> values = new();
    public static int GetInt(string key, int defaultValue = 0) => values.GetValueOrDefault(key) is int number ? number : defaultValue;
    public static void SetInt(string key, int value) => values[key] = value;
    public static string GetString(string key) => values.GetValueOrDefault(key) as string ?? "";
    public static void SetString(string key, string value) => values[key] = value;
    public static void DeleteAll() => values.Clear();
}

public record struct Vector2(float x, float y);

public record struct Rect(float x, float y, float width, float height)
{
    public bool Contains(Vector2 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
}

public enum TouchPhase
{
    Began,
    Ended,
}

public record struct Touch(TouchPhase phase, Vector2 position);

public enum KeyCode
{
    Escape,
}

// The host puts in a frame's touches and keys.
public static class Input
{
    public static List<Touch> touches = new();
    public static List<KeyCode> keysDown = new();
    public static int touchCount => touches.Count;
    public static Touch GetTouch(int index) => touches[index];
    public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
}

public enum RuntimePlatform
{
    LinuxPlayer,
    Android,
}

public static class Application
{
    public static string loadedLevelName = "";
    public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
    public static bool hasQuit;   // set by Quit: the host ends the game
    internal static string levelToLoad;

    // The level loads at the end of the frame.
    public static void LoadLevel(string name) => levelToLoad = name;
    public static void Quit() => hasQuit = true;
}

public static class Time
{
    public static float timeScale = 1;
}

public static class Random
{
    static System.Random numbers = new();

    public static int Range(int min, int max) => numbers.Next(min, max);
}

// Unity's player loop: each call runs one frame, and a level that loads is built by the host.
public static class PlayerLoop
{
    public static List<GameObject> objects = new();
    public static Action<string> buildLevel;
    internal static int frameCount;

    public static void RunFrame(float seconds)
    {
        frameCount++;
        foreach (MonoBehaviour script in Scripts())
        {
            if (script.started) continue;
            // Each script gets Start right after its own Awake, both in its first frame; Unity
            // runs Awake when the object loads, and every Awake of a loaded level before any
            // Start.
            script.started = true;
            Call(script, "Awake");
            Call(script, "Start");
        }
        foreach (MonoBehaviour script in Scripts()) Call(script, "Update");
        foreach (MonoBehaviour script in Scripts())
        {
            foreach (Coroutine routine in script.routines.ToArray()) routine.Advance(seconds * Time.timeScale);
        }
        Input.touches.Clear();
        Input.keysDown.Clear();
        if (Application.levelToLoad == null) return;
        objects.Clear();
        Application.loadedLevelName = Application.levelToLoad;
        Application.levelToLoad = null;
        buildLevel?.Invoke(Application.loadedLevelName);
    }

    // The scripts on the active objects that are still in the level when their turn comes.
    static IEnumerable<MonoBehaviour> Scripts()
    {
        foreach (GameObject obj in objects.ToArray())
        {
            foreach (Component component in obj.components.ToArray())
            {
                if (component is MonoBehaviour script && obj.active && objects.Contains(obj)) yield return script;
            }
        }
    }

    internal static void Call(Component component, string methodName)
    {
        // Only public methods without parameters are found, while Unity's messages also reach
        // private ones.
        component.GetType().GetMethod(methodName, Type.EmptyTypes)?.Invoke(component, null);
    }

    // For the tests.
    public static void Reset()
    {
        objects.Clear();
        buildLevel = null;
        PlayerPrefs.DeleteAll();
        Input.touches.Clear();
        Input.keysDown.Clear();
        Time.timeScale = 1;
        Application.loadedLevelName = "";
        Application.levelToLoad = null;
        Application.hasQuit = false;
        Application.platform = RuntimePlatform.LinuxPlayer;
    }
}
