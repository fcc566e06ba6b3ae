/*
 * Each time it is enabled, the object rises 3 units over one second and then returns to the pool;
 * disabling cancels that tween.
 */
using UnityEngine;

namespace Framework
{
    public class FloatingTimText : MonoBehaviour
    {
        private Transform _trans;
        private int _id;

        void OnEnable()
        {
            _id = LeanTween.moveY(gameObject, _trans.position.y + 3.0f, 1.0f).setOnComplete(OnComplete).id;
        }

        void OnDisable()
        {
            LeanTween.cancel(_id);
        }

        void Awake()
        {
            _trans = transform;
        }

        void OnComplete()
        {
            PoolFactory.Despawn(gameObject);
        }
    }
}
