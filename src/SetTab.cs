/*
 * Provides a settings tab whose music and sound toggles drive the shared AudioMgr flags and swap
 * their on and off images. It also shows an about text loaded once from the language table. Toggle
 * listeners are attached on every opening and removed on closing.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;
using SydaTia.Game;

    [System.Serializable]
    public class SetTab : TabBase
    {
		[SerializeField]
		private PlayerInfoPanel m_PlayerInfoPanel;    
        [SerializeField]
        private Toggle m_MusicToggle;
        [SerializeField]
        private Toggle m_SoundToggle;

		[SerializeField]
		private Image m_SoundOnImage;
		[SerializeField]
		private Image m_SoundOffImage;
		[SerializeField]
		private Image m_MusicOnImage;
		[SerializeField]
		private Image m_MusicOffImage;
		[SerializeField]
		private Text m_DescText;

		public override void Init()
		{
			base.Init();
			// The about text is fetched once at Init, not on each opening.
			m_DescText.text = TDLanguageTable.Get("AboutText");
		}

        public override void OnTabOpen()
        {
            base.OnTabOpen();

            // Each change plays the click sound, shows the matching on or off image and stores the
            // new flag in AudioMgr.
            m_MusicToggle.onValueChanged.AddListener(isOn =>
            {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK));
                m_MusicOffImage.enabled = !isOn;
                m_MusicOnImage.enabled = isOn;
                TMonoSingleton<AudioMgr>.S.isMusicEnable = isOn;
            });
            m_SoundToggle.onValueChanged.AddListener(isOn =>
            {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK));
                m_SoundOffImage.enabled = !isOn;
                m_SoundOnImage.enabled = isOn;
                TMonoSingleton<AudioMgr>.S.isSoundEnable = isOn;
            });

            // Title index 2 selects this tab's title in the shared panel.
            m_PlayerInfoPanel.ShowTitle(2);

            // This runs after the listeners are attached. A Unity Toggle raises onValueChanged
            // only when isOn really changes, so the images and click sound update only when the
            // toggle's previous state differs from the stored flag.
            m_MusicToggle.isOn = TMonoSingleton<AudioMgr>.S.isMusicEnable;
            m_SoundToggle.isOn = TMonoSingleton<AudioMgr>.S.isSoundEnable;
        }

        public override void OnTabClose()
        {
            base.OnTabClose();

            // OnTabOpen adds a new pair of listeners each time, so clearing them here stops them
            // from piling up.
            m_MusicToggle.onValueChanged.RemoveAllListeners();
            m_SoundToggle.onValueChanged.RemoveAllListeners();
        }

    }
