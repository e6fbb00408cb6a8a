/*
 * A single dirty flag: data code sets it when something changes, and DataClassHandler.Save checks
 * it and clears it after writing.
 */
namespace Ixberex
{
    /// <summary>
    /// 记录一份存档是否被修改过，存档处理器据此决定是否写盘
    /// </summary>
    public class DataDirtyRecorder
    {
        private bool m_IsDirty;

        public bool isDirty
        {
            get { return m_IsDirty; }
        }

        public void SetDirty()
        {
            m_IsDirty = true;
        }

        public void ClearDirty()
        {
            m_IsDirty = false;
        }
    }
}
