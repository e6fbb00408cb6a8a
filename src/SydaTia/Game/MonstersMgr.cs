/*
 * Decides when a monster appears and tracks the one currently present. Init starts a repeating
 * timer whose ticks call SpawnMonster(int). Once the monster guide is finished, no monster exists
 * and at least one ship exists, each tick adds 1 to a counter, and a monster spawns when the
 * counter passes the current interval. A spawn loads the prefab, places it on the sphere above a
 * random ship and tells that ship it is attacked. MonsterGone must be called when the monster
 * leaves so the next countdown can start; it also recomputes the interval, which doubles once a
 * monster has fled.
 */
using System.Collections.Generic;
using Ixberex;
using UnityEngine;
using DG.Tweening;

namespace SydaTia.Game
{
    public class MonstersMgr : TSingleton<MonstersMgr>
    {
        #region Parameters

        private float m_SpawnMonsterTime;

        /// <summary>
        /// HP is read from the monster at spawn time and is not updated here as the monster takes
        /// damage.
        /// </summary>
        private int m_CurMousterHP;

        private float m_TotalAttackTime;

        private float m_SpawnMonsterInterval = -1f;

        private MonsterController m_CurMonster;

        private ResLoader m_MonsterLoader;

        private bool m_IsAttackingMonster;

        private float m_AtkStartTime;

        private bool m_IsFirstSpawn = true;

        private bool m_LastMonsterFlee = false;

        #endregion

        public bool IsAttackingMonster { get { return m_IsAttackingMonster; } }

        public float TotalAttackTime { get { return m_TotalAttackTime; } }

        public int CurMousterHP { get { return m_CurMousterHP; } }

        public float SpawnMonsterTime { set { m_SpawnMonsterTime = value; } }

        #region Public Methods

        public void Init()
        {
            SetSpawnTime();
            StartSpawnMonster();
            RegisterEvent();
        }

        private void RegisterEvent()
        {
            TSingleton<EventSystem>.S.Register((int)EngineEventID.OnApplicationPauseChange, OnApplicationPauseChange);
            TSingleton<EventSystem>.S.Register((int)EventID.OnHarborUnlocked, HandleEvent);
            TSingleton<EventSystem>.S.Register((int)EventID.OnMonsterLeave, HandleEvent);
        }

        private void HandleEvent(int key, params object[] args)
        {
            if (key == (int)EventID.OnHarborUnlocked)
            {
                int harborID = (int)args[0];

                if (harborID == AreaUnlockData.GUIDE_HARBOR_ID)
                {
                    // Puts the counter 5 below the threshold so the first monster follows the
                    // guide harbour quickly. The counter must exceed the interval, so the spawn
                    // happens on the sixth qualifying tick.
                    m_SpawnMonsterTime = m_SpawnMonsterInterval - 5f;
                }
            }

            if (key == (int)EventID.OnMonsterLeave)
            {
                // Only raises the flag; SetSpawnTime reads it when the next interval is computed.
                LastMonsterFlee = true;
            }
        }

        public bool LastMonsterFlee
        {
            get
            {
                return m_LastMonsterFlee;
            }

            set
            {
                m_LastMonsterFlee = value;
            }

        }

        private void OnApplicationPauseChange(int key, params object[] args)
        {
        }

        public void MonsterGone()
        {
            // Recycling the loader releases the resource loaded in LoadMonster. The counters then
            // restart from zero with a freshly computed interval.
            m_CurMonster = null;
            if (m_MonsterLoader != null)
                m_MonsterLoader.Recycle2Cache();
            m_MonsterLoader = null;
            m_SpawnMonsterTime = 0f;
            m_TotalAttackTime = 0f;
            SetSpawnTime();
        }

        public void SetAttackingMonster(bool isAttacking)
        {
            m_IsAttackingMonster = isAttacking;
        }

        #endregion

        #region Private Methods

        private void SetSpawnTime()
        {
            m_SpawnMonsterInterval = TDMonsterNewTable.GetSpawnInterval(TMonoSingleton<BuyShipDataHandler>.S.MaxUnlockedShipId);
            if (m_IsFirstSpawn)
            {
                m_IsFirstSpawn = false;
                // The very first interval ignores the table and is fixed at 120 ticks.
                m_SpawnMonsterInterval = 120f;
            }

            if(LastMonsterFlee)
            {
                // Example: a table interval of 45.3 doubles to 90.6 and rounds up to 91.
                m_SpawnMonsterInterval = Mathf.CeilToInt(m_SpawnMonsterInterval * 2);
                Log.w("==========change monster interval===========" + m_SpawnMonsterInterval);
            }
        }

        private void StartSpawnMonster()
        {
            // Each tick passes a count, which SpawnMonster(int) ignores. The counter there adds
            // 1.0 per call, matching the 1.0 interval posted here.
            TMonoSingleton<Timer>.S.Post2Really((count) => { SpawnMonster(count); }, 1.0f, -1);
        }

