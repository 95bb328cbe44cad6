// Stand-in for Unity's UI: texts and buttons hold their state; nothing is drawn.
using System;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        /// <summary>
        /// Empty here, unlike Unity, where these mark the graphic to be rebuilt on the next canvas
        /// update.
        /// </summary>
        public virtual void SetMaterialDirty() { }
        public virtual void SetVerticesDirty() { }
        protected virtual void OnPopulateMesh(VertexHelper vh) { }
    }

    public class VertexHelper
    {
        public void Clear() { }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        // The click set in the prefab: a method, with at most one argument, of the target's scripts.
        [SerializeField]
        private GameObject m_target;
        [SerializeField]
        private string m_method;
        [SerializeField]
        private string m_argument;
        private ButtonClickedEvent m_onClick;

        public ButtonClickedEvent onClick
        {
            get
            {
                if (null == m_onClick)
                {
                    m_onClick = new ButtonClickedEvent();
                    if (null != m_target)
                    {
                        m_onClick.AddListener(() => m_target.SendMessage(m_method, m_argument));
                    }
                }
                return m_onClick;
            }
        }

        public class ButtonClickedEvent
        {
            private Action m_calls;

            public void AddListener(Action call) { m_calls += call; }
            public void Invoke() { m_calls?.Invoke(); }
        }
    }
}
