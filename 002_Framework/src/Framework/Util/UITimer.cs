/*
 * Counts down from _duration on each enable, showing the remaining seconds rounded up via a table
 * of digit strings. It despawns this object through PoolFactory once the timer reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Framework.Util
{
    public class UITimer : MonoBehaviour
    {
        [SerializeField] private Text _text;
        [SerializeField] [Range(0, 100)] private float _duration;
        [SerializeField] [Range(0, 10)] private float _step;
        private float _timer;

        private void OnEnable()
        {
            _timer = _duration;
            _text.text = Constants.NumberString1Digit[Mathf.CeilToInt(_timer)];
        }

        private void Update()
        {
            _timer -= Time.deltaTime;
            // Example: 2.3 s left ceils to index 3, and -0.01 ceils to 0.
            _text.text = Constants.NumberString1Digit[Mathf.CeilToInt(_timer)];

            if (_timer <= 0)
                PoolFactory.Despawn(gameObject);
        }
    }
}
