/*
 * Runs one sea monster from when it appears until it exits. Show starts a stay timer that makes
 * the monster leave if nobody engages it. A tap, or an OnStartAtkMonster event, focuses the
 * monster, and later taps deal damage through Attacked. Focusing zooms the camera, locks drag,
 * opens the fight panel and starts an attack timer; when that timer ends, either OctopusPanel
 * opens with attacks blocked or the monster flees, and AddAtkTime can re-enable attacks with a
 * further timer. Every exit goes through OnDead or Leave, which stop every coroutine, restore drag
 * and destroy the object, while Reset restores the per-fight flags when the object is reused from
 * a pool.
 */
using System.Collections;
using Ixberex;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

namespace SydaTia.Game
{
    public class MonsterController : EntityController, SydaTia.Game.IInputObserver
    {
        /// <summary>
        /// m_MonsterType is cast to int and sent with OnMonsterKilled, so these numbers travel with
        /// that event; Hydra also scales HP and diamond rewards by 1.5 in MonsterData.
        /// </summary>
        public enum MonsterType
        {
            Octopus = 1001,
            Hydra = 1002,
        }

        private MonsterData m_MonsterData;
        private MonsterView m_MonsterView;
        private Camera m_MainCamera;
        private MonsterHPBar m_MonsterHPBar;
        /// <summary>
        /// Set by FocusMonster; until it is true, a tap on the monster focuses it instead of
        /// dealing damage.
        /// </summary>
        private bool m_IsFocusingMonster;
        /// <summary>
        /// Found lazily with FindObjectOfType and set back to null once the panel is closed, so
        /// each user checks for null and looks it up again.
        /// </summary>
        private FightSeaMonsterPanel m_FightSeaMonsterPanel;
        /// <summary>
        /// Hits since the last hurt sound, compared with m_PlaySoundInterval in PlayAttackedSound.
        /// </summary>
        private int m_AttackedCount;

        public MonsterType m_MonsterType = MonsterType.Octopus;

        public bool CanMonsterBeAttacked
        {
            get
            {
                return m_CanMonsterBeAttacked;
            }

            set
            {
                m_CanMonsterBeAttacked = value;
            }
        }
        /// <summary>
        /// Gates Attacked; cleared when the attack timer opens OctopusPanel, and set again by
        /// AddAtkTime and Reset.
        /// </summary>
        private bool m_CanMonsterBeAttacked = true;
        /// <summary>
        /// Lets the OctopusPanel offer appear at most once per fight; only Reset sets it back to
        /// true.
        /// </summary>
        private bool m_CanShowADUI = true;
        /// <summary>
        /// Gap before the first repeat of the hurt sound; re-rolled after each hurt sound.
        /// </summary>
        private int m_PlaySoundInterval = 12;
        private bool m_IsFirstTimeAttack = true;

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void Init()
        {
            // InitData reads m_MonsterType for the Hydra multiplier, so the type must already be
            // set when Init runs.
            m_MonsterData = new MonsterData(this);
            m_MonsterData.InitData();

            m_MonsterView = GetComponent<MonsterView>();
            m_MonsterView.Init();

            m_MonsterHPBar = GetComponentInChildren<MonsterHPBar>();
            // Hits update the fight panel's HP bar, not this one, which stays hidden here.
            m_MonsterHPBar.gameObject.SetActive(false);

            SetMainCamera();
            // Registers for touch callbacks; OnDestroy undoes this.
            TMonoSingleton<InputMgr>.S.AddTouchObserver(this);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // During application quit the InputMgr singleton is not touched.
            if (!MonoSingleton.isApplicationQuit)
            {
                TMonoSingleton<InputMgr>.S.RemoveTouchObserver(this);
            }
        }

        public void Show()
        {
            // Started by name so that FocusMonster and Attacked can stop it with
            // StopCoroutine(string). Unity only stops coroutines by name if they were started by
            // name.
            StartCoroutine("StartCountDownStayTime");
        }

        public int GetStayTime()
        {
            return m_MonsterData.StayTime;
        }

        private IEnumerator StartCountDownStayTime()
        {
            Log.i("Monster StartCountDownStayTime");
            yield return new WaitForSeconds(m_MonsterData.StayTime);
            // If the monster is focused or hit first, this countdown is cancelled, so the monster
            // does not leave mid-fight.
            if (m_MonsterData.CurHP > 0)
            {
                Leave();
            }
        }

