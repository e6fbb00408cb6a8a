namespace Ixberex
{
    /// <summary>
    /// 可存档的数据类：没有存档时用 InitWithEmptyData 建立默认数据，读档后调用 OnDataLoadFinish
    /// </summary>
    public class IDataClass : DataDirtyHandler
    {
        public virtual void InitWithEmptyData()
        {
        }

        public virtual void OnDataLoadFinish()
        {
        }
    }
}
