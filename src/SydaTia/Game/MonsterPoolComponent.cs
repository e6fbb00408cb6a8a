/*
 * Resets the monster when its pooled object returns to the cache, so a reused monster starts with
 * full HP, fresh timers and cleared fight flags.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class MonsterPoolComponent : PoolObjectComponent
    {
        private MonsterController m_MonsterController;

        private void Start()
        {
            m_MonsterController = GetComponent<MonsterController>();
        }

        public override void OnReset2Cache()
        {
            base.OnReset2Cache();

            // Fetched here in case Start has not run yet.
            if (m_MonsterController == null)
            {
                m_MonsterController = GetComponent<MonsterController>();
            }

            m_MonsterController.Reset();
        }
    }
}