        /// <summary>
        /// Prepares a pooled monster for reuse (MonsterPoolComponent.OnReset2Cache calls it): fight
        /// flags are restored, InitData gives fresh HP and timers, and the HP bar is refilled.
        /// </summary>
        public void Reset()
        {
            m_CanMonsterBeAttacked = true;
            m_CanShowADUI = true;
            m_IsFocusingMonster = false;
            m_IsFirstTimeAttack = true;
            m_FightSeaMonsterPanel = null;
            ResetData();
            ResetHPBar();
        }

        /// <summary>
        /// Extends the fight by deltaTime seconds: attacks are allowed again, the panel countdown
        /// restarts, MonstersMgr resumes tracking, and a new timer makes the monster flee if HP
        /// remains. That timer is started by method, not by name, so only StopAllCoroutines in
        /// Leave or OnDead cancels it.
        /// </summary>
        public void AddAtkTime(int deltaTime)
        {
            m_CanMonsterBeAttacked = true;
            if (m_FightSeaMonsterPanel == null)
            {
                FindFightSeaMonsterPanel();
            }
            m_FightSeaMonsterPanel.ResetCountDown(deltaTime);
            StartCoroutine(StartCountDownAddAtkTime(deltaTime));
            TSingleton<MonstersMgr>.S.StartCalculateAtkTime();
        }

        private void ResetData()
        {
            if (m_MonsterData != null)
            {
                m_MonsterData.InitData();
            }
        }

        private void ResetHPBar()
        {
            // Fetched here when missing, so Reset works even if Init has not set the field.
            if (m_MonsterHPBar == null)
            {
                m_MonsterHPBar = GetComponentInChildren<MonsterHPBar>();
            }

            
            // 1 is full width.
            m_MonsterHPBar.SetHpBar(1);
        }

        private void SetMainCamera()
        {
            m_MainCamera = FindObjectOfType<MainCamera>().GetComponent<Camera>();
        }

        protected override void SetInterestEvent()
        {
            
            // OnStartAtkMonster carries no damage. HandleEvent passes generateDamage false, which
            // still cancels the stay countdown and focuses the monster.
            m_InteresetEvents = new int[] { (int) EventID.OnStartAtkMonster };
        }

        public override void HandleEvent(int eventId, params object[] param)
        {
            base.HandleEvent(eventId, param);
            if (eventId == (int)EventID.OnStartAtkMonster)
            {
                Attacked(transform.position,false);
                // Only the first event focuses, so repeated events do not reopen the panel or
                // restart the attack timer.
                if (!m_IsFocusingMonster)
                {
                    FocusMonster();
                }
            }
        }

        /// <summary>
        /// Returns the starting HP, not the current HP.
        /// </summary>
        public int GetHP()
        {
            return m_MonsterData.InitHP;
        }

        #region InputHandler

