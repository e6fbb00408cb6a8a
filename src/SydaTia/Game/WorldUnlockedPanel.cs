/*
 * Shown when a new world unlocks. PlayWorldUnlockAnim maps a byte to one of its configured Spine
 * animations. On open, the panel reads the new world index from game data, plays the animation at
 * that index minus one, and picks the description text. Close hides the panel and re-sends the
 * unlock world button event. Unlock grants talent points, clears the world, announces the new
 * world index and closes the panel.
 */
using UnityEngine;
using Ixberex;
using UnityEngine.Events;
using UnityEngine.UI;
using Spine.Unity;

namespace SydaTia.Game
{
    public class PlayWorldUnlockAnim : PlaySkeletonAnimBase
    {
        [SpineAnimation]
        public string[] UnloakAnimcAnim;

        [SpineAnimation]
        public string AnimDefudfltName;

        public override void Awake()
        {
            base.Awake();
            // The array length must match the enum's count. A mismatch is only logged, not
            // corrected.
            if (UnloakAnimcAnim.Length != (int)UnloakAnim.UnlockMaxValue)
            {
                Log.e("UnloakAnimcAnim.Length  = " + UnloakAnimcAnim.Length +
                                                          "   (int)UnloakAnim.UnlockMaxValue= " + (int)UnloakAnim.UnlockMaxValue);

            }
        }

        public override void PlayAnimByByte(byte byteAnimType, bool isLoop)
        {
            // A byte is never negative, so only the upper bound can fail. Any out-of-range value
            // falls back to the UnloakAnimLong entry.
            if (byteAnimType >= 0 && byteAnimType < (int)UnloakAnim.UnlockMaxValue)
            {
                PlayAnimByName(UnloakAnimcAnim[byteAnimType], isLoop);
            }
            else
            {
                PlayAnimByName(UnloakAnimcAnim[(int)UnloakAnim.UnloakAnimLong], isLoop);
            }
        }

    }

    public class WorldUnlockedPanel : AbstractPanel
    {
        [SerializeField]
        private WorldUnlockPanelBody m_WorldUnlockPanelBody;

        [SerializeField]
        private Button m_BtnClose;

        [SerializeField]
        private Button m_BtnUnlock;

        [SerializeField]
        private Text m_TextDesc;

        private bool m_IsSelected;

        private int m_NewGameIndex;

        [SerializeField]
        private PlayWorldUnlockAnim m_PlayWorldUnlockAnim;

        protected override void OnUIInit()
        {
            base.OnUIInit();

            InitWidgets();

        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            m_NewGameIndex = GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex;
            // World index 1 plays entry 0. An index of 0 becomes -1, which casts to byte 255 and
            // so plays the fallback animation.
            m_PlayWorldUnlockAnim.PlayAnimByByte((byte)(m_NewGameIndex- 1),false);
            SetText();
        }

        private void InitWidgets()
        {
            m_BtnClose.onClick.AddListener(() =>
            {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK));
                TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.WorldUnlockPanel);
                TSingleton<EventSystem>.S.Send(EventID.OnUnlockWorldBtnPop, true);
            });
            m_BtnUnlock.onClick.AddListener(() =>
            {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK));
                int addTPCount = 100;
                float talentScale = GameDataMgr.S.GetTalentData().GetNewGameTPScale();
                // Points are 100 scaled up by the talent bonus. A scale of 0.5 gives (int)(100 *
                // 1.5) = 150, and fractions are truncated.
                addTPCount = (int)(addTPCount * (1f + talentScale));
                TSingleton<EventSystem>.S.Send(EventID.OnAddTPCount, addTPCount);

                WorldController.S.Clear();

                // The index is read again from game data here rather than from m_NewGameIndex.
                int worldIndex = GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex;

                TSingleton<EventSystem>.S.Send(EventID.OnNewWorldUnlocked, worldIndex);

                TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.WorldUnlockPanel);
            }
            );
        }

        private void SetText()
        {
            int worldIndex = m_NewGameIndex;
            // Index 1 gets the stone-to-bronze text; every other index gets the bronze-to-Viking
            // text.
            switch (worldIndex)
            {
                case 1:                
                    m_TextDesc.text = TDLanguageTable.Get("Evolve_StoneToBronze");
                    break;

                default:
                    m_TextDesc.text = TDLanguageTable.Get("Evolve_BronzeToViking");
                    break;
            }

        }


    }
}
