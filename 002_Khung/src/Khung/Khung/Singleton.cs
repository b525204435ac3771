/*
 * Lazy component singleton: Instance returns the cached component, else one found in the scene,
 * else a new persistent object that carries it.
 */
using UnityEngine;

namespace Framework
{
    /// <summary>
    /// 单例组件：没有时创建一个挂着它的物体，切换场景不销毁
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                }
                // Only a newly created instance is marked DontDestroyOnLoad; one found in the
                // scene keeps its own lifetime.
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    DontDestroyOnLoad(instance.gameObject);
                }
                return instance;
            }
        }
    }
}
