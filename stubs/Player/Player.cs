// The host stand-in: creates the first scene's object that holds the game's start script, runs frames and
// carries out typed commands (show, type, click, tap, wait, quit), printing what changed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace GameHost
{
    public sealed class Player
    {
        const int MaxFrames = 60 * 600;
        readonly TextWriter output;

        public Player(TextWriter output)
        {
            this.output = output;
        }

        /// <summary>Starts the game as the engine would: scene 0 with the start script, then runs until it settles.</summary>
        public void Boot()
        {
            EngineLoop.LogHandler = line => output.WriteLine(line);
            EngineLoop.Reset();
            new GameObject("Main").AddComponent<Model.GameStart>();
            Settle();
        }

        public bool Quit => EngineLoop.QuitRequested;

        /// <summary>Carries out one command line; false once the game should end.</summary>
        public bool Execute(string line)
        {
            line = line.Trim();
            if (line == "") return !Quit;
            int space = line.IndexOf(' ');
            string verb = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            if (verb == "quit") return false;
            if (verb == "show")
            {
                output.Write(Show(rest == "" ? "GUI" : rest));
                return true;
            }
            var before = Snapshot();
            switch (verb)
            {
                case "type": Type(rest); break;
                case "click": Click(rest); break;
                case "tap": Tap(rest); break;
                case "wait": Wait(rest); break;
                default: output.WriteLine("unknown command: " + verb + " (show, type, click, tap, wait, quit)"); return true;
            }
            PrintChanges(before, Snapshot());
            return !Quit;
        }

        /// <summary>The active objects under a path, indented, with what each shows.</summary>
        public string Show(string path)
        {
            var go = Find(path);
            if (go == null) return "";
            var sb = new System.Text.StringBuilder();
            void Write(Transform t, int depth)
            {
                if (!t.gameObject.activeSelf) return;
                sb.Append(new string(' ', depth * 2)).Append(t.name).AppendLine(Describe(t.gameObject));
                foreach (Transform child in t) Write(child, depth + 1);
            }
            Write(go.transform, 0);
            return sb.ToString();
        }

        /// <summary>What one object shows: text, input text, button, sprite, slider value, toggle state.</summary>
        public static string Describe(GameObject go)
        {
            var parts = new List<string>();
            foreach (var c in go.components)
            {
                switch (c)
                {
                    case Text t when t.text != "": parts.Add("\"" + t.text.Replace("\n", "\\n") + "\""); break;
                    case InputField f: parts.Add("[input: " + f.text + "]"); break;
                    case Button b: parts.Add(b.interactable ? "[button]" : "[button, disabled]"); break;
                    case Image i when i.sprite != null: parts.Add("sprite=" + i.sprite.name + (i.fillAmount < 1 ? " fill=" + i.fillAmount.ToString("0.##") : "")); break;
                    case Slider sl: parts.Add("[slider: " + Number(sl.value) + "/" + Number(sl.maxValue) + (sl.minValue != 0 ? " from " + Number(sl.minValue) : "") + "]"); break;
                    case Toggle tg: parts.Add("[toggle: " + (tg.isOn ? "on" : "off") + (tg.interactable ? "" : ", disabled") + "]"); break;
                }
            }
            return parts.Count == 0 ? "" : "  " + string.Join(" ", parts);
        }

        static string Number(float f) => f.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);

        void Type(string rest)
        {
            var words = rest.Split(' ');
            for (int n = words.Length - 1; n >= 1; n--)
            {
                var go = Find(string.Join(" ", words.Take(n)), quiet: true);
                var field = go == null ? null : go.components.OfType<InputField>().FirstOrDefault();
                if (field == null) continue;
                field.text = string.Join(" ", words.Skip(n));
                Settle();
                return;
            }
            output.WriteLine("no input field at: " + rest);
        }

        void Click(string path)
        {
            var go = Find(path);
            if (go == null) return;
            var button = go.components.OfType<Button>().FirstOrDefault(b => !b.destroyed);
            var toggle = go.components.OfType<Toggle>().FirstOrDefault(t => !t.destroyed);
            if (button == null && toggle == null) { output.WriteLine("not a button or toggle: " + path); return; }
            if (!(button?.interactable ?? toggle.interactable)) { output.WriteLine((button != null ? "button" : "toggle") + " is disabled: " + path); return; }
            try
            {
                if (button != null) button.onClick.Invoke();
                else toggle.isOn = !toggle.isOn;
            }
            catch (Exception e) { EngineLoop.LogException(e); }
            Settle();
        }

        void Tap(string path)
        {
            var go = Find(path);
            if (go == null) return;
            // Aim at the middle of the object's collider (the point the game's Physics2D.OverlapPointAll must find).
            var collider = go.components.OfType<Collider2D>().FirstOrDefault(c => !c.destroyed && c.enabled);
            var world = go.transform.position;
            if (collider != null)
            {
                var (min, max) = collider.Bounds;
                world = new Vector3((min.x + max.x) / 2, (min.y + max.y) / 2, world.z);
            }
            var point = Camera.main.WorldToScreenPoint(world);
            Input.SetMouse(point, true);
            EngineLoop.Frame();
            Input.SetMouse(point, false);
            Settle();
        }

        void Wait(string seconds)
        {
            if (!float.TryParse(seconds, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var s))
            {
                output.WriteLine("wait SECONDS");
                return;
            }
            for (int i = 0; i < (int)Math.Round(s * 60) && !Quit; i++) EngineLoop.Frame();
            Settle();
        }

        /// <summary>Runs frames until nothing waits for a web answer, a scene or the next frame, and two frames passed quietly (new objects start).</summary>
        void Settle()
        {
            for (int i = 0, quiet = 0; i < MaxFrames && !Quit && quiet < 2; i++)
            {
                EngineLoop.Frame();
                quiet = EngineLoop.Busy ? 0 : quiet + 1;
            }
        }

        /// <summary>An active object by its slash path from a root, or by a unique tail of it.</summary>
        public GameObject Find(string path, bool quiet = false)
        {
            var matches = EngineLoop.Walk(true).Where(e => e.go.activeInHierarchy && (e.path == path || e.path.EndsWith("/" + path))).ToList();
            if (matches.Count(e => e.path == path) == 1) matches = matches.Where(e => e.path == path).ToList();   // a whole path wins over tails
            if (matches.Count == 1) return matches[0].go;
            if (!quiet) output.WriteLine(matches.Count == 0 ? "not found: " + path : "ambiguous: " + path + " (" + string.Join(", ", matches.Select(m => m.path)) + ")");
            return null;
        }

        static Dictionary<string, string> Snapshot()
        {
            var lines = new Dictionary<string, string>();
            foreach (var (go, path) in EngineLoop.Walk(true))
                if (go.activeInHierarchy) lines[path] = Describe(go);
            return lines;
        }

        void PrintChanges(Dictionary<string, string> before, Dictionary<string, string> after)
        {
            foreach (var path in before.Keys.Where(p => !after.ContainsKey(p)))
                if (!before.ContainsKey(Parent(path)) || after.ContainsKey(Parent(path))) output.WriteLine("- " + path);
            foreach (var kv in after)
            {
                if (!before.TryGetValue(kv.Key, out var old)) output.WriteLine("+ " + kv.Key + kv.Value);
                else if (old != kv.Value) output.WriteLine("~ " + kv.Key + kv.Value);
            }
        }

        static string Parent(string path) => path.Contains('/') ? path.Substring(0, path.LastIndexOf('/')) : "";
    }
}
