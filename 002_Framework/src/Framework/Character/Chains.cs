using UnityEngine;

namespace Framework.Character
{
    /// <summary>
    /// A link drawn between two anchors (a chain, a life-steal beam). While connected it follows
    /// both anchors each frame: it sits at the start, turned towards the end.
    /// </summary>
    public class Chains : MonoBehaviour
    {
        private Transform _start;
        private Transform _end;
        private Vector3 _startPosition;
        private Vector3 _endPosition;

        public Vector3 StartPosition { get { return _start != null ? _start.position : _startPosition; } }

        public Vector3 EndPosition { get { return _end != null ? _end.position : _endPosition; } }

        public void Connect(Transform start, Transform end)
        {
            _start = start;
            _end = end;
            gameObject.SetActive(true);
            Follow();
        }

        /// <summary>Lets go of the anchors (keeping their last positions) and hides the link.</summary>
        public void Disconnect()
        {
            _startPosition = StartPosition;
            _endPosition = EndPosition;
            _start = null;
            _end = null;
            gameObject.SetActive(false);
        }

        private void LateUpdate()
        {
            if (_start != null && _end != null)
            {
                Follow();
            }
        }

        private void Follow()
        {
            transform.position = StartPosition;
            transform.LookAt2D(EndPosition, Vector3.up);
        }
    }
}
