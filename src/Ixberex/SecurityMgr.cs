/*
 * Compares the running app's identifier with the package name in AppConfig. On a mismatch it logs
 * an error and quits; in the editor Application.Quit does nothing.
 */
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// 防破解：运行的应用标识必须与配置中正式发布的包名一致，否则退出应用
    /// </summary>
    public class SecurityMgr : TSingleton<SecurityMgr>
    {
        public void DoSecurityChecker()
        {
            if (Application.identifier != AppConfig.S.packageName)
            {
                Log.e("Security check failed: this is not the published app");
                Application.Quit();
            }
        }
    }
}
