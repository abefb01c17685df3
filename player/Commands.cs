using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    /// <summary>
    /// A user's input, delivered as Unity's EventSystem does (to the first handler up the
    /// hierarchy), and the screen as text.
    /// </summary>
    public static class Commands
    {
        private static IEnumerable<GameObject> Roots()
        {
            return GameObject.FindRoots();
        }

        /// <summary>On the screen, or holding something that is (a sliding holder off the screen).</summary>
        private static bool Visible(Transform t)
        {
            if (OnScreen(t)) return true;
            foreach (Transform c in t) if (c.gameObject.activeSelf && Visible(c)) return true;
            return false;
        }

        private static bool OnScreen(Transform t)
        {
            var p = t.position;
            return Math.Abs(p.x) < Screen.width / 2f && Math.Abs(p.y) < Screen.height / 2f;
        }

        /// <summary>Active objects breadth-first; visible ones (on the screen) first.</summary>
        private static List<GameObject> Active()
        {
            var visible = new List<GameObject>();
            var hidden = new List<GameObject>();
            var queue = new Queue<Transform>(Roots().Where(g => g.activeInHierarchy).Select(g => g.transform));
            while (queue.Count > 0)
            {
                var t = queue.Dequeue();
                (OnScreen(t) ? visible : hidden).Add(t.gameObject);
                foreach (Transform c in t) if (c.gameObject.activeSelf) queue.Enqueue(c);
            }
            return visible.Concat(hidden).ToList();
        }

        /// <summary>An active object by name (first match) or a/b/c path.</summary>
        public static GameObject Find(string path)
        {
            var parts = path.Split('/');
            var candidates = Active().Where(g => g.name == parts[0]).ToList();
            foreach (var start in candidates)
            {
                var t = start.transform;
                foreach (var part in parts.Skip(1))
                {
                    t = t == null ? null : Descendants(t).FirstOrDefault(d => d.gameObject.activeInHierarchy && d.gameObject.name == part);
                }
                if (t != null) return t.gameObject;
            }
            throw new ArgumentException("No active object " + path);
        }

        private static IEnumerable<Transform> Descendants(Transform t)
        {
            var queue = new Queue<Transform>();
            foreach (Transform c in t) queue.Enqueue(c);
            while (queue.Count > 0)
            {
                var d = queue.Dequeue();
                yield return d;
                foreach (Transform c in d) queue.Enqueue(c);
            }
        }

        private static T Handler<T>(GameObject go) where T : class
        {
            for (var t = go.transform; t != null; t = t.parent)
                foreach (var c in t.gameObject.GetComponents<MonoBehaviour>())
                    if (c is T h && c.isActiveAndEnabled) return h;
            return null;
        }

        private static PointerEventData Pointer(GameObject go)
        {
            var p = (Vector2)go.transform.position;
            UnityEngine.Input.mousePosition = p;
            return new PointerEventData(EventSystem.current) { position = p, pressPosition = p, pointerPress = go };
        }

        public static void Down(GameObject go)
        {
            UnityEngine.Input.MouseButton(true);
            Handler<IPointerDownHandler>(go)?.OnPointerDown(Pointer(go));
        }

        public static void Up(GameObject go)
        {
            UnityEngine.Input.MouseButton(false);
            Handler<IPointerUpHandler>(go)?.OnPointerUp(Pointer(go));
        }

        /// <summary>Pointer down, up and click: a Button's onClick, a Toggle's switch.</summary>
        public static void Tap(GameObject go)
        {
            Down(go);
            Up(go);
            Handler<IPointerClickHandler>(go)?.OnPointerClick(Pointer(go));
            for (var t = go.transform; t != null; t = t.parent)
            {
                var button = t.GetComponent<Button>();
                if (button != null && button.isActiveAndEnabled)
                {
                    if (button.interactable) button.onClick.Invoke();
                    return;
                }
                var toggle = t.GetComponent<Toggle>();
                if (toggle != null && toggle.isActiveAndEnabled)
                {
                    if (toggle.interactable) toggle.isOn = !toggle.isOn;
                    return;
                }
            }
        }

        public static void Hold(GameObject go, float seconds)
        {
            Down(go);
            UnityEngine.Player.Run(seconds);
            Up(go);
        }

        /// <summary>Begin, drag over the target, drop on the target, end, as the EventSystem sends them:
        /// only when the pressed object (or a parent) has a drag handler; else just the press and release.</summary>
        public static void Drag(GameObject from, GameObject to)
        {
            var data = Pointer(from);
            var dragged = Handler<IDragHandler>(from) as Component;
            data.pointerDrag = dragged != null ? dragged.gameObject : null;
            UnityEngine.Input.MouseButton(true);
            UnityEngine.Player.Step(); // the press and the release fall in different frames, as in a real drag
            if (dragged != null) Handler<IBeginDragHandler>(from)?.OnBeginDrag(data);
            var target = (Vector2)to.transform.position;
            UnityEngine.Input.mousePosition = target;
            data.position = target;
            if (dragged != null)
            {
                ((IDragHandler)dragged).OnDrag(data);
                Handler<IDropHandler>(to)?.OnDrop(data);
            }
            UnityEngine.Input.MouseButton(false);
            if (dragged != null) Handler<IEndDragHandler>(from)?.OnEndDrag(data);
        }

        /// <summary>An InputField's text, a Slider's value or a Dropdown's index.</summary>
        public static void Type(GameObject go, string text)
        {
            var slider = go.GetComponent<Slider>();
            var dropdown = go.GetComponent<Dropdown>();
            var bad = new ArgumentException("not a number: " + text);
            if (slider != null) slider.value = float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : throw bad;
            else if (dropdown != null) dropdown.value = int.TryParse(text, out var i) ? i : throw bad;
            else go.GetComponent<InputField>().text = text;
        }

        /// <summary>The visible active UI as an indented tree, then each sound playing anywhere.</summary>
        public static string Show()
        {
            var sb = new StringBuilder();
            foreach (var root in Roots().Where(g => g.activeInHierarchy)) Show(root.transform, 0, sb);
            foreach (var root in Roots().Where(g => g.activeInHierarchy))
                foreach (var audio in root.GetComponentsInChildren<AudioSource>().Where(a => a.isPlaying))
                    sb.AppendLine("sound: " + audio.gameObject.name + " playing " + audio.lastPlayed?.name + " " + audio.lastPlayed?.length.ToString("0.0", CultureInfo.InvariantCulture) + "s");
            return sb.ToString();
        }

        private static void Show(Transform t, int depth, StringBuilder sb)
        {
            if (!t.gameObject.activeInHierarchy || !Visible(t)) return;
            if (!(t is RectTransform))
            {
                foreach (Transform c in t) Show(c, depth, sb);
                return;
            }
            var go = t.gameObject;
            var line = new StringBuilder(new string(' ', depth * 2) + go.name);
            var text = go.GetComponent<Text>();
            if (text != null && text.enabled) line.Append(" \"" + text.text.Replace("\n", "\\n") + "\"");
            var image = go.GetComponent<Image>();
            if (image != null && image.enabled && image.sprite != null) line.Append(" [" + image.sprite.name + "]");
            if (image != null && image.enabled && image.color != Color.white) line.Append(" color=" + ColorUtilityHex(image.color));
            if (image != null && image.enabled && image.fillAmount < 1f) line.Append(" fill=" + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
            var button = go.GetComponent<Button>();
            if (button != null) line.Append(button.interactable ? " (button)" : " (button, not interactable)");
            var toggle = go.GetComponent<Toggle>();
            if (toggle != null) line.Append(" toggle=" + (toggle.isOn ? "on" : "off") + (toggle.interactable ? "" : " not interactable"));
            var slider = go.GetComponent<Slider>();
            if (slider != null) line.Append(" slider=" + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
            var dropdown = go.GetComponent<Dropdown>();
            if (dropdown != null) line.Append(" dropdown=" + dropdown.value + (dropdown.options.Count > dropdown.value ? " " + dropdown.options[dropdown.value].text : ""));
            var input = go.GetComponent<InputField>();
            if (input != null) line.Append(" input=\"" + input.text + "\"" + (input.interactable ? "" : " not interactable"));
            var pdf = go.GetComponent<Paroxe.PdfRenderer.PDFViewer>();
            if (pdf != null) line.Append(" pdf=" + pdf.FileURL);
            var behaviours = go.GetComponents<MonoBehaviour>().Where(c => c.GetType().Assembly.GetName().Name == "Assembly-CSharp").Select(c => c.GetType().Name).ToList();
            if (behaviours.Count > 0) line.Append(" <" + string.Join(",", behaviours) + ">");
            sb.AppendLine(line.ToString());
            foreach (Transform c in t) Show(c, depth + 1, sb);
        }

        private static string ColorUtilityHex(Color c)
        {
            int B(float v) => (int)Math.Round(Mathf.Clamp01(v) * 255);
            return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", B(c.r), B(c.g), B(c.b), B(c.a));
        }

        /// <summary>Runs one typed command; returns what it prints.</summary>
        public static string Run(string line)
        {
            var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return "";
            string Arg(int i) => words.Length > i ? words[i] : throw new ArgumentException("usage: " + words[0] + " needs more arguments");
            // The text as typed after the first skip words and one space, spaces kept.
            string Typed(int skip)
            {
                var rest = line;
                for (int k = 0; k < skip; k++) { rest = rest.TrimStart(); int s = rest.IndexOf(' '); rest = s < 0 ? "" : rest.Substring(s + 1); }
                return rest;
            }
            switch (words[0])
            {
                case "tap": Tap(Find(line.Trim().Substring(4).Trim())); break;
                case "hold": Hold(Find(Arg(1)), float.Parse(Arg(2), CultureInfo.InvariantCulture)); break;
                case "type": Type(Find(Arg(1)), Typed(2)); break;
                case "copy": GUIUtility.systemCopyBuffer = Typed(1); break;
                case "drag": Drag(Find(Arg(1)), Find(Arg(2))); break;
                case "key": UnityEngine.Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), Arg(1), true)); break;
                case "wait": UnityEngine.Player.Run(float.Parse(Arg(1), CultureInfo.InvariantCulture)); break;
                case "show": return Show();
                case "quit": Application.Quit(); return "";
                default: throw new ArgumentException("unknown command " + words[0] + " (tap, hold, type, copy, drag, key, wait, show, quit)");
            }
            UnityEngine.Player.Settle();
            return "";
        }
    }
}
