/*
 * Pairs a table's name with the delegate that parses its bytes; both are fixed at construction and
 * only read afterwards.
 */
namespace Ixberex
{
    /// <summary>
    /// 表格元数据：表名和解析函数
    /// </summary>
    public class TDTableMetaData
    {
        private readonly DTableOnParse m_OnParse;
        private readonly string m_TableName;

        public TDTableMetaData(DTableOnParse parse, string tableName)
        {
            m_OnParse = parse;
            m_TableName = tableName;
        }

        public string tableName
        {
            get { return m_TableName; }
        }

        public DTableOnParse onParse
        {
            get { return m_OnParse; }
        }
    }
}
