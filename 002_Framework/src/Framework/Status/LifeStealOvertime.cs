/*
 * Drains health over time by linking the actor that carries this status to the actor behind its
 * SourceGameObject. StartStatus resolves both actors, fixes the per-second amount from the owner's
 * max health and connects the Chains effect between them. Execute runs each frame: it stops the
 * status once the actors are too far apart, and otherwise broadcasts an "hchange" for the owner
 * once per second. The status also stops when the "hzero" message names either actor, and End
 * disconnects the chains and drops both references.
 */
using LanrarixGames.EventSystem;
using Framework.Character;
using UnityEngine;
using UnityEngine.Assertions;

namespace Framework.Status
{
    public class LifeStealOvertime : BaseStatus
    {
        [SerializeField] private GameObject _linkEffect;
        /// <summary>
        /// Fraction of the owner's MaxHealth sent each second, added to the flat _lifeStealPerSec.
        /// </summary>
        [SerializeField] [Range(0f, 1f)] private float _lifeStealPercentagePerSec;
        [SerializeField] private float _lifeStealPerSec;
        /// <summary>
        /// The link breaks at this distance or beyond. A value of 0 stops the status on the first
        /// Execute that has a target.
        /// </summary>
        [SerializeField] [Range(0f, 20f)] private float _maxDistance;

        private Actor _target;
        private Actor _owner;
        private Chains _chains;
        private float _timer;
        private float _stealHP;

        protected override void OnEnable()
        {
            base.OnEnable();
            // The subscription lasts only while the component is enabled. OnHealthZero compares
            // the id it receives against the owner and target.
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
            if (_linkEffect != null)
            {
                // Chains is looked up once here. Without _linkEffect no link is drawn, but the
                // drain still runs.
                _chains = _linkEffect.GetComponent<Chains>();
            }
        }

        public override void StartStatus()
        {
            base.StartStatus();
            _timer = 0f;
            _target = GetComponentInParent<Actor>();
            _owner = SourceGameObject.GetComponentInParent<Actor>();
            if (_owner != null)
            {
                // Fixed at start from the owner's max health, e.g. 200 * 0.05 + 3 = 13 per
                // broadcast.
                _stealHP = _owner.Health.MaxHealth * _lifeStealPercentagePerSec + _lifeStealPerSec;
            }

            if (_target != null && _owner != null && _chains != null)
            {
                // The chain is drawn only when both actors and the Chains component all exist.
                _chains.Connect(_owner.CenterTransform, _target.CenterTransform);
            }
        }

        protected override void End()
        {
            base.End();
            if (_chains != null)
            {
                _chains.Disconnect();
            }

            // Clearing these makes Execute and OnHealthZero do nothing until the next StartStatus.
            _owner = null;
            _target = null;
        }

        public override void Execute()
        {
            base.Execute();
            if (_owner != null)
            {
                _timer += Time.deltaTime;
                if (_target != null)
                {
                    // Compares squared values to avoid a square root, e.g. _maxDistance 5 gives a
                    // threshold of 25.
                    float sqrDistance = Vector3.SqrMagnitude(_owner.CachedTransform.position - _target.CachedTransform.position);
                    if (sqrDistance >= _maxDistance * _maxDistance)
                    {
                        Stop();
                        return;
                    }
                }

                // The timer is reset to 0 rather than reduced by 1, so any overshoot past one
                // second is dropped.
                if (_timer >= 1f)
                {
                    _timer = 0f;
                    // The message is keyed by the owner's instance id, so the amount goes to the
                    // owner.
                    Messenger.Broadcast("hchange", _owner.gameObject.GetInstanceID(), _stealHP);
                }
            }
        }

        private void OnHealthZero(int id)
        {
            if (_target != null && _target.gameObject.GetInstanceID() == id)
            {
                Stop();
            }

            // Both checks run, so a match on either actor ends the status.
            if (_owner != null && _owner.gameObject.GetInstanceID() == id)
            {
                Stop();
            }
        }
    }
}
