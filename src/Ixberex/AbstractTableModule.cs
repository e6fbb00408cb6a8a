/*
 * Loads the preload tables at Start. The subclass fills TableConfig.preLoadTableArray in
 * InitPreLoadTableMetaData. Each table's file under Resources/Tables is then read as a TextAsset
 * and its bytes are handed to that table's onParse. OnTableLoadFinish runs only after every file
 * has loaded.
 */
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// 表格加载模块：读取 TableConfig.preLoadTableArray 中每张表的文件（Resources/Tables/表名）并交给其解析函数
    /// </summary>
    public abstract class AbstractTableModule : MonoBehaviour
    {
        private bool m_IsTableLoadFinish;

        public bool isTableLoadFinish
        {
            get { return m_IsTableLoadFinish; }
        }

        protected abstract void InitPreLoadTableMetaData();

        protected abstract void OnTableLoadFinish();

        private void Start()
        {
            InitPreLoadTableMetaData();
            foreach (TDTableMetaData metaData in TableConfig.preLoadTableArray)
            {
                TextAsset file = Resources.Load<TextAsset>("Tables/" + metaData.tableName);
                if (file == null)
                {
                    // The load stops here: isTableLoadFinish stays false, so the start waits.
                    Log.e("Table file not found: " + metaData.tableName);
                    return;
                }
                metaData.onParse(file.bytes);
            }
            OnTableLoadFinish();
            // This is set after OnTableLoadFinish, so a caller that polls it sees the finish work
            // already done.
            m_IsTableLoadFinish = true;
        }
    }
}
