/*
 * The player's part: boots the game's first scene on the engine stand-in and carries out one typed
 * command at a time (README lists them). The console program and the tests both drive this class.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Turns typed commands into calls on the static UnityEngine.Player; every message, usage
    /// errors included, goes through the output delegate given to the constructor.
    /// </summary>
    public class GamePlayer
    {
        readonly Action<string> m_Output;

        public GamePlayer(Action<string> output)
        {
            m_Output = output;
            // The player's state is static, so it is reset before the output is set and the game
            // booted; each new GamePlayer starts the game over from its first scene.
            UnityEngine.Player.Reset();
            UnityEngine.Player.Output = output;
            UnityEngine.Player.Boot(typeof(EntryScene).Assembly);
        }

        public bool Finished { get { return UnityEngine.Player.QuitRequested; } }

        // Carries out one command line; false once the game has quit.
        public bool Execute(string line)
        {
            // Words are split on spaces with empty entries dropped, so "  tap   Btn_Shop " gives
            // ["tap", "Btn_Shop"]; inner tabs are not separators.
            string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // A blank line runs nothing and only reports whether the game is still going.
            if (w.Length == 0) return !Finished;
            // A missing argument (for example "wait" alone reads w[1]) throws
            // IndexOutOfRangeException and a non-number throws FormatException; both become a
            // usage line, while any other exception reaches the caller.
            try { Run(w); }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException) { m_Output("usage: see README (" + line.Trim() + ")"); }
            return !Finished;
        }

        void Run(string[] w)
        {
            switch (w[0])
            {
                case "wait": UnityEngine.Player.Wait(Number(w[1])); break;
                // The count is parsed as a float and truncated, so "frames 2.9" runs 2 frames.
                case "frames": UnityEngine.Player.Frames((int)Number(w[1])); break;
                // Tap, press, release and show take the rest of the line as the name, so names
                // containing spaces work.
                case "tap": Tap(Arg(w)); break;
                case "press": Pointer(Arg(w), true); break;
                case "release": Pointer(Arg(w), false); break;
                case "down": UnityEngine.Player.MouseDown(Number(w[1]), Number(w[2])); break;
                case "move": UnityEngine.Player.MouseMove(Number(w[1]), Number(w[2])); break;
                case "up": UnityEngine.Player.MouseUp(Number(w[1]), Number(w[2])); break;
                case "touch":
                    UnityEngine.Player.MouseDown(Number(w[1]), Number(w[2]));
                    UnityEngine.Player.MouseUp(Number(w[1]), Number(w[2]));
                    break;
                case "back": UnityEngine.Player.Back(); break;
                case "pause": UnityEngine.Player.Pause(true); break;
                case "resume": UnityEngine.Player.Pause(false); break;
                case "show": Show(w.Length > 1 ? Arg(w) : null); break;
                case "quit": Application.Quit(); break;
                default: m_Output("unknown command: " + w[0]); break;
            }
        }

        /// <summary>
        /// Joins every word after the command with single spaces; with no words after it the result
        /// is an empty string rather than an exception.
        /// </summary>
        static string Arg(string[] w) { return string.Join(" ", w, 1, w.Length - 1); }
        static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        /// <summary>
        /// Returns the first object in AllObjects order that is active in the hierarchy and has
        /// exactly this name, so with duplicates the earlier one wins; a miss is reported and gives
        /// null.
        /// </summary>
        GameObject FindActive(string name)
        {
            foreach (GameObject go in UnityEngine.Player.AllObjects())
                if (go.activeInHierarchy && go.name == name) return go;
            m_Output("no active object named " + name);
            return null;
        }

        void Tap(string name)
        {
            GameObject go = FindActive(name);
            if (go == null) return;
            Selectable s = go.GetComponent<Selectable>();
            if (s == null || !s.enabled) { m_Output(name + " is not a button"); return; }
            if (!s.interactable) { m_Output(name + " is not interactable"); return; }
            // A toggle is flipped directly instead of clicked; a selectable that is neither a
            // toggle nor a button passes the checks and does nothing.
            if (s is Toggle t) t.isOn = !t.isOn;
            else if (s is Button b) b.onClick.Invoke();
        }

        void Pointer(string name, bool down)
        {
            GameObject go = FindActive(name);
            if (go == null) return;
            // Every component implementing the handler gets its own new, empty event data, in
            // component order.
            foreach (Component c in go.GetComponents<Component>())
            {
                if (down && c is IPointerDownHandler d) d.OnPointerDown(new PointerEventData());
                if (!down && c is IPointerUpHandler u) u.OnPointerUp(new PointerEventData());
            }
        }

        // Prints the active objects under NAME (or every root): name, text, picture (and its alpha
        // below 1), button state, the screen point of sprite renderers and what audio sources play.
        void Show(string name)
        {
            var sb = new StringBuilder();
            if (name != null)
            {
                GameObject go = FindActive(name);
                if (go != null) Describe(go, 0, sb);
            }
            else
                foreach (GameObject go in UnityEngine.Player.AllObjects())
                    if (go.transform.parent == null && go.activeInHierarchy) Describe(go, 0, sb);
            // TrimEnd drops the newline after the last described object; when nothing matched, an
            // empty line is printed.
            m_Output(sb.ToString().TrimEnd());
        }

        static void Describe(GameObject go, int depth, StringBuilder sb)
        {
            // One line per object, indented two spaces per level of depth below the object Show
            // started from.
            sb.Append(' ', depth * 2).Append(go.name);
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c is Behaviour b && !b.enabled) continue;
                switch (c)
                {
                    case Text t: sb.Append(" \"").Append(t.text.Replace("\n", "\\n")).Append('"'); break;
                    case Image i:
                        if (i.sprite != null) sb.Append(" [").Append(i.sprite.name).Append(']');
                        Alpha(i.color, sb);
                        break;
                    case SpriteRenderer r:
                        if (r.sprite != null) sb.Append(" [").Append(r.sprite.name).Append(']');
                        Alpha(r.color, sb);
                        if (Camera.main != null)
                        {
                            Vector3 p = Camera.main.WorldToScreenPoint(r.transform.position);
                            // Rounded to whole pixels, so a renderer at the board's centre shows
                            // as @360,600.
                            sb.Append(string.Format(CultureInfo.InvariantCulture, " @{0:0},{1:0}", p.x, p.y));
                        }
                        break;
                    case Toggle tg: sb.Append(tg.isOn ? " (on)" : " (off)"); if (!tg.interactable) sb.Append(" (not interactable)"); break;
                    // A button adds text only when it is not interactable; an interactable button
                    // shows nothing.
                    case Button bt when !bt.interactable: sb.Append(" (not interactable)"); break;
                    case AudioSource a when a.clip != null: sb.Append(" <").Append(a.clip.name).Append(a.isPlaying ? " playing>" : " stopped>"); break;
                }
            }
            sb.Append('\n');
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf) Describe(child.gameObject, depth + 1, sb);
        }

        static void Alpha(Color c, StringBuilder sb)
        {
            // Opaque colours print nothing; alpha 0.6 prints (alpha 0.6) and alpha 0 prints (alpha
            // 0).
            if (c.a < 1) sb.Append(string.Format(CultureInfo.InvariantCulture, " (alpha {0:0.##})", c.a));
        }
    }
}