        private bool IsGuideDone()
        {
            return TMonoSingleton<GuideMgr>.S.IsGuideFinish((int)GuideID.MonsterCheck);
        }

        private void SpawnMonster(int count)
        {
            bool isGuideDone = IsGuideDone();
            if(!isGuideDone)
            {
                return;
            }

            // These checks run before the increment, so the countdown pauses while a monster
            // exists, before the guide is done and while there are no ships.
            if (m_CurMonster != null)
            {
                return;
            }
                
            ShipController shipAttacked = GetShipAttacked();
            if (shipAttacked == null)
            {
                return;
            }

            m_SpawnMonsterTime += 1.0f;
            if (m_SpawnMonsterTime > m_SpawnMonsterInterval && m_CurMonster == null)
            {
                // The ship picked above only proves that one exists; SpawnMonster() picks its own
                // random ship, which may differ.
                SpawnMonster();
                m_SpawnMonsterTime = 0f;
                m_TotalAttackTime = 0f;
                TSingleton<EventSystem>.S.Send((int)EventID.OnMonsterSpawned, m_CurMonster.transform, m_CurMonster.GetStayTime());
            }
        }

        private Vector3 GetTargetPos(Vector3 shipPos)
        {
            WorldController worldController = GameObject.FindObjectOfType<WorldController>();
            float radius = worldController.GetWorldRadius();
            Vector3 worldCenterPos = worldController.transform.position;

            Vector3 toShipPosDir = shipPos - worldCenterPos;
            // Example: with the centre at the origin, radius 40 and a ship at (0, 30, 0), the
            // result is (0, 20, 0).
            return worldCenterPos + radius * 0.5f * toShipPosDir.normalized;
        }

        private void SpawnMonster()
        {
            ShipController shipAttacked = GetShipAttacked();
            if (shipAttacked == null)
            {
                return;
            }

            Vector3 targetPos = GetTargetPos(shipAttacked.transform.position);

            int monsterId = (int)MonsterController.MonsterType.Octopus;

            float bigMonsterScale = GameDataMgr.S.GetTalentData().GetBigMonsterScale();
            // Random.Range with int arguments returns 0 to 99. A scale of 0.15 lets rolls 0 to 14
            // through, a 15% chance of a Hydra. A scale of 0 never produces one, and 1 or more
            // always does.
            int roll = Random.Range(0,100);
            if(roll < bigMonsterScale * 100)
            {
                monsterId = (int)MonsterController.MonsterType.Hydra;
            }
                
            GameObject monsterObj = LoadMonster(monsterId, targetPos, shipAttacked.transform.rotation);
            Log.i("MonsterObj is spawned, position is: " + monsterObj.transform.position);
            m_CurMonster = monsterObj.GetComponent<MonsterController>();
            if(monsterId == (int)MonsterController.MonsterType.Hydra)
            {
                Log.w("======hydra is coming!!!======");
                m_CurMonster.m_MonsterType = MonsterController.MonsterType.Hydra;
            }
            m_CurMonster.Show();
            m_CurMousterHP = m_CurMonster.GetHP();
            shipAttacked.Attacked();
        }

        private GameObject LoadMonster(int monsterId, Vector3 spawnPos, Quaternion rotation)
        {
            // Only the remainder after dividing by 1000 chooses the prefab, so an id of 1002 loads
            // "Monster2".
            int index = monsterId % 1000;
            string resName = GetMonsterName(index);
            // A new loader is allocated per spawn and kept in the field so MonsterGone can recycle
            // it.
            m_MonsterLoader = ResLoader.Allocate("MonsterLoader");
            Object resObj = m_MonsterLoader.LoadSync(resName);
            if(resObj == null)
            {
                m_MonsterLoader.Recycle2Cache();
                return null;
            }

            GameObject monsterObj = Object.Instantiate(resObj) as GameObject;
            monsterObj.transform.position = spawnPos;
            monsterObj.transform.SetParent(WorldController.S.transform);
            monsterObj.transform.rotation = rotation;

            return monsterObj;
        }

        private ShipController GetShipAttacked()
        {
            List<ShipController> shipList = TMonoSingleton<ShipsMgr>.S.ShipList;
            if (shipList.Count == 0)
            {
                return null;
            }

            // Unity's int Range excludes the upper bound, so every ship is equally likely.
            int index = Random.Range(0, shipList.Count);
            return shipList[index];
        }

        /// <summary>
        /// Start and Stop must be called in pairs. Each pair adds the elapsed game time to the
        /// total, which spawns and MonsterGone reset.
        /// </summary>
        public void StartCalculateAtkTime()
        {
            m_AtkStartTime = Time.time;
        }

        public void StopCalculateAtkTime()
        {
            m_TotalAttackTime += Time.time - m_AtkStartTime;
        }

        public Transform GetCurrentMonster()
        {
            if (m_CurMonster == null)
            {
                return null;
            }

            return m_CurMonster.transform;
        }

        private string GetMonsterName(int index)
        {
            return "Monster" + index;
        }

        #endregion
    }
}
