/*
 * Pooling contracts: a resettable object with a cache flag, and self-recycling.
 */
namespace Ixberex
{
    public interface ICacheAble
    {
        void OnCacheReset();
        bool cacheFlag { get; set; }
    }

    public interface ICacheType
    {
        void Recycle2Cache();
    }
}
