using UnityEngine;

namespace Core.Utils
{
    /// <summary>
    /// Base for the game's behaviours: subclasses override the Unity messages and call base.
    /// </summary>
    public class BaseBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void OnDestroy()
        {
        }
    }

    public class RequestBaseBehaviour : BaseBehaviour
    {
    }
}
