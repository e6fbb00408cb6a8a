using System.Collections.Generic;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 特效管理：按名字生成粒子特效，循环特效用完回收，一次性特效到时自动回收
    /// </summary>
    public class EffectMgr : TMonoSingleton<EffectMgr>
    {
        private const string MONSTER_ATTACKED_PARTICLE = "MonsterAttackedParticle";

        private readonly Dictionary<string, Stack<GameObject>> m_Pools = new Dictionary<string, Stack<GameObject>>();
        private readonly Dictionary<GameObject, string> m_EffectNames = new Dictionary<GameObject, string>();

        public void Init()
        {
            m_Pools.Clear();
            m_EffectNames.Clear();
        }

        public GameObject PlayLoopEffect(string effectName, Transform parent, Vector3 position, Quaternion rotation)
        {
            GameObject effect = Spawn(effectName, parent, position, rotation);
            effect.GetComponent<ParticleSystem>().Play();
            return effect;
        }

        public void RecycleLoopPartical(GameObject effect)
        {
            string effectName;
            if (effect == null || !m_EffectNames.TryGetValue(effect, out effectName))
            {
                return;
            }
            effect.GetComponent<ParticleSystem>().Stop();
            effect.SetActive(false);
            m_Pools[effectName].Push(effect);
        }

        /// <summary>
        /// Plays at the position for the duration, then goes back to the pool.
        /// </summary>
        public void PlayMonsterAttackedParticle(Transform parent, Vector3 position, Quaternion rotation, float duration)
        {
            GameObject effect = PlayLoopEffect(MONSTER_ATTACKED_PARTICLE, parent, position, rotation);
            this.CallWithDelay(() => RecycleLoopPartical(effect), duration);
        }

        private GameObject Spawn(string effectName, Transform parent, Vector3 position, Quaternion rotation)
        {
            Stack<GameObject> pool;
            if (!m_Pools.TryGetValue(effectName, out pool))
            {
                pool = new Stack<GameObject>();
                m_Pools.Add(effectName, pool);
            }
            GameObject effect = null;
            while (effect == null && pool.Count > 0)
            {
                effect = pool.Pop();
            }
            if (effect == null)
            {
                effect = Instantiate(Resources.Load<GameObject>(effectName));
                effect.name = effectName;
                m_EffectNames[effect] = effectName;
            }
            effect.transform.SetParent(parent);
            effect.transform.position = position;
            effect.transform.rotation = rotation;
            effect.SetActive(true);
            return effect;
        }
    }
}
