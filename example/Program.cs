// The start: it plays Unity's part on the stand-in in stubs/, with the user's commands from standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

// The hook must be set before the first frame, because that frame builds the level that LoadLevel
// asks for.
PlayerLoop.buildLevel = Level.Build;
Application.LoadLevel("splash");
// The first frame builds the splash level and the second lets it move on to the main menu, as the
// launch test checks.
Level.Run(2 * Level.frame);
Show();
string line;
while (!Application.hasQuit && (line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // Only a two-word command names a button; otherwise click and touch fall through to the usage
    // line.
    GameObject button = words.Length == 2 ? Level.Find(words[1]) : null;
    switch (words.FirstOrDefault())
    {
        // Enter, up, then exit, so the button ends on its normal texture; the frame after lets a
        // load or coroutine it started go on.
        case "click" when button != null:
            button.SendMessage("OnMouseEnter");
            button.SendMessage("OnMouseUp");
            button.SendMessage("OnMouseExit");
            Level.Run(Level.frame);
            break;
        case "touch" when button != null:
            Rect rect = button.GetComponent<GUITexture>().pixelInset;
            Vector2 at = new(rect.x + 1, rect.y + 1);
            // Each call runs its own frame, since a frame clears the touches it was given, so
            // Began and Ended never share one.
            Level.Touch(TouchPhase.Began, at);
            Level.Touch(TouchPhase.Ended, at);
            break;
        case "escape":
            Input.keysDown.Add(KeyCode.Escape);
            Level.Run(Level.frame);
            break;
        // Invariant culture so that "0.5" parses the same anywhere; Run counts whole frames, so
        // "wait 1" is ten of them.
        case "wait" when words.Length == 2 && float.TryParse(words[1], CultureInfo.InvariantCulture, out float seconds):
            Level.Run(seconds);
            break;
        case "pref" when words.Length == 3 && int.TryParse(words[2], out int value):
            PlayerPrefs.SetInt(words[1], value);
            break;
        default:
            Console.WriteLine("no such button or command (click NAME, touch NAME, escape, wait SECONDS, pref KEY NUMBER)");
            // Skips Show, as nothing ran.
            continue;
    }
    Show();
}
if (Application.hasQuit) Console.WriteLine("the game quit");

void Show()
{
    Console.WriteLine($"level {Application.loadedLevelName}, timeScale {Time.timeScale}");
    Console.WriteLine($"shown: loading {Level.loading.active}, pause window {Level.window.active}, player {Level.player.active}; sound played {Level.sound.timesPlayed}");
    Console.WriteLine($"ad banner hidden {Level.ads.bannerHidden}, wall shown {Level.ads.wallShown}; effect {PlayerLoop.objects.Contains(Level.effect)}, child {PlayerLoop.objects.Contains(Level.child)}");
    Console.WriteLine("prefs: " + string.Join(", ", PlayerPrefs.values.Select(pref => pref.Key + "=" + pref.Value)));
    Console.WriteLine();
}

// Scenes are not written: every level but "splash" holds the same objects, and each button is named after its btn.
public static class Level
{
    public const float frame = 0.1f;

    public static AudioSource sound;
    public static GameObject loading, window, player, effect, child;
    public static Airpush ads;

    public static void Build(string name)
    {
        if (name == "splash")
        {
            new GameObject("splash").AddComponent<splash>();
            return;
        }
        sound = new GameObject("sound").AddComponent<AudioSource>();
        loading = new GameObject("Loaing_window") { active = false };
        window = new GameObject("window_owned") { active = false };
        player = new GameObject("player");
        ads = new GameObject("airpushObj").AddComponent<Airpush>();
        effect = new GameObject("effect");
        effect.AddComponent<TimedObjectDestructor>().detachChildren = true;
        child = new GameObject("child");
        child.transform.parent = effect.transform;
        foreach (Statuss btn in Enum.GetValues<Statuss>())
        {
            play_Match script = Button<play_Match>(btn.ToString());
            script.btn = btn;
            script.Loaing_window = loading;
            script.player = player;
        }
        foreach (statuss btn in Enum.GetValues<statuss>())
        {
            pause script = Button<pause>(btn.ToString());
            script.btn = btn;
            script.window_owned = window;
            script.airpushObj = ads.gameObject;
        }
    }

    // A button with a screen rect of its own and blank textures.
    static T Button<T>(string name) where T : MonoBehaviour, new()
    {
        GameObject button = new GameObject(name);
        // Buttons stack 60 px apart and are 50 px tall, so no point lies in two; the count already
        // includes the button itself: with 8 objects, y runs from 480 to 530.
        button.AddComponent<GUITexture>().pixelInset = new Rect(0, PlayerLoop.objects.Count * 60, 200, 50);
        dynamic script = button.AddComponent<T>();
        script.normal_texture = new Texture2D();
        script.selectr_texture = new Texture2D();
        script.btn_sound = sound;
        return script;
    }

    /// <summary>
    /// Only objects with a GUITexture count, so "player" or "sound" is never taken for a button.
    /// </summary>
    public static GameObject Find(string name) => PlayerLoop.objects.Find(obj => obj.name == name && obj.GetComponent<GUITexture>() != null);

    public static void Run(float seconds)
    {
        // The count is rounded: 0.9 s gives 9 frames, and less than half a frame gives none.
        for (int i = 0; i < Math.Round(seconds / frame); i++) PlayerLoop.RunFrame(frame);
    }

    public static void Touch(TouchPhase phase, Vector2 position)
    {
        Input.touches.Add(new Touch(phase, position));
        Run(frame);
    }
}
