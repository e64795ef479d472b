// The host's input system: one command a line (wait, tap, drag, key, show, pause, resume, quit).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public class Commands
    {
        readonly TextWriter output;

        public Commands(TextWriter output)
        {
            this.output = output;
        }

        /// <summary>Runs one command; false after quit.</summary>
        public bool Run(string line)
        {
            string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return true;
            }
            try
            {
                switch (words[0])
                {
                    case "wait":
                        Wait(words.Length > 1 ? float.Parse(words[1], CultureInfo.InvariantCulture) : 1f);
                        break;
                    case "tap":
                        Tap(Find(Arg(words, 1)), words.Length > 2 ? words[2] : null, words.Length > 3 ? words[3] : null);
                        break;
                    case "drag":
                        Drag(Find(Arg(words, 1)), Find(Arg(words, 2)));
                        break;
                    case "key":
                        Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), Arg(words, 1), true));
                        EngineLoop.Tick();
                        break;
                    case "show":
                        Show();
                        break;
                    case "pause":
                        EngineLoop.SendToAll("OnApplicationPause", true);
                        break;
                    case "resume":
                        EngineLoop.SendToAll("OnApplicationPause", false);
                        EngineLoop.Tick();
                        break;
                    case "quit":
                        EngineLoop.SendToAll("OnApplicationQuit");
                        PlayerPrefs.Save();
                        return false;
                    default:
                        output.WriteLine("error: unknown command '" + words[0] + "' (wait, tap, drag, key, show, pause, resume, quit)");
                        break;
                }
            }
            catch (ArgumentException e)
            {
                output.WriteLine("error: " + e.Message);
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
            {
                output.WriteLine("error: " + e.Message);
            }
            return true;
        }

        static string Arg(string[] words, int i)
        {
            if (words.Length <= i)
            {
                throw new ArgumentException("'" + words[0] + "' needs more words");
            }
            return words[i];
        }

        public static void Wait(float seconds)
        {
            int rate = Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;
            for (int i = 0, n = Math.Max(1, (int)Math.Round(seconds * rate)); i < n; i++)
            {
                EngineLoop.Tick();
            }
        }

        static GameObject Find(string name)
        {
            GameObject go = EngineLoop.AllObjects().FirstOrDefault(o => o.activeInHierarchy && EngineLoop.Matches(o, name));
            if (go == null)
            {
                throw new ArgumentException("no active object '" + name + "'");
            }
            return go;
        }

        /// <summary>Presses a button: the named handler, else its listeners, else its one OnClick/OnTap/OnPick handler.</summary>
        public static void Tap(GameObject go, string method, string arg)
        {
            if (go.GetComponent<Image>() is Image image && !image.raycastTarget)
            {
                throw new ArgumentException("'" + go.name + "' takes no touches now");
            }
            Input.Tap(go.transform.position);
            MonoBehaviour[] behaviours = go.GetComponents<MonoBehaviour>();
            if (method != null)
            {
                var found = behaviours.SelectMany(b => Handlers(b, m => m.Name == method && m.GetParameters().Length == (arg == null ? 0 : 1))).FirstOrDefault();
                if (found.Item2 == null)
                {
                    throw new ArgumentException("'" + go.name + "' has no handler " + method + (arg == null ? "()" : "(arg)"));
                }
                Press(found.Item1, found.Item2, arg);
            }
            else if (go.GetComponent<Button>() is Button button && button.onClick.Count > 0)
            {
                Press(button);
            }
            else
            {
                // With no handler the tap is a touch on the screen alone.
                var handlers = behaviours.SelectMany(b => Handlers(b, m => m.GetParameters().Length == 0)).ToList();
                if (handlers.Count > 1)
                {
                    throw new ArgumentException("'" + go.name + "': name one handler of " + string.Join(", ", handlers.Select(h => h.Item2.Name)));
                }
                if (handlers.Count == 1)
                {
                    Press(handlers[0].Item1, handlers[0].Item2, null);
                }
            }
            EngineLoop.Tick();
        }

        /// <summary>The game's UI handlers that a scene button can call: public OnClick…, OnTap…, OnPick….</summary>
        static System.Collections.Generic.IEnumerable<(MonoBehaviour, MethodInfo)> Handlers(MonoBehaviour b, Func<MethodInfo, bool> match)
        {
            return b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .Where(m => m.DeclaringType.Assembly == b.GetType().Assembly && m.ReturnType == typeof(void)
                    && (m.Name.StartsWith("OnClick") || m.Name.StartsWith("OnTap") || m.Name.StartsWith("OnPick")) && match(m))
                .Select(m => (b, m));
        }

        /// <summary>A handler wired to a scene button is pressed through that button; any other is called.</summary>
        static void Press(MonoBehaviour target, MethodInfo method, string arg)
        {
            Button[] wired = EngineLoop.AllObjects().SelectMany(o => o.GetComponents<Button>()).Where(b => b.onClick.Calls(target, method.Name)).ToArray();
            if (wired.Length == 0)
            {
                Call(target, method, arg);
            }
            else
            {
                Press(wired.FirstOrDefault(Pressable) ?? wired[0]);
            }
        }

        /// <summary>A button is pressed only while it is on show, enabled, interactable and takes touches.</summary>
        static void Press(Button button)
        {
            if (!Pressable(button))
            {
                throw new ArgumentException("button '" + Path(button.transform) + "' can't be pressed now (hidden, disabled or not interactable)");
            }
            try
            {
                button.onClick.Invoke();
            }
            catch (Exception e)
            {
                EngineLoop.Report(e);
            }
        }

        static bool Pressable(Button button)
        {
            Image image = button.GetComponent<Image>();
            return button.gameObject.activeInHierarchy && button.enabled && button.interactable && (image == null || image.raycastTarget);
        }

        static void Call(MonoBehaviour target, MethodInfo method, string arg)
        {
            object[] args = new object[0];
            if (arg != null)
            {
                Type type = method.GetParameters()[0].ParameterType;
                // A scene button may pass an object of the scene, open or closed, named by its name or path.
                args = new[] { type == typeof(GameObject) ? EngineLoop.AllObjects().FirstOrDefault(o => EngineLoop.Matches(o, arg)) ?? throw new ArgumentException("no object '" + arg + "'")
                    : type.IsEnum ? Enum.Parse(type, arg, true) : Convert.ChangeType(arg, type, CultureInfo.InvariantCulture) };
            }
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                EngineLoop.Report(e.InnerException);
            }
        }

        /// <summary>Drags FROM (a weapon, or the weapon in a cell) onto TO: begin-drag, drag, drop, end-drag.</summary>
        public static void Drag(GameObject from, GameObject to)
        {
            if (from.GetComponent<IBeginDragHandler>() == null && from.GetComponent<Cell>() is Cell cell && cell.Item != null)
            {
                from = cell.Item;
            }
            var data = new PointerEventData { pointerDrag = from };
            Input.Tap(from.transform.position);
            foreach (IBeginDragHandler h in from.GetComponents<IBeginDragHandler>())
            {
                h.OnBeginDrag(data);
            }
            EngineLoop.Tick();
            Input.Tap(to.transform.position);
            foreach (IDragHandler h in from.GetComponents<IDragHandler>())
            {
                h.OnDrag(data);
            }
            EngineLoop.Tick();
            foreach (IDropHandler h in to.GetComponents<IDropHandler>())
            {
                h.OnDrop(data);
            }
            foreach (IEndDragHandler h in from.GetComponents<IEndDragHandler>())
            {
                h.OnEndDrag(data);
            }
            EngineLoop.Tick();
        }

        void Show()
        {
            foreach (GameObject go in EngineLoop.AllObjects())
            {
                Text text = go.GetComponent<Text>();
                if (go.activeInHierarchy && text != null && text.enabled && !string.IsNullOrEmpty(text.text))
                {
                    output.WriteLine(Path(go.transform) + ": " + text.text.Replace("\n", " | "));
                }
                else if (go.activeInHierarchy && (go.name.EndsWith("Panel") || go.name.StartsWith("Step")))
                {
                    output.WriteLine(Path(go.transform) + ": [open]");
                }
            }
        }

        static string Path(Transform t)
        {
            return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
        }
    }
}
