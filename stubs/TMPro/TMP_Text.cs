// Stand-in for TextMesh Pro (TMPro): TMP_Text and its UI and world-space texts, the input field and the sub-mesh.
// Texts are plain holders of state; the preferred size is worked out simply from the characters and lines.
// A plain stand-in written from the game's calls, not the package's source.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : Graphic
    {
        [SerializeField] string m_text = string.Empty;
        public float fontSize = 36f;
        public Vector4 margin;

        public virtual string text { get { return m_text; } set { m_text = value ?? string.Empty; } }

        /// <summary>Width of the longest line: half a font size per character, plus the side margins.</summary>
        public float preferredWidth
        {
            get
            {
                int longest = 0;
                foreach (string line in m_text.Split('\n'))
                {
                    longest = Math.Max(longest, line.Length);
                }
                return longest * fontSize * 0.5f + margin.x + margin.z;
            }
        }

        /// <summary>Lines times 1.2 font sizes, the lines wrapped at the width of the RectTransform when it has one.</summary>
        public float preferredHeight
        {
            get
            {
                RectTransform rt = transform as RectTransform;
                float width = rt == null ? 0f : rt.rect.width - margin.x - margin.z;
                int lines = 0;
                foreach (string line in m_text.Split('\n'))
                {
                    float w = line.Length * fontSize * 0.5f;
                    lines += width > 0f ? Math.Max(1, (int)Math.Ceiling(w / width)) : 1;
                }
                return lines * fontSize * 1.2f + margin.y + margin.w;
            }
        }
    }

    public class TextMeshProUGUI : TMP_Text { }

    /// <summary>World-space text; its sorting is kept on the renderer of its object when there is one.</summary>
    public class TextMeshPro : TMP_Text
    {
        [SerializeField] int m_sortingOrder;
        [SerializeField] int m_sortingLayerID;

        public int sortingOrder
        {
            get { Renderer r = GetComponent<Renderer>(); return r != null ? r.sortingOrder : m_sortingOrder; }
            set { Renderer r = GetComponent<Renderer>(); if (r != null) r.sortingOrder = value; else m_sortingOrder = value; }
        }
        public int sortingLayerID
        {
            get { Renderer r = GetComponent<Renderer>(); return r != null ? r.sortingLayerID : m_sortingLayerID; }
            set { Renderer r = GetComponent<Renderer>(); if (r != null) r.sortingLayerID = value; else m_sortingLayerID = value; }
        }
    }

    public class TMP_SubMesh : MonoBehaviour
    {
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
    }

    public class TMP_InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] string m_Text = string.Empty;
        public OnChangeEvent onValueChanged = new OnChangeEvent();

        /// <summary>Setting a different text raises onValueChanged, as typing does.</summary>
        public string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? string.Empty;
                if (value == m_Text)
                {
                    return;
                }
                m_Text = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
