// The host program: it does the engine's part for the game's scripts. It registers how build
// scenes 0 and 1 are built, loads scene 0 as the engine would, runs frames in real time and passes
// typed lines on.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class Program
    {
        const float FrameStep = 1f / 30f;

        public static void Main(string[] args)
        {
            Scenes.Register();
            EngineHost.LoadScene(0);

            var lines = new BlockingCollection<string>();
            var reader = new Thread(() =>
            {
                string typed;
                while ((typed = Console.ReadLine()) != null)
                    lines.Add(typed);
                lines.CompleteAdding();
            });
            reader.IsBackground = true;
            reader.Start();

            var watch = Stopwatch.StartNew();
            double last = 0;
            while (!EngineHost.QuitRequested && !lines.IsCompleted)
            {
                string line;
                if (lines.TryTake(out line))
                {
                    // As the engine's event system does, a fault in a handler is logged and the
                    // game goes on.
                    try
                    {
                        Execute(line);
                    }
                    catch (Exception e)
                    {
                        UnityEngine.Debug.LogException(e);
                    }
                    last = watch.Elapsed.TotalSeconds;
                }

                double now = watch.Elapsed.TotalSeconds;
                EngineHost.Frame((float)(now - last));
                last = now;
                Thread.Sleep(15);
            }
        }

        /// <summary>
        /// One typed line: click NAME [N], type NAME [N] TEXT, key KEYCODE[+KEYCODE...],
        /// point [NAME [N]], wait SECONDS, show; anything else goes to the game's console.
        /// </summary>
        public static void Execute(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return;
            string name = words.Length > 1 ? words[1] : "";
            // A number after the name picks the Nth object of that name that can be seen; after
            // type, only when a text follows it.
            string text = words.Length > 2 ? words[2] : "";
            string[] rest = text.Split(new[] { ' ' }, 2);
            int nth;
            if ((words[0] != "type" || rest.Length > 1) && int.TryParse(rest[0], out nth))
                text = rest.Length > 1 ? rest[1] : "";
            else
                nth = 1;

            switch (words[0])
            {
                case "click":
                    // As a click does: the pointer rests on the button, and the left mouse button
                    // goes down and comes up over it, in two frames that take no game time.
                    Button button = Find<Button>(name, nth);
                    if (button == null)
                        break;
                    EngineHost.Point(button.gameObject);
                    EngineHost.SetMouseButton(0, true);
                    EngineHost.Frame(0f);
                    EngineHost.SetMouseButton(0, false);
                    button.OnPointerClick(null);
                    EngineHost.Frame(0f);
                    break;
                case "type":
                    InputField field = Find<InputField>(name, nth);
                    if (field != null)
                        field.text = text;
                    break;
                case "key":
                    // Keys joined by '+' are held together: the last one is pressed while the
                    // others are held, until it has come up again.
                    KeyCode[] keys = Array.ConvertAll(words[1].Split('+'), key => (KeyCode)Enum.Parse(typeof(KeyCode), key, true));
                    for (int i = 0; i < keys.Length - 1; i++)
                        EngineHost.SetKey(keys[i], true);
                    EngineHost.PressKey(keys[keys.Length - 1]);
                    EngineHost.Frame(FrameStep);
                    EngineHost.Frame(FrameStep);
                    for (int i = 0; i < keys.Length - 1; i++)
                        EngineHost.SetKey(keys[i], false);
                    break;
                case "point":
                    Transform pointed = words.Length > 1 ? Find<Transform>(name, nth) : null;
                    EngineHost.Point(pointed != null ? pointed.gameObject : null);
                    break;
                case "wait":
                    EngineHost.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture), FrameStep);
                    break;
                case "show":
                    Console.WriteLine(Show());
                    break;
                default:
                    SmartConsole.ExecuteLine(line);
                    break;
            }
        }

        /// <summary>
        /// The texts that can be seen: active ones under no fully transparent CanvasGroup.
        /// </summary>
        public static string Show()
        {
            var screen = new StringBuilder();
            foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
            {
                if (string.IsNullOrEmpty(text.text) || !IsVisible(text))
                    continue;
                screen.Append(text.name).Append(": ").Append(text.text.Replace("\n", " ")).Append('\n');
            }
            return screen.ToString();
        }

        static bool IsVisible(Component component)
        {
            foreach (CanvasGroup group in component.GetComponentsInParent<CanvasGroup>())
                if (group.alpha <= 0f)
                    return false;
            return true;
        }

        /// <summary>
        /// The Nth object of that name that can be seen, in the order show prints them, as only
        /// those can be clicked or typed in.
        /// </summary>
        static T Find<T>(string name, int nth) where T : Component
        {
            foreach (T found in UnityEngine.Object.FindObjectsOfType<T>())
                if (found.name == name && IsVisible(found) && --nth == 0)
                    return found;
            Console.WriteLine("No visible " + typeof(T).Name + " named " + name);
            return null;
        }
    }
}
