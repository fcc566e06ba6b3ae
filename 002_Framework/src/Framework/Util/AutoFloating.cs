using UnityEngine;

namespace Framework.Util
{
    public class AutoFloating : MonoBehaviour
    {
        [SerializeField] 
        private float _targetY;
        [SerializeField] 
        private Transform _graphic;
        [SerializeField] 
        private Transform _shadow;

        private Vector3 _defaultPos;
        private Vector3 _defaultScale;

        /// <summary>
        /// Stops the earlier floating and resets to the values captured in Awake before tweening,
        /// so repeated calls restart from the same base instead of drifting.
        /// </summary>
        public void StartFloating()
        {
            LeanTween.cancel(_graphic.gameObject);
            LeanTween.cancel(_shadow.gameObject);
            _graphic.localPosition = _defaultPos;
            LeanTween.moveLocalY(_graphic.gameObject, _targetY, 1.0f).setLoopPingPong();
            
            _shadow.localScale = _defaultScale;
            var shadowScale = _shadow.localScale;
            // The shadow grows by 0.2 on each axis, e.g. scale 1 becomes 1.2, while the graphic
            // rises, then shrinks back.
            shadowScale.x += 0.2f;
            shadowScale.y += 0.2f;
            shadowScale.z += 0.2f;
                
            LeanTween.scale(_shadow.gameObject, shadowScale, 1.0f).setLoopPingPong();
        }

        private void OnDisable()
        {
            // Cancels tweens on this object only; tweens on the graphic and shadow children keep
            // running.
            LeanTween.cancel(gameObject);
        }

        /// <summary>
        /// Captures the resting pose once so StartFloating can always restore it.
        /// </summary>
        private void Awake()
        {
            _defaultPos = _graphic.localPosition;
            _defaultScale = _shadow.localScale;
        }
    }
}