        public void On_TouchStart(HedgehogTeam.EasyTouch.Gesture gesture)
        {
            // Taps over UI elements are ignored, so panel buttons do not also hit the monster.
            if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject()) return;
            Ray ray = m_MainCamera.ScreenPointToRay(gesture.position);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                // Raycast reports only the nearest collider, so the monster must be the first
                // thing hit.
                if (hit.transform == transform)
                {
                    // The first tap on the monster only focuses it and deals no damage.
                    if (!m_IsFocusingMonster)
                    {
                        FocusMonster();
                    }
                    else
                    {
                        Attacked(hit.point);
                    }
                }
                
            }
        }

        public void On_TouchDown(HedgehogTeam.EasyTouch.Gesture gesture)
        {

        }

        public void On_TouchUp(HedgehogTeam.EasyTouch.Gesture gesture)
        {
            
        }

        public void On_Drag(HedgehogTeam.EasyTouch.Gesture gesture, bool isTouchStartFromUI)
        {
            
        }

        public void On_LongTap(HedgehogTeam.EasyTouch.Gesture gesture)
        {

        }

        #endregion

        /// <summary>
        /// Non-kill exit, reached from the stay timer and after the flee animation.
        /// StopAllCoroutines runs before the object is destroyed, so no pending countdown fires
        /// afterwards; camera zoom, drag and background music return to normal play.
        /// </summary>
        public void Leave()
        {
            Log.i("Monster leave");
            SendEvent((int)EventID.OnMonsterLeave);
            TSingleton<MonstersMgr>.S.SetAttackingMonster(false);
            TSingleton<MonstersMgr>.S.StopCalculateAtkTime();
            TSingleton<MonstersMgr>.S.MonsterGone();
            StopAllCoroutines();
            TMonoSingleton<InputMgr>.S.IsDragEnabled = true;
            HideMonsterVSPanel();
            TMonoSingleton<MainCamera>.S.ZoomOut();
            TMonoSingleton<AudioMgr>.S.Stop(AudioUnitID.MUSIC_MONSTERBATTLE);
            TSingleton<MusicMgr>.S.PlayBgMusic();

            DestroySelf();
        }

        private void DestroySelf()
        {
            Destroy(gameObject);
        }

        public long GetKilledGoldReward()
        {
            return m_MonsterData.GetKilledGoldReward();
        }

        public int GetKiledDiamondReward()
        {
            return m_MonsterData.GetKilledDiamondReward();
        }

        #region Private Methods

        private void FocusMonster()
        {
            m_IsFocusingMonster = true;
            StopCoroutine("StartCountDownStayTime");
            TMonoSingleton<MainCamera>.S.IsForceZoomIn = true;
            TMonoSingleton<MainCamera>.S.ZoomIn();
            SendEvent((int)EventID.OnRotateToTargetPos, transform.position);
            TMonoSingleton<InputMgr>.S.IsDragEnabled = false;

            var gameIndex = GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex;
            // false picks the attack variant, e.g. gameIndex 1 gives value 4.
            var animType = GetAtkAnimByteValue(gameIndex, false);
            TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.PlaySeaMonsterPanel, null, (byte)animType, true, m_MonsterData.AtkTime);
            TSingleton<Ixberex.EventSystem>.S.Send<EventID>(EventID.OnOpenAtkSeaMonsterPanel);
            TSingleton<MusicMgr>.S.StopBgMusic();
            // The returned handle is stored in the shared AudioUnitID field, which Leave later
            // uses to stop this music.
            AudioUnitID.MUSIC_MONSTERBATTLE = TMonoSingleton<AudioMgr>.S.PlayBg(TDConstTable.QueryString<ConstType>(ConstType.MUSIC_MONSTERBATTLE), true);
            TSingleton<MonstersMgr>.S.StartCalculateAtkTime();
            // Started by name, with AtkTime passed as its time argument.
            StartCoroutine("StartCountDownAtkTime", m_MonsterData.AtkTime);
            SaveMonsterGuide();
        }

        private IEnumerator StartCountDownAtkTime(int time)
        {
            Log.i("Monster StartCountDownAtkTime");
            yield return new WaitForSeconds(time);

            // When the attack time ends, MonstersMgr tracking stops before the outcome is chosen.
            TSingleton<MonstersMgr>.S.StopCalculateAtkTime();

            var canshowUI = CanShowADUI();
            if (canshowUI)
            {

                // Both flags are cleared: the offer cannot repeat in this fight, and taps do
                // nothing while the panel is open until AddAtkTime runs.
                m_CanShowADUI = false;
                m_CanMonsterBeAttacked = false;

                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.OctopusPanel, null, true, this);
            }
            else
            {
                // Without the offer, the monster flees even if it still has HP.
                PlayerMonsterFlee();
            }
        }

        IEnumerator StartCountDownAddAtkTime(int time)
        {
            Log.i("StartCountDownAddAtkTime : " + time);
            yield return new WaitForSeconds(time);
            // After a kill, CurHP is 0, so no flee follows.
            if (m_MonsterData.CurHP > 0)
            {
                PlayerMonsterFlee();
            }
        }


        /// <summary>
        /// Deals one hit. Damage is ship damage scaled by the talent factor and truncated: ship
        /// damage 10 with scale 0.25 gives (int)12.5 = 12. With generateDamage false the damage is
        /// 0, so only the stay timer is cancelled and the attacking flag is set. Any exception is
        /// logged and swallowed, so the touch callback does not throw.
        /// </summary>
        private void Attacked(Vector3 hitPos,bool generateDamage = true)
        {
            try
            {
                if (!m_CanMonsterBeAttacked)
                {
                    return;
                }
                StopCoroutine("StartCountDownStayTime");
                TSingleton<MonstersMgr>.S.SetAttackingMonster(true);
                Log.i("Monster attacked");
                // Jump damage digits
                int damage = 1;
                int damageResult = damage * TMonoSingleton<ShipsMgr>.S.GetShipDamage();
                float scale = GameDataMgr.S.GetTalentData().GetMonsterDmgScale();
                damageResult = (int)(damageResult * (1 + scale));
                if (!generateDamage)
                {
                    damageResult = 0;
                }
                
                if (damageResult > 0)
                {
                    TSingleton<DigitJumpMgr>.S.ShowJumpDigit(transform.position, damageResult);

                    int initHp = m_MonsterData.CurHP;

                    // A hit that reaches or passes zero kills without lowering CurHP here, e.g. 5
                    // HP left and 12 damage; OnDead sets it to 0.
                    if (initHp - damageResult <= 0)
                    {
                        // Floating damage digits are cleared before the monster object is
                        // destroyed.
                        TSingleton<DigitJumpMgr>.S.RecycleAllObj();
                        OnDead();
                    }
                    else
                    {
                        m_MonsterData.CurHP -= damageResult;
                        float percent = m_MonsterData.GetHPPercent();
                        if (m_FightSeaMonsterPanel == null)
                        {
                            FindFightSeaMonsterPanel();
                        }
                        m_FightSeaMonsterPanel.UpdateMonsterHPBar(percent);

                        PlayAttackedEffect(hitPos);
                        PlayAttackedSound();
                    }
                }

            }
            catch (System.Exception e)
            {
                Log.e("Error when monster attacked: " + e.ToString());
            }
        }

        /// <summary>
        /// The hit sound plays on every hit. The hurt sound plays on the first hit, then whenever
        /// the count reaches the interval; the interval is re-rolled with int Random.Range(10, 15),
        /// which gives 10 to 14.
        /// </summary>
        private void PlayAttackedSound()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString<ConstType>(ConstType.SOUND_HIT));

            m_AttackedCount++;
            if (m_IsFirstTimeAttack || m_AttackedCount >= m_PlaySoundInterval)
            {
                m_IsFirstTimeAttack = false;

                m_AttackedCount = 0;
                m_PlaySoundInterval = Random.Range(10, 15);
                TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString<ConstType>(ConstType.SOUND_MONSTERHURT));
            }
        }

        private void PlayAttackedEffect(Vector3 hitPos)
        {
            // Moves the effect 30 units outward from the WorldController along the line through
            // the hit point.
            Vector3 position = hitPos + (hitPos - WorldController.S.transform.position).normalized * 30f;
            TMonoSingleton<EffectMgr>.S.PlayMonsterAttackedParticle(WorldController.S.transform, position, transform.rotation, 3f);
        }

        /// <summary>
        /// Kill path: timers and tracking stop, drag is restored, the VS panel closes, and the kill
        /// event carries the type number (1001 for Octopus). OctopusPanel opens with false, where
        /// the timer path passes true, before the object is destroyed.
        /// </summary>
        private void OnDead()
        {
            StopAllCoroutines();
            TSingleton<MonstersMgr>.S.SetAttackingMonster(false);
            TSingleton<MonstersMgr>.S.StopCalculateAtkTime();
            m_MonsterData.CurHP = 0;
            TMonoSingleton<InputMgr>.S.IsDragEnabled = true;

            HideMonsterVSPanel();
            SendEvent((int) EventID.OnMonsterKilled, (int) m_MonsterType);
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.OctopusPanel, false, this);
            Debug.Log("Monster killed ");
            DestroySelf();
        }

        /// <summary>
        /// The close goes through OnCloseButtonClick, so an interstitial may show before the panel
        /// closes.
        /// </summary>
        private void HideMonsterVSPanel()
        {
            if (m_FightSeaMonsterPanel == null)
            {
                FindFightSeaMonsterPanel();
            }
            if (m_FightSeaMonsterPanel != null)
            {
                OnCloseButtonClick();
            }
        }

        /// <summary>
        /// If an interstitial builder exists, the panel is closed in the ad callback. Otherwise, or
        /// when the ad code throws, it is closed right away.
        /// </summary>
        private void OnCloseButtonClick()
        {
            try
            {
				TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString<ConstType>(ConstType.SOUND_BUTTONCLICK));
				AdDisplayer.AdDisplayerBuilder builder = TSingleton<AdsHelper>.S.GetInterDisplayBuilder();
                if (builder != null)
                {
                    builder.SetOnAdShowResultCallback(OnCallBackResult).SetPlacementID("MainInter").Show("VSMasterBack");
                }
                else
                {
                    if (m_FightSeaMonsterPanel != null)
                    {
                        m_FightSeaMonsterPanel.CloseSelfPanel();
                        m_FightSeaMonsterPanel = null;
                    }
                }
            }
            catch (System.Exception E)
            {
                Log.i(E.StackTrace);
                OnCallBackResult(false, false, string.Empty);
            }
        }

        /// <summary>
        /// The ad result is ignored; the panel closes whether or not the ad showed.
        /// </summary>
        private void OnCallBackResult(bool isShowSuccess, bool isRewardSuccess, string rewardID)
        {
           

            if (m_FightSeaMonsterPanel != null)
            {
                m_FightSeaMonsterPanel.CloseSelfPanel();
                m_FightSeaMonsterPanel = null;
            }
        }

        /// <summary>
        /// Plays the flee animation and calls Leave after 60% of its length: 2.167 × 0.6 ≈ 1.3
        /// seconds.
        /// </summary>
        public void PlayerMonsterFlee()
        {
            if (m_FightSeaMonsterPanel == null)
            {
                FindFightSeaMonsterPanel();
            }
            var gameIndex = GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex;
            var animType = GetAtkAnimByteValue(gameIndex, true);
            m_FightSeaMonsterPanel.PlayAnimByAnimType((byte)animType,false); 
            this.CallWithDelay(() =>
                {
                    Leave();
                }, GetAtkMonsterAnimPlayTime(animType)*0.6f);
            TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString<ConstType>(ConstType.SOUND_MONSTERFLEE));
        }

        private void FindFightSeaMonsterPanel()
        {
            m_FightSeaMonsterPanel = FindObjectOfType<FightSeaMonsterPanel>();
        }

        private void SaveMonsterGuide()
        {
            // The stored value is read with bool.Parse, so it must hold a bool string.
            string showed = PlayerPrefs.GetString("MonsterGuideShowed", "false");
            bool isShowed = bool.Parse(showed);

            if (isShowed)
            {
                return;
            }

            PlayerPrefs.SetString("MonsterGuideShowed", "true");
        }

        //出现触发广告按钮的时机
        private bool CanShowADUI()
        {
            var adHpPercent = m_MonsterData.m_NewMonsterData.aDLeftHP;
            // HP percent truncated to an int and compared with the table's aDLeftHP, e.g. 30 of
            // 120 HP gives 25, which qualifies when aDLeftHP is 25 or more.
            int percent = (int)(m_MonsterData.GetHPPercent() * 100);
            bool isPercentCondition = percent <= adHpPercent;

            bool isCurHpCondition = m_MonsterData.CurHP>0;
             var adavailiable = TSingleton<AdsMgrExtend>.S.AdsIsReadyByName("Monster");
                
            // The offer needs all four: low enough HP, not yet offered in this fight, still alive,
            // and an ad ready for "Monster".
            return isPercentCondition && m_CanShowADUI&& isCurHpCondition&& adavailiable;
        }
        #endregion

        #region new used for FishingWorld
        /// <summary>
        /// Attack value is 4 + gameIndex − 1 and flee value is 8 + gameIndex − 1, so index 1 gives
        /// 4 and 8, and index 2 gives 5 and 9; the byte cast wraps results outside 0..255.
        /// </summary>
        public AnimType GetAtkAnimByteValue(int gameIndex, bool isFlee)
        {


            byte animValue = 0;

            if (isFlee)
            {
                animValue = (byte)(8 + gameIndex-1) ;
            }
            else
            {
                animValue = (byte)(4 + gameIndex - 1);
            }
            return (AnimType)animValue;
        }

        /// <summary>
        /// Every branch, default included, returns 2.167 seconds, so the flee delay is the same for
        /// each animation type.
        /// </summary>
        public float GetAtkMonsterAnimPlayTime(AnimType animtype)
        {
            float poptime = 0;
            switch (animtype)
            {
                case AnimType.Anim2_1:
                    poptime = 2.167f;
                    break;
                case AnimType.Anim2_2:
                    poptime = 2.167f;
                    break;
                case AnimType.Anim2_3:
                    poptime =2.167f;
                    break;
                default:
                    poptime = 2.167f;
                    break;

            }
            return poptime;
        }
        #endregion
    }
}
