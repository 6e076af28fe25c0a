// Stand-in for the Unity engine: transforms, translation only (no rotation or scale is composed).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 eulerAngles;
        public Vector3 localScale = Vector3.one;

        public Transform parent => m_Parent;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.position + localPosition; }
            set { localPosition = m_Parent == null ? value : value - m_Parent.position; }
        }

        /// <summary>Moves this under the parent, keeping the world position.</summary>
        public void SetParent(Transform parent)
        {
            Vector3 world = position;
            m_Parent?.children.Remove(this);
            m_Parent = parent;
            parent?.children.Add(this);
            position = world;
            Engine.AwakeTree(gameObject);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition;
        /// <summary>Its size is set by the scene; there is no layout pass.</summary>
        public Rect rect = new Rect(0, 0, 100, 100);
    }
}
