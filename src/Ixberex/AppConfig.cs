using System.Collections.Generic;
using SydaTia.Game;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// 应用配置：启动时从应用配置表读取
    /// </summary>
    /// <remarks>
    /// The environment is set up before the table module loads the tables, so the app config
    /// table is read here first.
    /// </remarks>
    public class AppConfig : TSingleton<AppConfig>
    {
        private readonly Dictionary<string, string> m_Values = new Dictionary<string, string>();

        public void InitAppConfig()
        {
            m_Values.Clear();
            TDAppConfigTable.Parse(Resources.Load<TextAsset>("Tables/" + TDAppConfigTable.metaData.tableName).bytes);
            foreach (TDAppConfig config in TDAppConfigTable.dataList)
            {
                m_Values[config.key] = config.value;
            }
        }

        /// <summary>
        /// The package identifier that the genuine app is published under.
        /// </summary>
        public string packageName
        {
            get { return GetValue("PackageName"); }
        }

        private string GetValue(string key)
        {
            string value;
            return m_Values.TryGetValue(key, out value) ? value : string.Empty;
        }
    }
}
