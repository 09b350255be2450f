// Stand-in for the Unity engine: only what src/ and the example call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    public enum KeyCode { Return, KeypadEnter, Y }

    public static class Input
    {
        // Set by the host for one frame.
        public static KeyCode? Pressed;
        public static bool GetKeyDown(KeyCode key) => Pressed == key;
    }

    public class GameObject
    {
        internal List<Component> Components = new();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && transform.parent?.gameObject.activeInHierarchy != false;

        public GameObject() => transform = AddComponent<Transform>();
        /// <summary>
        /// Only the flag changes here, while Unity's SetActive also runs OnEnable or OnDisable on
        /// the components.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            Components.Add(component);
            return component;
        }
        /// <summary>
        /// Inactive children are included here, while Unity's GetComponentsInChildren&lt;T&gt;()
        /// skips inactive objects unless includeInactive is true.
        /// </summary>
        public T[] GetComponentsInChildren<T>() =>
            Components.OfType<T>().Concat(transform.Children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

        /// <summary>
        /// A component without the method is skipped silently, while Unity by default logs an error
        /// when nothing receives the message.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (var component in Components)
                component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.Components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => gameObject.GetComponentsInChildren<T>().FirstOrDefault();

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copy = new GameObject();
            foreach (var component in original.Components.Where(c => c is not Transform))
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.Components.Add(clone);
            }
            foreach (var child in original.transform.Children)
                Instantiate(child.gameObject, copy.transform);
            copy.transform.SetParent(parent);
            return copy;
        }
    }

    public class Transform : Component
    {
        internal List<Transform> Children = new();
        public Transform parent { get; private set; }
        public Transform GetChild(int index) => Children[index];

        public void SetParent(Transform newParent)
        {
            parent?.Children.Remove(this);
            parent = newParent;
            parent?.Children.Add(this);
        }
    }

    public class Behaviour : Component { public bool enabled = true; }

    public class MonoBehaviour : Behaviour
    {
        // Nothing is drawn to wait for: a routine runs at once.
        public void StartCoroutine(IEnumerator routine)
        {
            // Yielded waits are dropped here, while Unity resumes the routine only after each one.
            while (routine.MoveNext()) { }
        }
    }

    public class WaitForEndOfFrame { }
    public class WaitForSeconds { public WaitForSeconds(float seconds) { } }
    public static class Canvas { public static void ForceUpdateCanvases() { } }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour { }
    public class Text : Behaviour { public string text; }
    public class InputField : Behaviour { public string text = ""; }
    public class VerticalLayoutGroup : Behaviour { }
    public class ScrollRect : Behaviour { public float verticalNormalizedPosition = 1; }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current;
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}
