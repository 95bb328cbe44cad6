/*
 * Consent popup built from GDPRData, with a title, rows of body and link text, a tick that enables
 * the OK button, and agree and decline buttons. Configure must run before any button handler,
 * since the handlers read the stored data. Agreeing or declining stores the choice and a timestamp
 * under the data's version, saves, and sends the choice to the server. Agreeing switches the popup
 * to a revoke-consent view, and declining closes it. The system back button is ignored.
 */
using Core.Localisation;
using Core.Utils;

using System.Collections.Generic;
using UI.Popups;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Evrario;
using EvrarioObjects;
using EvrarioServer;
using Core.GDPR;
using Core.Analytics;
using Core.Audio;

namespace UI.Popups
{
    public class PopUpGDPR : PopupBase
    {
        public const string PREFAB_NAME = "Prefabs/Popups/PopUpGDPR";

        [SerializeField]
        private Text m_title;
        [SerializeField]
        private Text m_body;
        [SerializeField]
        private Text m_link;
        [SerializeField]
        private Text m_footer;
        [SerializeField]
        private RectTransform m_textGroup;

        [SerializeField]
        private GameObject m_tick;
        [SerializeField]
        private Button m_ok;
        [SerializeField]
        private Text m_textOk;

        [SerializeField]
        private GameObject m_acceptGroup;
        [SerializeField]
        private GameObject m_revokeGroup;
        [SerializeField]
        private GameObject m_noThanks;

        private GDPRData m_data;
        /// <summary>
        /// Texts added by Configure: every body clone and every link text, including the first
        /// link. m_body is left out so it can carry the revoke text after agreeing.
        /// </summary>
        private List<Text> m_text = new List<Text>();

        private GDPRServer m_server;

        /// <summary>
        /// Colour of the OK label as set in the prefab. It is restored when the tick is cleared.
        /// </summary>
        private Color m_textOkStartColor;

        protected override void Awake()
        {
            base.Awake();
            m_server = new GDPRServer (this);
            m_textOkStartColor = m_textOk.color;
        }

        public void Configure(GDPRData data)
        {
            m_data = data;

            m_title.text = TextManager.Get(data.titleKey);

            for(int i = 0; i < data.bodyLinks.Length; i++)
            {
                if(!string.IsNullOrEmpty(data.bodyLinks[i].bodyKey))
                {
                    // Row 0 fills the prefab's own body and link texts, and later rows clone them
                    // into the text group. A row with an empty key gets no text of that kind.
                    Text body = i == 0 ? m_body : Instantiate(m_body, m_textGroup, false);
                    body.text = TextManager.Get(data.bodyLinks[i].bodyKey);

                    if(i != 0)
                    {
                        m_text.Add(body);
                    }
                }

                if(!string.IsNullOrEmpty(data.bodyLinks[i].linkKey))
                {
                    Text linkText = i == 0 ? m_link : Instantiate(m_link, m_textGroup, false);
                    linkText.text = TextManager.Get(data.bodyLinks[i].linkKey);

                    Button button = linkText.GetComponent<Button>();
                    // A per-iteration copy is needed because the for-loop variable is shared by
                    // all iterations. Capturing i directly would make every listener read the
                    // index left after the loop ends.
                    int linkIndex = i;
                    button.onClick.AddListener(delegate { OnLinkPressed(data.bodyLinks[linkIndex].link); });

                    m_text.Add(linkText);
                }
            }

            GameSettings gameSettings = MonoSingleton<GameSettingsManager>.Instance.GetGameSettings();
            // The decline button and the footer appear only when settings allow refusing consent.
            m_noThanks.SetActive(gameSettings.gdpr.allowNoConsent);
            m_footer.gameObject.SetActive(gameSettings.gdpr.allowNoConsent);

            Dispatcher.SendEvent("gdpr_popup_shown", "no_consent_allowed", gameSettings.gdpr.allowNoConsent);
            UIEvents.SendGDPRPopupDisplayed();
        }

        public void OnLinkPressed(string link)
        {
            GameSettings gameSettings = MonoSingleton<GameSettingsManager>.Instance.GetGameSettings();

            List<Dispatcher.Param> param = new List<Dispatcher.Param>();
            param.Add(new Dispatcher.Param("version", m_data.version));
            param.Add(new Dispatcher.Param("no_consent_allowed", gameSettings.gdpr.allowNoConsent));
            Dispatcher.SendEvent("gdpr_link_pressed", param.ToArray());

            Application.OpenURL(link);
        }

        public void OnTickPressed()
        {
            // The tick state is read after toggling. OK is usable and its label white only while
            // the tick shows; otherwise the label returns to its prefab colour.
            m_tick.SetActive(!m_tick.activeInHierarchy);
            m_ok.interactable = m_tick.activeInHierarchy;

            m_textOk.color = m_ok.interactable ? Color.white : m_textOkStartColor;
        }

        public void OnAgreePressed(bool agreed)
        {
            long timestamp = Date.GetEpochTimeMills();

            // The same timestamp goes to local save data and to the server, both keyed by the
            // consent version.
            SaveDataManager.SetBool("agreed_", m_data.version, agreed);
            SaveDataManager.SetLong("time_agreed_", m_data.version, timestamp);
            MonoSingleton<SaveDataManager>.Instance.Save(false);

            m_server.UpdateGDPRAgreed(m_data.version, agreed, timestamp);

            if (agreed)
            {
                // Removing the extra texts leaves only m_body. It now shows the revoke
                // instructions for iOS, or for Android on any other platform.
                for(int i = 0; i < m_text.Count; i++)
                {
                    Destroy(m_text[i].gameObject);
                }

                if(Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    m_body.text = TextManager.Get(m_data.revokeConsentIosKey);
                }
                else
                {
                    m_body.text = TextManager.Get(m_data.revokeConsentAndroidKey);
                }

                m_footer.gameObject.SetActive(false);

                m_acceptGroup.SetActive(false);
                m_revokeGroup.SetActive(true);

                m_noThanks.SetActive(false);

                GameSettings gameSettings = MonoSingleton<GameSettingsManager>.Instance.GetGameSettings();
                Dispatcher.SendEvent("gdpr_I_agree_ok_pressed", "no_consent_allowed", gameSettings.gdpr.allowNoConsent);
            }
            else
            {
                Dispatcher.SendEvent("gdpr_no_thanks_pressed");

                UIEvents.SendGDPRPopupClosed();

                // Declining closes the popup without calling the callback. Only ClosePopup passes
                // 0 to it.
                Close();
            }
        }

        public void ClosePopup()
        {
            UIEvents.SendGDPRPopupClosed();
            if (null != m_callback)
            {
                m_callback(0);
            }
            Close();
        }

        /// <summary>
        /// Left empty so the back button never closes this popup. PopupBase's version closes a
        /// popup when it is the only one open.
        /// </summary>
        protected override void OnBackPressed()
        {
        }
    }
}
