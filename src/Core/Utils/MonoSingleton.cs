using UnityEngine;

namespace Core.Utils
{
    /// <summary>
    /// The one T, created on a new GameObject when there is none.
    /// </summary>
    public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T s_instance;

        public static T Instance
        {
            get
            {
                if (null == s_instance)
                {
                    s_instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return s_instance;
            }
        }
    }
}
