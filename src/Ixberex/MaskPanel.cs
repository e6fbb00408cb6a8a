namespace Ixberex
{
    /// <summary>
    /// 通用遮罩面板：挡住下层界面，随打开它的面板一起关闭
    /// </summary>
    public class MaskPanel : AbstractPanel
    {
    }
}
