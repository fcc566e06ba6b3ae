using TelraNor.StateMachine;
using UnityEngine;

namespace Framework.Character
{
    /// <summary>
    /// A surface on the ground (an actor that does not fight): every period it puts its status on
    /// each actor within its radius, the surface's enemies or, with UsingCustomMask, the actors on
    /// CustomMask's layers.
    /// </summary>
    public class StatusSurfaceIdleState : State<Actor>
    {
        [SerializeField]
        private GameObject _statusPrefab;

        [SerializeField]
        private float _radius = 1f;

        [SerializeField]
        private float _period = 0.5f;

        [SerializeField]
        private bool _usingCustomMask;

        [SerializeField]
        private LayerMask _customMask;

        private float _timer;

        public bool UsingCustomMask { get { return _usingCustomMask; } set { _usingCustomMask = value; } }

        public LayerMask CustomMask { get { return _customMask; } set { _customMask = value; } }

        public GameObject StatusPrefab { get { return _statusPrefab; } }

        public override void Enter()
        {
            base.Enter();
            _timer = _period;
        }

        public override void Execute()
        {
            base.Execute();
            _timer += Time.deltaTime;
            if (_timer < _period)
            {
                return;
            }

            _timer = 0f;
            int mask = _usingCustomMask ? (int)_customMask : (int)machine.EnemyLayerMask;
            var source = machine.gameObject;
            foreach (var c in Physics2D.OverlapCircleAll(machine.CachedTransform.position, _radius, mask))
            {
                var actor = c.GetComponent<Actor>();
                if (actor != null && actor != machine && !actor.Die)
                {
                    actor.StatusEngine.AddStatus(source, source.GetInstanceID(), _statusPrefab);
                }
            }
        }
    }
}
