/*
 * Abstract Unity component: subclasses implement Place and can use the Transform reference cached
 * during Awake.
 */
using UnityEngine;

namespace Framework.Status
{
    public abstract class BaseStatusPlacement : MonoBehaviour
    {
        public abstract void Place();

        protected Transform CachedTransform { get; private set; }

        private void Awake()
        {
            // CachedTransform stays null until Awake runs, so a Place call made before Awake sees
            // null.
            CachedTransform = transform;
        }
    }
}
