// Engine stand-in (Unity UI): rect transforms and the UI components' state; nothing is drawn.
using System;

namespace UnityEngine {
    public class RectTransform : Transform {
        public enum Axis { Horizontal = 0, Vertical = 1 }

        [SerializeField] private Vector2 m_AnchoredPosition;
        [SerializeField] private Vector2 m_SizeDelta = new Vector2(100, 100);

        public Vector2 anchoredPosition { get => m_AnchoredPosition; set => m_AnchoredPosition = value; }
        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
        /// <summary>
        /// Here the rect is always centred and sized by sizeDelta alone; Unity also takes the pivot
        /// and anchors into account.
        /// </summary>
        public Rect rect => new Rect(-m_SizeDelta.x / 2, -m_SizeDelta.y / 2, m_SizeDelta.x, m_SizeDelta.y);

        public void SetSizeWithCurrentAnchors(Axis axis, float size) {
            m_SizeDelta = axis == Axis.Horizontal ? new Vector2(size, m_SizeDelta.y) : new Vector2(m_SizeDelta.x, size);
        }
    }
}

namespace UnityEngine.UI {
    public class Graphic : Behaviour { }

    public class Image : Graphic {
        [SerializeField] private Sprite m_Sprite;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    }

    public class Text : Graphic {
        [SerializeField] private string m_Text = string.Empty;

        public string text { get => m_Text; set => m_Text = value ?? string.Empty; }
    }

    public class ScrollRect : Behaviour {
        [SerializeField] private RectTransform m_Content;

        public RectTransform content { get => m_Content; set => m_Content = value; }
    }
}
