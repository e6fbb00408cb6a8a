/*
 * Pools loaders in a static stack. Allocate pops a pooled loader or makes a new one, Add2Load
 * queues resource names, and LoadSync loads the queue through ResMgr and then calls the callback.
 * Recycle2Cache empties the loader and pushes it back for reuse.
 */
using System;
using System.Collections.Generic;

namespace Ixberex
{
    /// <summary>
    /// 资源加载器：从缓存池分配，按资源名同步加载，用完后 Recycle2Cache 放回池中
    /// </summary>
    public class ResLoader
    {
        private static readonly Stack<ResLoader> s_Cache = new Stack<ResLoader>();

        private Action m_OnLoadFinish;
        private readonly List<string> m_WaitLoad = new List<string>();

        /// <summary>
        /// onLoadFinish runs after each LoadSync() of the queued names.
        /// </summary>
        public static ResLoader Allocate(string name, Action onLoadFinish = null)
        {
            // A reused loader carries nothing over, since Recycle2Cache cleared its queue and
            // callback.
            ResLoader loader = s_Cache.Count > 0 ? s_Cache.Pop() : new ResLoader();
            loader.m_OnLoadFinish = onLoadFinish;
            return loader;
        }

        public void Add2Load(string resName)
        {
            m_WaitLoad.Add(resName);
        }

        public void LoadSync()
        {
            foreach (string resName in m_WaitLoad)
            {
                TMonoSingleton<ResMgr>.S.GetOrCreateRes(resName).Load();
            }
            // The queue is cleared before the callback, so a second LoadSync loads nothing but
            // still fires the callback.
            m_WaitLoad.Clear();
            if (m_OnLoadFinish != null)
            {
                m_OnLoadFinish();
            }
        }

        /// <summary>
        /// Null when nothing of that name can be loaded.
        /// </summary>
        public UnityEngine.Object LoadSync(string resName)
        {
            return TMonoSingleton<ResMgr>.S.GetOrCreateRes(resName).Load();
        }

        public void Recycle2Cache()
        {
            m_WaitLoad.Clear();
            m_OnLoadFinish = null;
            // This check keeps a loader from sitting in the pool twice, which would hand it to two
            // callers.
            if (!s_Cache.Contains(this))
            {
                s_Cache.Push(this);
            }
        }
    }
}
