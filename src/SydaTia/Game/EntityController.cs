/*
 * Calls the base Awake first and then the subclass's Init, so a subclass that overrides Awake must
 * call this one.
 */
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// 实体控制器：唤醒时调用 Init 建立数据和表现
    /// </summary>
    public abstract class EntityController : EventObj
    {
        protected override void Awake()
        {
            base.Awake();
            Init();
        }

        protected abstract void Init();
    }
}
