/*
 * Spins the object about _axis in its own local space at _speed degrees per second.
 */
using UnityEngine;

namespace Framework.Util
{
    public class RotateAxis : MonoBehaviour
    {
        [SerializeField] private Vector3 _axis = Vector3.forward;
        [SerializeField] private float _speed;
        private Transform _trans;

        private void Awake()
        {
            _trans = transform;
        }

        private void Update()
        {
            // Example: _speed 90 at 60 frames per second turns 1.5 degrees per frame.
            _trans.Rotate(_axis, Time.deltaTime * _speed, Space.Self);
        }
    }
}
