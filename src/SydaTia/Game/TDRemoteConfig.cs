/*
 * Registers the RemoteConfig table name with a Parse that reads none of the bytes and only logs
 * success, so no values are kept.
 */
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// 本地远程配置表：取不到远程配置时使用的默认值
    /// </summary>
public static class TDRemoteConfigTable
{

    private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "RemoteConfig");            //不配置表结构了，结构typo太多

    public static TDTableMetaData metaData
    {
        get
        {
            return m_MetaData;
        }
    }

    public static void Parse(byte[] fileData)
    {
        Log.i(string.Format("Parse Success TDRemoteConfig"));
    }
}
}
