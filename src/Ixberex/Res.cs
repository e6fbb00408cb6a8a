namespace Ixberex
{
    /// <summary>
    /// 按名字从 Resources 加载的资源
    /// </summary>
    public class Res : IRes
    {
        private readonly string m_Name;
        private UnityEngine.Object m_Asset;

        public Res(string name)
        {
            m_Name = name;
        }

        public UnityEngine.Object asset
        {
            get { return m_Asset; }
        }

        /// <summary>
        /// Loads once; a later call keeps the loaded asset.
        /// </summary>
        public UnityEngine.Object Load()
        {
            if (m_Asset == null)
            {
                m_Asset = UnityEngine.Resources.Load(TMonoSingleton<ResMgr>.S.GetResPath(m_Name));
            }
            return m_Asset;
        }
    }
}
