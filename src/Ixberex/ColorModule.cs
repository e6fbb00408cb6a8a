/*
 * A singleton for interface theme colors whose Init does no work.
 */
namespace Ixberex
{
    /// <summary>
    /// 界面主题颜色
    /// </summary>
    public class ColorModule : TSingleton<ColorModule>
    {
        public void Init()
        {
        }
    }
}
