/*
 * Plain entity data; the constructor takes the owning controller but stores none of it.
 */
namespace SydaTia.Game
{
    /// <summary>
    /// 实体数据，属于一个实体控制器
    /// </summary>
    public class EntityData
    {
        public EntityData(EntityController controller)
        {
        }
    }
}
