/*
 * Plays particle effects from a pool keyed by name. PlayLoopEffect takes an instance, places it
 * and plays it; RecycleLoopPartical stops it and returns it to the pool. Init empties the pool.
 */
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

        private readonly PrefabPool m_Pool = new PrefabPool();

        public void Init()
        {
            m_Pool.Clear();
        }

        public GameObject PlayLoopEffect(string effectName, Transform parent, Vector3 position, Quaternion rotation)
        {
            // The pooled instance goes under the given parent, and its position and rotation are
            // then set in world space.
            GameObject effect = m_Pool.Get(effectName, parent);
            effect.transform.position = position;
            effect.transform.rotation = rotation;
            // An effect root without a ParticleSystem makes this throw.
            effect.GetComponent<ParticleSystem>().Play();
            return effect;
        }

        public void RecycleLoopPartical(GameObject effect)
        {
            if (effect != null)
            {
                effect.GetComponent<ParticleSystem>().Stop();
                m_Pool.Recycle(effect);
            }
        }

        /// <summary>
        /// Plays at the position for the duration, then goes back to the pool.
        /// </summary>
        public void PlayMonsterAttackedParticle(Transform parent, Vector3 position, Quaternion rotation, float duration)
        {
            GameObject effect = PlayLoopEffect(MONSTER_ATTACKED_PARTICLE, parent, position, rotation);
            // The delayed recycle goes through RecycleLoopPartical, which skips the effect if it
            // was destroyed in the meantime.
            this.CallWithDelay(() => RecycleLoopPartical(effect), duration);
        }
    }
}
