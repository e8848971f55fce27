/*
 * Drives the game from text commands. The constructor hands SceneBuilder.Build to Engine, so scene
 * loads the game asks for go through the same builder. Boot builds the first scene, and Command
 * splits a line into a lower-cased verb and its arguments for Run. Each verb reaches the game
 * through UI components found by object name, pointer or key input, [ContextMenu] methods or
 * broadcast messages. It then advances frames so the effects are in place before the reply.
 * Exceptions from game handlers go to Engine.Report through Safely, and PlayerPrefs are saved
 * after every command until quit.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    /// <summary>
    /// Plays Unity's Android player: builds scene "Loading", then whatever scene the game asks for, pumps frames at
    /// 60 per second of game time, and turns a player's typed commands into input. It calls the game only as the
    /// engine does (messages, UI events, [ContextMenu] items).
    /// </summary>
    public class Player
    {
        /// <summary>
        /// One frame of game time. wait turns seconds into frames with it: 0.5 s divided by 1/60
        /// rounds to 30 frames.
        /// </summary>
        public const float FrameTime = 1f / 60;
        readonly SceneBuilder builder;
        public bool Quitted { get; private set; }

        public Player(string resources = null)
        {
            // With no path given, resources come from a Resources folder beside the running host.
            resources ??= Path.Combine(AppContext.BaseDirectory, "Resources");
            builder = new SceneBuilder(resources);
            // Engine calls back into this builder for every later scene, so those scenes share its
            // prefab, asset and type caches.
            Engine.SceneBuilder = builder.Build;
        }

        public void Boot()
        {
            builder.Build("Loading");
            // Three frames run before the first command is read, and the save afterwards writes
            // whatever prefs they set.
            Frames(3);
            PlayerPrefs.Save();
        }

        public void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Engine.Frame(FrameTime);
                // Loader.Run is called again and again until it returns false, so all its queued
                // work finishes inside the same frame.
                while (Loader.Run()) { }
            }
        }

        public string Command(string line)
        {
            // Empty entries are dropped, so repeated or edge spaces change nothing. Only the verb
            // is lower-cased; object names keep their case.
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return "";
            string result;
            try { result = Run(words[0].ToLowerInvariant(), words.Skip(1).ToArray()); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { result = "bad command: " + line; }
            // Once quit has run, no further save is made.
            if (!Quitted) PlayerPrefs.Save();
            return result;
        }

        /// <summary>
        /// Invariant culture makes "0.5" parse the same whatever the host's locale.
        /// </summary>
        static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        string Run(string verb, string[] a)
        {
            switch (verb)
            {
                case "click":
                    {
                        // The name may carry a "#k" suffix to pick among objects of the same name
                        // (see Find).
                        var b = Find<Button>(a[0]);
                        if (b == null) return "no button " + a[0];
                        // A disabled or non-interactable button is reported and not invoked,
                        // matching what a real press could do.
                        if (!Usable(b)) return a[0] + " is not interactable";
                        Safely(() => b.onClick.Invoke());
                        // Two frames let work started by the handler show up in the reply and in
                        // later screen output.
                        Frames(2);
                        return "clicked " + a[0];
                    }
                case "toggle":
                    {
                        var t = Find<Toggle>(a[0]);
                        if (t == null) return "no toggle " + a[0];
                        // Any second word other than "on" sets the toggle off. The reply reads
                        // isOn back, so it shows the value the toggle holds after its handlers
                        // ran.
                        Safely(() => t.isOn = a[1] == "on");
                        Frames(2);
                        return a[0] + " " + (t.isOn ? "on" : "off");
                    }
                case "type":
                    {
                        var f = Find<TMPro.TMP_InputField>(a[0]);
                        if (f == null) return "no input " + a[0];
                        // The remaining words are rejoined with single spaces, so runs of spaces
                        // in the typed text collapse to one.
                        Safely(() => f.text = string.Join(" ", a.Skip(1)));
                        Frames(2);
                        return a[0] + " = " + f.text;
                    }
                case "tap":
                    // tap takes world coordinates: press, one frame, release, then two frames.
                    Pointer(F(a[0]), F(a[1]), true); Frames(1);
                    Pointer(F(a[0]), F(a[1]), false); Frames(2);
                    return "tapped " + a[0] + " " + a[1];
                case "drag":
                    {
                        float x1 = F(a[0]), y1 = F(a[1]), x2 = F(a[2]), y2 = F(a[3]);
                        Pointer(x1, y1, true); Frames(1);
                        // The pointer stays down through ten equal steps of one frame each. From
                        // (0,0) to (5,10), step 3 is at (1.5, 3).
                        for (int i = 1; i <= 10; i++) { Pointer(x1 + (x2 - x1) * i / 10, y1 + (y2 - y1) * i / 10, true); Frames(1); }
                        Pointer(x2, y2, false); Frames(2);
                        return "dragged to " + a[2] + " " + a[3];
                    }
                case "key":
                    // Key names match KeyCode without regard to case, so "space" gives
                    // KeyCode.Space.
                    Input.PressKey(Enum.Parse<KeyCode>(a[0], true)); Frames(1);
                    return "key " + a[0];
                case "wait":
                    // Seconds round to whole frames: "wait 1" runs 60 frames, and "wait 0.01"
                    // rounds 0.6 up to 1.
                    Frames((int)Math.Round(F(a[0]) / FrameTime));
                    return "waited " + a[0];
                case "screen":
                    return Screen();
                case "menu":
                    {
                        // The object is named by the longest leading words that name one ("Main Camera Shake").
                        int n = Math.Max(1, a.Length - 1);
                        while (n > 1 && !Engine.Objects.Any(g => g.name == string.Join(" ", a.Take(n)))) n--;
                        // n starts one below the word count, so at least one word is left for the
                        // item. For "Main Camera Shake" it tries "Main Camera" and falls back to
                        // "Main" if no object has that name.
                        return Menu(string.Join(" ", a.Take(n)), string.Join(" ", a.Skip(n)));
                    }
                case "pause":
                    // pause sends the same two callbacks as quit but runs no frames.
                    Engine.Broadcast("OnApplicationPause", true); Engine.Broadcast("OnApplicationFocus", false);
                    return "paused";
                case "resume":
                    // resume sends the callbacks in reverse and runs one frame so the game reacts.
                    Engine.Broadcast("OnApplicationPause", false); Engine.Broadcast("OnApplicationFocus", true); Frames(1);
                    return "resumed";
                case "quit":
                    Engine.Broadcast("OnApplicationPause", true); Engine.Broadcast("OnApplicationFocus", false);
                    Engine.Quit();
                    // This stops Program's read loop and the per-command prefs save.
                    Quitted = true;
                    return "bye";
                default:
                    return "unknown command " + verb;
            }
        }

        /// <summary>A button takes a press when it is interactable and its component is enabled, as in Unity.</summary>
        static bool Usable(Button b) => b.interactable && b.enabled;

        /// <summary>
        /// An exception from game code is reported instead of escaping, so the command still runs
        /// its frames and replies.
        /// </summary>
        static void Safely(Action a)
        {
            try { a(); } catch (Exception e) { Engine.Report(e); }
        }

        static void Pointer(float x, float y, bool down)
        {
            var cam = Camera.main;
            // World coordinates go through the main camera. Without one, they are used as screen
            // coordinates directly, and z is always zeroed.
            var p = cam != null ? cam.WorldToScreenPoint(new Vector3(x, y, 0)) : new Vector3(x, y, 0);
            Input.SetPointer(new Vector3(p.x, p.y, 0), down);
        }

        // "NAME#2" is the 2nd active object of that name (pool copies share their children's names).
        static T Find<T>(string name) where T : Component
        {
            int k = name.LastIndexOf('#'), n = 1;
            // "Coin#2" gives name "Coin" with n 2. A '#' at the start, a non-number after it, or
            // no '#' at all keeps the full name with n 1.
            if (k > 0 && int.TryParse(name.Substring(k + 1), out n)) name = name.Substring(0, k); else n = 1;
            // Counting runs over active objects that carry the component, in Engine.Objects order.
            // An index past the last one gives null.
            return Engine.Objects.Where(g => g.name == name && g.activeInHierarchy).Select(g => g.GetComponent<T>()).Where(c => c != null).Skip(n - 1).FirstOrDefault();
        }

        string Menu(string obj, string item)
        {
            // Every object of that exact name is searched, active or not, along with each
            // MonoBehaviour on it and all its instance methods, private ones included.
            foreach (var go in Engine.Objects.Where(g => g.name == obj))
                foreach (var c in go.GetComponents<MonoBehaviour>())
                    foreach (var m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                        if (m.GetCustomAttributes<ContextMenuAttribute>().Any(x => x.menuItem.Trim() == item.Trim()) && m.GetParameters().Length == 0)
                        {
                            // A method that returns IEnumerator only creates the enumerator when
                            // invoked, so it is started as a coroutine on its component for its
                            // body to run.
                            Safely(() => { if (m.Invoke(c, null) is System.Collections.IEnumerator e) c.StartCoroutine(e); });
                            Frames(2);
                            return "ran " + obj + " " + item;
                        }
            return "no menu item " + obj + " " + item;
        }

        /// <summary>What a player sees and hears: the state, active texts, buttons (with interactable state), world
        /// objects and the sounds playing.</summary>
        public string Screen()
        {
            var sb = new StringBuilder();
            // The game state always comes first, followed by lines for each active object in
            // Engine.Objects order.
            sb.AppendLine("state " + GameManager.state);
            foreach (var go in Engine.Objects.Where(g => g.activeInHierarchy))
            {
                foreach (var t in go.GetComponents<TMPro.TMP_Text>()) if (!string.IsNullOrEmpty(t.text)) sb.AppendLine("text " + go.name + ": " + t.text);
                foreach (var t in go.GetComponents<Text>()) if (!string.IsNullOrEmpty(t.text)) sb.AppendLine("text " + go.name + ": " + t.text);
                foreach (var b in go.GetComponents<Button>()) sb.AppendLine("button " + go.name + (Usable(b) ? "" : " (off)"));
                foreach (var t in go.GetComponents<Toggle>()) sb.AppendLine("toggle " + go.name + (t.isOn ? " on" : " off"));
                // Only objects with a Collider2D are listed as world objects.
                if (go.GetComponent<Collider2D>() != null)
                    sb.AppendLine(FormattableString.Invariant($"object {go.name} at {go.transform.position.x:0.##} {go.transform.position.y:0.##}"));
                foreach (var s in go.GetComponents<AudioSource>())
                    if (s.isPlaying) sb.AppendLine("sound " + s.clip?.name + (s.loop ? " loop" : "") + (s.mute ? " muted" : ""));
            }
            // Drops the newline after the last line.
            return sb.ToString().TrimEnd();
        }
    }
}
