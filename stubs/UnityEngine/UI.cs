// Stand-in for the Unity engine: UI components and events (UnityEngine.UI, UnityEngine.Events).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : MonoBehaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;
        /// <summary>The Image beside the button.</summary>
        public Image image => GetComponent<Image>();

        public class ButtonClickedEvent : UnityEvent { }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>
    /// The scene's listeners (set in the editor's inspector) are kept apart from AddListener's:
    /// RemoveAllListeners clears only the latter, and Invoke calls the scene's first.
    /// </summary>
    public class UnityEvent
    {
        readonly List<UnityAction> persistent = new List<UnityAction>();
        readonly List<UnityAction> listeners = new List<UnityAction>();

        /// <summary>Host part: a listener the scene sets, as the editor would.</summary>
        public void AddPersistentListener(UnityAction call) => persistent.Add(call);
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            foreach (UnityAction call in persistent.ToArray()) call();
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}
