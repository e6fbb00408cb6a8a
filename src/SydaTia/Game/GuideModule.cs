/*
 * Registers the guide's seven trigger types with the GuideMgr singleton when this component wakes,
 * so they are known before any guide step tests them.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 引导模块：启动时登记引导的触发器
    /// </summary>
    public class GuideModule : MonoBehaviour
    {
        private void Awake()
        {
            // One singleton lookup serves every registration below.
            GuideMgr guide = TMonoSingleton<GuideMgr>.S;
            guide.RegisterTrigger<UIOnlyMainTrigger>();
            guide.RegisterTrigger<UINoPanelAboveMainTrigger>();
            guide.RegisterTrigger<ToUnlockIslandTrigger>();
            guide.RegisterTrigger<TpEnoughTrigger>();
            guide.RegisterTrigger<IslandHasBeenUnlockedTrigger>();
            guide.RegisterTrigger<MonsterGuideShowedTrigger>();
            guide.RegisterTrigger<TPGuideShowedTrigger>();
        }
    }
}
