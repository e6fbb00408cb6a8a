/*
 * Registers the UIStyle table under its name with a Parse that reads none of the file's bytes and
 * only logs success, so no rows are kept.
 */
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// 主题配置表
    /// </summary>
public static class TDUIStyleTable
{

    private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "UIStyle");            //不配置表结构了，结构typo太多

    public static TDTableMetaData metaData
    {
        get
        {
            return m_MetaData;
        }
    }

    public static void Parse(byte[] fileData)
    {
        Log.i(string.Format("Parse Success TDUIStyle"));
    }
}
}
