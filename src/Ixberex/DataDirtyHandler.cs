using System;

namespace Ixberex
{
    /// <summary>
    /// 存档数据的基类：修改后调用 SetDataDirty，通知所属存档需要保存
    /// </summary>
    public class DataDirtyHandler
    {
        [NonSerialized]
        private DataDirtyRecorder m_DirtyRecorder;

        public void SetDirtyRecorder(DataDirtyRecorder recorder)
        {
            m_DirtyRecorder = recorder;
        }

        public DataDirtyRecorder GetDirtyRecorder()
        {
            return m_DirtyRecorder;
        }

        /// <summary>
        /// Does nothing until a recorder is set, so data built before loading finishes is not
        /// saved half-made.
        /// </summary>
        public void SetDataDirty()
        {
            if (m_DirtyRecorder != null)
            {
                m_DirtyRecorder.SetDirty();
            }
        }
    }
}
