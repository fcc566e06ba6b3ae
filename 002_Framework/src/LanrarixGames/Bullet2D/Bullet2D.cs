using Framework.Character;
using UnityEngine;
using UnityEngine.Events;

namespace LanrarixGames.Bullet2D
{
    /// <summary>
    /// A bullet fired by Owner at the layers in EnemyLayer. It starts on its first frame after
    /// being spawned (so the shooter can set Owner and EnemyLayer first): StartingPosition is taken
    /// and StartEvent raised.
    /// </summary>
    public class Bullet2D : MonoBehaviour
    {
        [SerializeField]
        private LayerMask _enemyLayer;

        [SerializeField]
        private UnityEvent _startEvent = new UnityEvent();

        private bool _started;

        public Actor Owner { get; set; }

        public LayerMask EnemyLayer { get { return _enemyLayer; } set { _enemyLayer = value; } }

        public UnityEvent StartEvent { get { return _startEvent; } }

        public Vector3 StartingPosition { get; private set; }

        private void OnEnable()
        {
            _started = false;
        }

        private void Update()
        {
            if (!_started)
            {
                _started = true;
                StartingPosition = transform.position;
                _startEvent.Invoke();
            }
        }
    }
}
