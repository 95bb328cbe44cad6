/*
 * Popup that shows a title and body text. PopupBase.ShowPopup opens it, and the caller then passes
 * both strings to Init.
 */
using Core.Localisation;
using Core.Utils;

using UI.Popups;
using UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Popups
{
    public class GodMessagePopup : PopupBase
    {
        public const string PREFAB_NAME = "Prefabs/Popups/GodMessagePopup";

        [SerializeField]
        private Text m_title = null;
        [SerializeField]
        private Text m_body = null;

        public void Init(string title, string body)
        {
            m_title.text = title;
            m_body.text = body;
        }
    }
}
