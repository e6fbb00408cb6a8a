using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// 资源管理：按资源名查找 Resources 下的路径，并缓存已加载的资源
    /// </summary>
    public class ResMgr : TMonoSingleton<ResMgr>
    {
        private readonly Dictionary<string, string> m_PathByName = new Dictionary<string, string>();
        private readonly Dictionary<string, Res> m_ResByName = new Dictionary<string, Res>();

        /// <summary>
        /// Indexes every file under Resources by its name without extension, so a resource is
        /// asked for by name alone.
        /// </summary>
        public void InitResMgr()
        {
            m_PathByName.Clear();
            string root = Resources.RootFolder;
            if (!Directory.Exists(root))
            {
                return;
            }
            foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
            {
                string relative = Path.GetRelativePath(root, file).Replace(Path.DirectorySeparatorChar, '/');
                string name = Path.GetFileNameWithoutExtension(file);
                string dir = Path.GetDirectoryName(relative).Replace(Path.DirectorySeparatorChar, '/');
                m_PathByName[name] = dir.Length == 0 ? name : dir + "/" + name;
            }
        }

        /// <summary>
        /// A name that no file has is its own path (a prefab, which Resources gives as a
        /// placeholder).
        /// </summary>
        public string GetResPath(string name)
        {
            string path;
            return m_PathByName.TryGetValue(name, out path) ? path : name;
        }

        public IRes GetRes(string name)
        {
            Res res;
            return m_ResByName.TryGetValue(name, out res) ? res : null;
        }

        internal Res GetOrCreateRes(string name)
        {
            Res res;
            if (!m_ResByName.TryGetValue(name, out res))
            {
                res = new Res(name);
                m_ResByName.Add(name, res);
            }
            return res;
        }
    }
}
