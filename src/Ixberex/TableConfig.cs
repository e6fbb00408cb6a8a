/*
 * Holds the list of tables to preload; it stays null until something assigns it.
 */
namespace Ixberex
{
    /// <summary>
    /// 表格配置：启动时需要预加载的表
    /// </summary>
    public static class TableConfig
    {
        public static TDTableMetaData[] preLoadTableArray;
    }
}
