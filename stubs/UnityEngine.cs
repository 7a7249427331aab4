// A plain stand-in for the parts of the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.Events,
// TMPro) that the scripts in src/ call. It is not Unity: only those members, written from the scripts'
// calls, plus the few that the host in example/ needs to drive a scene (AddComponent, SendMessage,
// Input.keys and the two paths). JSON is handed on to System.Text.Json.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        internal Object Clone() => (Object)MemberwiseClone();

        // A fresh copy of the prefab: its components and children, with the prefab's own
        // references pointing at the copy's parts.
        public static GameObject Instantiate(GameObject original, Vector2 position, Quaternion rotation)
        {
            var copies = new Dictionary<object, object>();
            GameObject copy = original.Copy(copies);
            foreach (Component component in copies.Values.OfType<MonoBehaviour>())
                for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(component);
                        if (value is UnityEvent unityEvent)
                            field.SetValue(component, unityEvent.Copy(copies));
                        else if (value != null && copies.TryGetValue(value, out object valueCopy))
                            field.SetValue(component, valueCopy);
                    }
            return copy;
        }

        // A component leaves its GameObject; a GameObject leaves the scene.
        public static void Destroy(Object obj)
        {
            if (obj is Component component)
                component.gameObject.components.Remove(component);
            else
                ((GameObject)obj).transform.SetParent(null);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();
        public readonly Transform transform;
        public bool activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() where T : class =>
            GetComponent<T>() ?? transform.children.Select(child => child.gameObject.GetComponentInChildren<T>()).FirstOrDefault(found => found != null);

        public void SetActive(bool value) => activeSelf = value;

        // Calls the message (Awake, Start, LateUpdate), private or public, on each component.
        public void SendMessage(string methodName)
        {
            foreach (Component component in components.ToArray())
                component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
        }

        internal GameObject Copy(Dictionary<object, object> copies)
        {
            var copy = new GameObject(name) { activeSelf = activeSelf };
            copies[this] = copy;
            copies[transform] = copy.transform;
            foreach (Component component in components.Where(c => c is not Transform))
            {
                var componentCopy = (Component)component.Clone();
                componentCopy.gameObject = copy;
                copy.components.Add(componentCopy);
                copies[component] = componentCopy;
            }
            foreach (Transform child in transform.children)
                child.gameObject.Copy(copies).transform.SetParent(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new();
        private Transform parent;

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
        }
    }

    public class ScriptableObject : Object { }

    public struct Vector2 { public static readonly Vector2 zero; }

    public struct Quaternion { public static readonly Quaternion identity; }

    public enum KeyCode { LeftControl, S, N, Delete }

    public static class Input
    {
        // The keys of this frame, set by the host: each counts as held and as pressed down.
        public static readonly HashSet<KeyCode> keys = new();
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
    }

    public static class Application
    {
        public static string dataPath, persistentDataPath;
    }

    // Unity's player log: the standard error stream.
    public static class Debug
    {
        public static void Log(object message) => System.Console.Error.WriteLine(message);
        public static void LogError(object message) => System.Console.Error.WriteLine("Error: " + message);
    }

    // Public fields, as Unity's serializer takes them.
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions plain = new() { IncludeFields = true }, pretty = new() { IncludeFields = true, WriteIndented = true };
        public static string ToJson(object obj, bool prettyPrint) => JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : plain);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, plain);
    }

    public class HeaderAttribute : System.Attribute { public HeaderAttribute(string header) { } }

    public class TextAreaAttribute : System.Attribute { public TextAreaAttribute(int minLines, int maxLines) { } }

    public class CreateAssetMenuAttribute : System.Attribute { public string fileName, menuName; }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction calls;

        public void AddListener(UnityAction call) => calls += call;

        public void Invoke() => calls?.Invoke();

        // The listeners of a prefab's copy call the copy's components.
        internal UnityEvent Copy(Dictionary<object, object> copies)
        {
            var copy = new UnityEvent();
            foreach (UnityAction call in calls?.GetInvocationList() ?? [])
                copy.calls += call.Target != null && copies.TryGetValue(call.Target, out object target) ? call.Method.CreateDelegate<UnityAction>(target) : call;
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new();
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text = "";
        public bool richText = true;
        public void SetText(string sourceText) => text = sourceText;
    }

    public class TMP_InputField : UnityEngine.MonoBehaviour
    {
        public string text = "";
        public bool isFocused; // set by the host while the user types in the field
    }
}
