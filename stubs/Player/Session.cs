// Stand-in for the Unity player: it starts the game, runs its frames (1/60 s of unscaled time each),
// plays the user's commands (click, key, hold, wait, hover, leave, select, set, show, quit) and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    public sealed class Session
    {
        public const int FramesPerSecond = 60;

        // Registers the scenes and loads the first one.
        public static void Start()
        {
            EngineHost.RegisterScene("Intro", IntroScene.LayOut);
            EngineHost.RegisterScene("Menu", MenuScene.LayOut);
            EngineHost.RegisterScene("UpgradeScene", UpgradeScene.LayOut);
            EngineHost.RegisterScene("GameScene", GameScene.LayOut);
            EngineHost.LoadScene("Intro");
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count && !EngineHost.QuitRequested; i++) EngineHost.Frame(1f / FramesPerSecond);
        }

        // Plays one command; false once the game has quit.
        public bool Execute(string line)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            try
            {
                if (!Play(words[0], words.Skip(1).ToArray())) return false;
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                EngineHost.Output("bad command: " + line);
            }
            return !EngineHost.QuitRequested;
        }

        bool Play(string command, string[] args)
        {
            string arg = string.Join(" ", args);
            switch (command)
            {
                case "click": Click(arg); break;
                case "key": Keys(arg, 1); break;
                case "hold": Keys(string.Join(" ", args.Take(args.Length - 1)), Seconds(args[args.Length - 1])); break;
                case "wait": Frames(Seconds(arg)); break;
                case "hover": Pointer<IPointerEnterHandler>(arg, (h, d) => h.OnPointerEnter((PointerEventData)d)); break;
                case "leave": Pointer<IPointerExitHandler>(arg, (h, d) => h.OnPointerExit((PointerEventData)d)); break;
                case "select": Select(arg); break;
                case "set": SetValue(args[0], string.Join(" ", args.Skip(1))); break;
                case "show": EngineHost.Output(Show()); break;
                case "quit": return false;
                default: EngineHost.Output("unknown command: " + command); break;
            }
            return true;
        }

        static int Seconds(string s) =>
            (int)Math.Round(float.Parse(s, CultureInfo.InvariantCulture) * FramesPerSecond);

        // The active object named NAME, or whose path ends with /NAME, that passes the filter.
        public static GameObject Find(string name, Func<GameObject, bool> filter = null) =>
            All().FirstOrDefault(go => ("/" + PathOf(go)).EndsWith("/" + name) && go.activeInHierarchy && (filter == null || filter(go)));

        static IEnumerable<GameObject> All() => EngineHost.SceneRoots.SelectMany(Tree);

        static IEnumerable<GameObject> Tree(GameObject go) =>
            new[] { go }.Concat(go.transform.Cast<Transform>().SelectMany(t => Tree(t.gameObject)));

        public static string PathOf(GameObject go) =>
            go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;

        GameObject Require(string name, Func<GameObject, bool> filter = null)
        {
            GameObject go = Find(name, filter);
            if (go == null) EngineHost.Output("nothing active named " + name);
            return go;
        }

        void Click(string name)
        {
            GameObject go = Require(name, g => g.GetComponent<Button>() is Button b && b.interactable);
            if (go == null) return;
            PointerEventData data = PointerAt(go);
            EngineHost.PressMouse();
            ExecuteEvents.Execute<IPointerDownHandler>(go, data, (h, d) => h.OnPointerDown((PointerEventData)d));
            Frames(1);
            ExecuteEvents.Execute<IPointerUpHandler>(go, data, (h, d) => h.OnPointerUp((PointerEventData)d));
            ExecuteEvents.Execute<IPointerClickHandler>(go, data, (h, d) => h.OnPointerClick((PointerEventData)d));
            Frames(2);
        }

        static PointerEventData PointerAt(GameObject go) =>
            new PointerEventData(EventSystem.current) { pointerCurrentRaycast = new RaycastResult { gameObject = go } };

        void Keys(string keys, int frames)
        {
            KeyCode[] codes = keys.Split('+').Select(k => Enum.TryParse(k.Trim(), true, out KeyCode c) ? c : KeyCode.None).ToArray();
            if (codes.Contains(KeyCode.None))
            {
                EngineHost.Output("unknown key in " + keys);
                return;
            }
            foreach (KeyCode c in codes) EngineHost.PressKey(c);
            Frames(Math.Max(frames, 1));
            foreach (KeyCode c in codes) EngineHost.ReleaseKey(c);
            Frames(1);
        }

        void Pointer<T>(string name, ExecuteEvents.EventFunction<T> f) where T : IEventSystemHandler
        {
            GameObject go = Require(name);
            if (go == null) return;
            ExecuteEvents.Execute(go, PointerAt(go), f);
            Frames(2);
        }

        void Select(string name)
        {
            GameObject go = Require(name);
            if (go == null || EventSystem.current == null) return;
            EventSystem.current.SetSelectedGameObject(go);
            Frames(2);
        }

        void SetValue(string name, string value)
        {
            GameObject go = Require(name);
            if (go == null) return;
            if (go.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown) dropdown.value = int.Parse(value);
            else if (go.GetComponent<Toggle>() is Toggle toggle) toggle.isOn = bool.Parse(value);
            else if (go.GetComponent<Slider>() is Slider slider) slider.value = float.Parse(value, CultureInfo.InvariantCulture);
            else EngineHost.Output(name + " is not a dropdown, toggle or slider");
            Frames(2);
        }

        // The screen as text: the scene and time scale; each active text, button, image, slider, toggle and
        // dropdown by its path; the world's sprites by name and position; the music playing and the sounds played.
        public static string Show()
        {
            StringBuilder s = new StringBuilder();
            s.AppendLine("== " + EngineHost.ActiveScene + "  timeScale " + F(Time.timeScale));
            if (EventSystem.current?.currentSelectedGameObject is GameObject selected && selected != null)
                s.AppendLine("selected " + PathOf(selected));
            GameObject[] active = All().Where(g => g.activeInHierarchy).ToArray();
            foreach (GameObject go in active)
            {
                string path = PathOf(go);
                string scale = (go.transform.localScale == Vector3.one ? "" : " scale " + F(go.transform.localScale.x))
                    + (go.transform is RectTransform rt && rt.localPosition != Vector3.zero ? " pos " + F(rt.localPosition.x) + ", " + F(rt.localPosition.y) : "");
                foreach (Component c in go.GetComponents<Component>())
                {
                    switch (c)
                    {
                        case TMP_Text t: s.AppendLine("text " + path + ": " + t.text.Replace("\n", " | ") + scale); break;
                        case Image i when i.sprite != null || Tint(i.color) != "" || scale != "":
                            s.AppendLine("image " + path + ": " + (i.sprite != null ? i.sprite.name : "-") + Tint(i.color) + scale); break;
                        case Button b:
                            s.AppendLine("button " + path + (b.interactable ? "" : " (off)")
                                + (go.GetComponent<CanvasGroup>() is CanvasGroup g && g.alpha < 1 ? " alpha " + F(g.alpha) : "") + scale);
                            break;
                        case Slider sl: s.AppendLine("slider " + path + ": " + F(sl.value) + " / " + F(sl.maxValue)); break;
                        case Toggle tg: s.AppendLine("toggle " + path + ": " + tg.isOn); break;
                        case TMP_Dropdown d: s.AppendLine("dropdown " + path + ": " + d.value + (d.options.Count > d.value ? " " + d.options[d.value].text : "")); break;
                        case UnityEngine.Video.VideoPlayer v: s.AppendLine("video " + path + ": " + v.url + (v.isPlaying ? " playing" : " stopped")); break;
                        case SpriteRenderer r:
                            Vector3 p = go.transform.position;
                            s.AppendLine("sprite " + go.name + " (" + (r.sprite != null ? r.sprite.name : "-") + ") at " + F(p.x) + ", " + F(p.y) + Tint(r.color));
                            break;
                    }
                }
            }
            IEnumerable<string> music = active.SelectMany(g => g.GetComponents<AudioSource>())
                .Where(a => a.loop && a.isPlaying).Select(a => a.clip != null ? a.clip.name : a.name).Distinct();
            s.AppendLine("music: " + string.Join(", ", music));
            s.Append("sounds: " + string.Join(", ", EngineHost.SoundsPlayed.GroupBy(n => n).Select(g => g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key)));
            EngineHost.SoundsPlayed.Clear();
            return s.ToString();
        }

        static string F(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);

        static string Tint(Color c) =>
            c.r == 1 && c.g == 1 && c.b == 1 && c.a == 1 ? "" : " color " + F(c.r) + " " + F(c.g) + " " + F(c.b) + " " + F(c.a);
    }
}
