/*
 * Gives each MonoBehaviour type one lazily found or created instance. S first looks for an
 * existing one in the loaded scenes; otherwise it builds a GameObject that is kept across scene
 * loads. It calls OnSingletonInit whenever it takes an instance.
 */
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// MonoBehaviour 单例：S 先在场景中查找，没有则创建同名物体并挂上组件，然后调用一次 OnSingletonInit
    /// </summary>
    public class TMonoSingleton<T> : MonoSingleton where T : TMonoSingleton<T>
    {
        private static T s_Instance;

        public static T S
        {
            get
            {
                // This is Unity's null check, so a destroyed instance is found or created again
                // and initialised again.
                if (s_Instance == null)
                {
                    T found = FindObjectOfType<T>();
                    if (found == null)
                    {
                        // Created inactive, so the instance is known before its Awake runs.
                        GameObject go = new GameObject(typeof(T).Name);
                        go.SetActive(false);
                        DontDestroyOnLoad(go);
                        found = go.AddComponent<T>();
                        s_Instance = found;
                        go.SetActive(true);
                    }
                    s_Instance = found;
                    found.OnSingletonInit();
                }
                return s_Instance;
            }
        }

        public virtual void OnSingletonInit()
        {
        }
    }
}
