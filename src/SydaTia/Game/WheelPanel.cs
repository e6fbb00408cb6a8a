/*
 * Hosts the lucky wheel. On UI init it hands itself to the wheel body, sets the title translation
 * key and wires the close button. It forwards destroy and close to the body so the body can
 * unregister its events and save its countdown state.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace SydaTia.Game
{
    public class WheelPanel : AbstractPanel
    {
        [SerializeField]
        private Button m_CloseButton;
        [SerializeField]
        private WheelBody m_WheelBody;
        [SerializeField]
        private Text m_TitleText;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_WheelBody.Init(this);
            m_TitleText.GetComponent<AutoTranslation>().SetKey("LuckyWheel_Title");
            m_CloseButton.onClick.AddListener(OnClickClose);
        }

        protected override void OnOpen()
        {
            base.OnOpen();

        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
        }

        protected override void BeforDestroy()
        {
            base.BeforDestroy();
            // Base cleanup runs first, then the body removes its purchase listener.
            m_WheelBody.BeforeDestroy();
        }


        private void OnClickClose()
        {
            AudioMgr.S.PlaySound(SoundButton.defaultClickSound);
            CloseSelfPanel();
        }

        protected override void OnClose()
        {
            base.OnClose();
            // The body finishes any running spin, stamps the time, cancels its timer and applies
            // won boosts.
            m_WheelBody.OnClose();
        }
    }
}
