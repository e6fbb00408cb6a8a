/*
 * Creates one instance of a plain class on the first read of S, through a constructor that may be
 * non-public.
 */
using System;

namespace Ixberex
{
    /// <summary>
    /// 普通类单例：第一次访问 S 时创建，并调用一次 OnSingletonInit
    /// </summary>
    public class TSingleton<T> where T : TSingleton<T>
    {
        private static T s_Instance;

        public static T S
        {
            get
            {
                if (s_Instance == null)
                {
                    // The instance is stored before OnSingletonInit runs, so reading S inside it
                    // returns this instance instead of making another.
                    s_Instance = (T)Activator.CreateInstance(typeof(T), true);
                    s_Instance.OnSingletonInit();
                }
                return s_Instance;
            }
        }

        public virtual void OnSingletonInit()
        {
        }
    }
}
