/*
 * Ties the actor carrying this status to the actor of its SourceGameObject. StartStatus resolves
 * both and connects a Chains effect, if one is set, between the first child transform of each
 * actor. The status stops when the "hzero" message carries the instance id of either actor. End
 * and Execute only defer to the base class.
 */
using LanrarixGames.EventSystem;
using Framework.Character;
using UnityEngine;

namespace Framework.Status
{
    public class LimitDistanceLink : BaseStatus
    {
        [SerializeField] private float _maxDistance;

        private Actor _target;
        private Actor _owner;
        private Chains _chains;
        private float _timer;

        protected override void OnEnable()
        {
            base.OnEnable();
            Messenger.AddListener<int>("hzero", OnHealthZero);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            Messenger.RemoveListener<int>("hzero", OnHealthZero);
        }

        protected override void Awake()
        {
            base.Awake();

        }

        public override void StartStatus()
        {
            base.StartStatus();
            _timer = 0f;
            _target = GetComponentInParent<Actor>();
            _owner = SourceGameObject.GetComponentInParent<Actor>();

            if (_target != null && _owner != null && _chains != null)
            {
                // GetChild(0) requires that each actor's transform has at least one child.
                _chains.Connect(_owner.CachedTransform.GetChild(0), _target.CachedTransform.GetChild(0));
            }
        }

        protected override void End()
        {
            base.End();
        }

        public override void Execute()
        {
            base.Execute();
        }

        private void OnHealthZero(int id)
        {
            // Ids are compared against each actor's GameObject instance id, so a match on the
            // target or the owner stops the status.
            if (_target != null && _target.gameObject.GetInstanceID() == id)
            {
                Stop();
            }

            if (_owner != null && _owner.gameObject.GetInstanceID() == id)
            {
                Stop();
            }
        }
    }
}
