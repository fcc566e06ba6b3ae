using System.Collections.Generic;
using UnityEngine;

namespace Framework.Status
{
    /// <summary>
    /// A status is a pooled object under its actor. StatusEngine starts it; it runs Execute every
    /// frame and stops itself when its duration is over (unless IgnoreDuration) or on Stop.
    /// </summary>
    public abstract class BaseStatus : MonoBehaviour
    {
        [SerializeField]
        private float _duration;

        [SerializeField]
        private bool _ignoreDuration;

        [SerializeField]
        private int _maxStack = 1;

        [SerializeField]
        private int _maxGlobalStack;

        [SerializeField]
        private bool _isNegative;

        [SerializeField]
        private List<StatusTag> _tags = new List<StatusTag>();

        private float _timer;

        public float Duration { get { return _duration; } set { _duration = value; } }

        public bool IgnoreDuration { get { return _ignoreDuration; } set { _ignoreDuration = value; } }

        /// <summary>How many of this status one source may keep on the actor at once.</summary>
        public int MaxStack { get { return _maxStack; } set { _maxStack = value; } }

        /// <summary>How many of this status all sources together may keep on the actor; 0 is no limit.</summary>
        public int MaxGlobalStack { get { return _maxGlobalStack; } set { _maxGlobalStack = value; } }

        public bool IsNegative { get { return _isNegative; } set { _isNegative = value; } }

        public List<StatusTag> Tags { get { return _tags; } }

        public bool IsRunning { get; private set; }

        public GameObject SourceGameObject { get; set; }

        public int SourceId { get; set; }

        /// <summary>The prefab this status was spawned from; statuses of one prefab stack.</summary>
        public GameObject Prefab { get; set; }

        /// <summary>Multiplies Duration for this run (the actor's negative status duration).</summary>
        public float DurationMultiplier { get; set; } = 1f;

        internal StatusEngine Engine { get; set; }

        protected Transform CachedTransform { get; private set; }

        public bool HasTag(StatusTag tag)
        {
            return _tags.Contains(tag);
        }

        protected virtual void Awake()
        {
            CachedTransform = transform;
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        public virtual void StartStatus()
        {
            _timer = 0f;
            IsRunning = true;
        }

        public virtual void Execute()
        {
        }

        protected virtual void End()
        {
            IsRunning = false;
        }

        public virtual void IncreaseDuration(float amount)
        {
            _timer -= amount;
        }

        public void ResetDuration()
        {
            _timer = 0f;
        }

        /// <summary>Ends the status, takes it off its actor and returns it to the pool.</summary>
        public void Stop()
        {
            if (!IsRunning)
            {
                return;
            }

            End();
            if (Engine != null)
            {
                Engine.Remove(this);
                Engine = null;
            }

            PoolFactory.Despawn(gameObject);
        }

        private void Update()
        {
            if (!IsRunning)
            {
                return;
            }

            if (!_ignoreDuration)
            {
                _timer += Time.deltaTime;
                if (_timer >= _duration * DurationMultiplier)
                {
                    Stop();
                    return;
                }
            }

            Execute();
        }
    }
}
