using System.Collections.Generic;
using SydaTia.Game;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// 界面主题颜色：启动时从主题配置表读取每个主题的背景色和文字色
    /// </summary>
    public class ColorModule : TSingleton<ColorModule>
    {
        private readonly Dictionary<string, KeyValuePair<Color, Color>> m_Styles = new Dictionary<string, KeyValuePair<Color, Color>>();

        public void Init()
        {
            m_Styles.Clear();
            foreach (TDUIStyle style in TDUIStyleTable.dataList)
            {
                m_Styles[style.name] = new KeyValuePair<Color, Color>(Helper.String2ColorHex(style.bgColor), Helper.String2ColorHex(style.textColor));
            }
        }
    }
}
