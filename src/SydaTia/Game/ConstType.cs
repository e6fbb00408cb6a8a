/*
 * CommonResModule loads the Const value of every member at start, so each member here is
 * preloaded, and adding a member adds a preload.
 */
namespace SydaTia.Game
{
    /// <summary>
    /// 常量表（Const）的键：成员名就是表中的 Key，TDConstTable.InitArrays 按成员名找到对应的行
    /// </summary>
    public enum ConstType
    {
        SOUND_BUTTONCLICK,          //按钮点击
        SOUND_WARNING,              //警告（钱不够等）
        SOUND_TABSWITCH,            //切换页签
        SOUND_HIT,                  //击中海怪
        SOUND_MONSTERHURT,          //海怪受伤
        SOUND_MONSTERFLEE,          //海怪逃跑
        SOUND_PLAYERLEVELUP,        //玩家升级
        SOUND_PUTBOATONSEA,         //船只出海
        SOUND_RECYCLESHIP,          //回收船只
        SOUND_UNLOCKNSHIP,          //解锁新船
        MUSIC_MONSTERBATTLE,        //海怪战斗音乐
        MUSIC_BG,                   //背景音乐
        SOUND_WAVE,                 //海浪声
    }
}
