// Stand-in for the Unity player's scene data: helpers that lay out objects as the Unity editor would
// have saved them (components, inspector fields, button wiring), with blank placeholder art.
using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Player
{
    public static class Build
    {
        // A GameObject, under a parent, with components.
        public static GameObject Obj(string name, Transform parent = null, params Type[] components)
        {
            GameObject go = new GameObject(name, components);
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        // A UI object: it carries a RectTransform.
        public static GameObject Ui(string name, Transform parent, params Type[] components)
        {
            Type[] all = new Type[components.Length + 1];
            all[0] = typeof(RectTransform);
            components.CopyTo(all, 1);
            return Obj(name, parent, all);
        }

        public static GameObject Panel(string name, Transform parent, bool active = true)
        {
            GameObject go = Ui(name, parent, typeof(Image));
            go.SetActive(active);
            return go;
        }

        public static GameObject Prefab(string name, params Type[] components) => EngineHost.MarkPrefab(Obj(name, null, components));

        public static Sprite Art(string name) => new Sprite { name = name };

        public static AudioClip Clip(string name) => new AudioClip { name = name };

        public static TMP_Text Text(string name, Transform parent, string text = "")
        {
            TMP_Text t = Ui(name, parent, typeof(TextMeshProUGUI)).GetComponent<TMP_Text>();
            t.text = text;
            return t;
        }

        public static Image Image(string name, Transform parent, Sprite sprite = null)
        {
            Image i = Ui(name, parent, typeof(Image)).GetComponent<Image>();
            i.sprite = sprite;
            return i;
        }

        // A button named after the method its click calls, wired as the editor wires it.
        public static Button Button(Transform parent, Object target, string method, params object[] arguments) =>
            Button(method, parent, target, method, arguments);

        public static Button Button(string name, Transform parent, Object target, string method, params object[] arguments)
        {
            Button b = Ui(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
            if (target != null) b.onClick.AddPersistentListener(target, method, arguments);
            return b;
        }

        // A button with a CanvasGroup, the shop's and the selections' kind.
        public static Button GroupButton(string name, Transform parent, Object target, string method)
        {
            Button b = Button(name, parent, target, method);
            b.gameObject.AddComponent<CanvasGroup>();
            return b;
        }

        // Sets an inspector field (public or [SerializeField]) by name.
        public static T Set<T>(this T target, string field, object value) where T : Object
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f == null) continue;
                f.SetValue(target, value);
                return target;
            }
            throw new ArgumentException(target.GetType().Name + " has no field " + field);
        }

        public static T Add<T>(this GameObject go) where T : Component => go.AddComponent<T>();
    }
}
