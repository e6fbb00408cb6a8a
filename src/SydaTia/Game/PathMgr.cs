using System.Collections.Generic;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 航线管理：当前世界的航线，船只走完一条航线后从这里找下一条
    /// </summary>
    public class PathMgr : TMonoSingleton<PathMgr>
    {
        private readonly List<Path> m_PathList = new List<Path>();

        public void AddPath(Path path)
        {
            m_PathList.Add(path);
        }

        public void Clear()
        {
            m_PathList.Clear();
        }

        /// <summary>
        /// Unlocks every path whose two harbors are both unlocked.
        /// </summary>
        public void RefreshUnlocked()
        {
            foreach (Path path in m_PathList)
            {
                path.CheckUnlocked();
            }
        }

        /// <summary>
        /// An unlocked path that starts or ends at the point, other than the current one, picked at
        /// random, with whether it runs forward from there; the current path when no other is
        /// open. Null when none is.
        /// </summary>
        public KeyValuePair<bool, Path>? FindNextPath(Path curPath, WayPoint endPoint)
        {
            List<Path> candidates = m_PathList.FindAll(p => p != curPath && p.m_IsUnLocked && !p.IsEmpty()
                && (p.GetStartWayPoint() == endPoint || p.GetEndWayPoint() == endPoint));
            if (candidates.Count == 0)
            {
                if (curPath != null && curPath.m_IsUnLocked)
                {
                    return new KeyValuePair<bool, Path>(curPath.IsForwardPath(endPoint), curPath);
                }
                return null;
            }
            Path next = candidates[Random.Range(0, candidates.Count)];
            return new KeyValuePair<bool, Path>(next.IsForwardPath(endPoint), next);
        }
    }
}
