using System.Collections.Generic;
using Framework.Character;
using LanrarixGames.Attributes;
using LanrarixGames.EventSystem;
using UnityEngine;
using UnityEngine.Events;

namespace Framework.Skill
{
    /// <summary>
    /// A skill of an actor. Cast() starts it: OnCasting once, then OnExecuting each frame (driven by
    /// the skill engine) while IsExecuting, then OnExit and the cooldown. The normal attack has id -1.
    /// </summary>
    public class BaseSkill : MonoBehaviour
    {
        [SerializeField]
        private int _id;

        [SerializeField]
        private float _cooldown;

        [SerializeField]
        private string _castingAnimation;

        [SerializeField]
        private bool _isLocked;

        [SerializeField]
        private bool _lockOtherSkill = true;

        [SerializeField]
        private bool _autoCast;

        [SerializeField]
        private UnityEvent _onCastingEvent = new UnityEvent();

        [SerializeField]
        private UnityEvent _onExitEvent = new UnityEvent();

        private readonly List<AttributeModifier> _cooldownModifiers = new List<AttributeModifier>();
        private BaseSkillCost _cost;
        private float _cooldownTimer;

        public Actor Caster { get; set; }

        public int Id { get { return _id; } set { _id = value; } }

        public bool IsLocked { get { return _isLocked; } set { _isLocked = value; } }

        public bool Ignore { get; set; }

        public bool IsExecuting { get; set; }

        /// <summary>Cast and not yet exited; IsExecuting turning false ends it at the next tick.</summary>
        internal bool IsRunning { get; private set; }

        public string CastingAnimation { get { return _castingAnimation; } set { _castingAnimation = value; } }

        /// <summary>While this skill runs, the engine casts no other skill.</summary>
        public bool LockOtherSkill { get { return _lockOtherSkill; } set { _lockOtherSkill = value; } }

        /// <summary>The engine casts the skill by itself whenever it is in an active slot and ready.</summary>
        public bool AutoCast { get { return _autoCast; } set { _autoCast = value; } }

        /// <summary>The running cast ends without starting the cooldown (used once, then cleared).</summary>
        public bool CastNoCooldown { get; set; }

        public float Cooldown { get { return _cooldown; } set { _cooldown = value; } }

        public bool IsCooldowning { get { return _cooldownTimer > 0f; } }

        public bool CanCast
        {
            get { return !_isLocked && !Ignore && !IsRunning && !IsCooldowning && (_cost == null || _cost.CanCast()); }
        }

        public UnityEvent OnCastingEvent { get { return _onCastingEvent; } }

        public UnityEvent OnExitEvent { get { return _onExitEvent; } }

        /// <summary>Set by the skill engine that ticks this skill; a skill without one ticks itself.</summary>
        internal ISkillEngine Engine { get; set; }

        private void Awake()
        {
            if (Caster == null)
            {
                Caster = GetComponentInParent<Actor>();
            }

            _cost = GetComponent<BaseSkillCost>();
            UnityAwake();
        }

        private void Start()
        {
            UnityStart();
        }

        private void OnEnable()
        {
            UnityEnable();
        }

        private void OnDisable()
        {
            UnityDisable();
        }

        public virtual void UnityAwake()
        {
        }

        public virtual void UnityStart()
        {
        }

        public virtual void UnityEnable()
        {
        }

        public virtual void UnityDisable()
        {
        }

        protected virtual void OnCasting()
        {
        }

        protected virtual void OnExecuting()
        {
        }

        protected virtual void OnExit()
        {
        }

        /// <summary>Starts the skill at once, paying its cost; a skill that ends while casting exits now.</summary>
        public virtual void Cast()
        {
            if (_cost != null)
            {
                _cost.Consume();
            }

            IsRunning = true;
            IsExecuting = true;
            OnCasting();
            Messenger.Broadcast("cast", Caster, this);
            _onCastingEvent.Invoke();
            if (!IsExecuting)
            {
                Exit();
            }
        }

        /// <summary>One frame: the cooldown runs down, a running skill executes or exits.</summary>
        internal void Tick()
        {
            if (_cooldownTimer > 0f)
            {
                _cooldownTimer -= Time.deltaTime;
            }

            if (!IsRunning)
            {
                return;
            }

            if (IsExecuting)
            {
                OnExecuting();
            }

            if (IsRunning && !IsExecuting)
            {
                Exit();
            }
        }

        /// <summary>Ends a running skill now, as if it had finished.</summary>
        internal void Interrupt()
        {
            if (IsRunning)
            {
                IsExecuting = false;
                Exit();
            }
        }

        private void Exit()
        {
            IsRunning = false;
            OnExit();
            _onExitEvent.Invoke();
            if (CastNoCooldown)
            {
                CastNoCooldown = false;
            }
            else
            {
                StartCooldown();
            }
        }

        /// <summary>Starts the cooldown, changed by its modifiers the way an attribute's value is.</summary>
        public void StartCooldown()
        {
            float value = _cooldown, percentAdd = 0f, percentMul = 1f;
            foreach (var mod in _cooldownModifiers)
            {
                if (mod.Type == AttributeModType.Flat) value += mod.Value;
                else if (mod.Type == AttributeModType.PercentAdd) percentAdd += mod.Value;
                else percentMul *= 1f + mod.Value;
            }

            _cooldownTimer = value * (1f + percentAdd) * percentMul;
        }

        public void ResetCooldown()
        {
            _cooldownTimer = 0f;
        }

        /// <summary>Takes the given seconds off the running cooldown.</summary>
        public void FasterCooldown(float seconds)
        {
            _cooldownTimer -= seconds;
        }

        public void AddCooldownModifier(AttributeModifier modifier)
        {
            _cooldownModifiers.Add(modifier);
        }

        public void RemoveCooldownModifier(AttributeModifier modifier)
        {
            _cooldownModifiers.Remove(modifier);
        }
    }
}
