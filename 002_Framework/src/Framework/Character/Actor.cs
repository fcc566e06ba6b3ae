/*
 * Awake runs Initialize. Initialize gathers the actor's components, creates its StatusEngine, adds
 * a DamageCalculator when none exists, initializes health, skills and engines, then enters the
 * default state. Each frame, Update ticks skills while alive, then the engines, then the current
 * state's Execute. Reset readies a pooled or dead actor for reuse without running Initialize
 * again. States are components on the actor's object, added on first use and reused on each later
 * entry.
 */
using System;
using Framework.Attributes;
using Framework.Damage;
using Framework.Status;
using TelraNor.AI;
using TelraNor.StateMachine;
using TypeReferences;
using UnityEngine;

namespace Framework.Character
{
    /// <summary>
    /// A fighting character built from engines: attributes, health, statuses, damage calculation,
    /// skills, and (in Actor.Engines.cs) movement, animation, input and target finding. Runs one
    /// state at a time; the states are components on the actor's object. Dying enters
    /// ActorDeathState.
    /// </summary>
    public partial class Actor : MonoBehaviour, MachineInterface
    {
        [SerializeField]
        private int _id;

        [SerializeField]
        private int _teamId;

        /// <summary>
        /// Entered by Initialize and Reset; with no type set, the actor has no state and Update
        /// executes none.
        /// </summary>
        [SerializeField]
        [ClassExtends(typeof(State))]
        private ClassTypeReference _defaultState;

        /// <summary>
        /// CenterTransform falls back to the actor's own transform when this is unset.
        /// </summary>
        [SerializeField]
        private Transform _centerTransform;

        [SerializeField]
        private Transform _graphicTransform;

        [SerializeField]
        private GameObject _healthBar;

        [SerializeField]
        private GameObject _lineOfSight;

        [SerializeField]
        private float _height;

        [SerializeField]
        private float _width;

        /// <summary>
        /// Read each frame by Update and TickEngines; setting it through Die is what runs OnDie.
        /// </summary>
        private bool _die;
        /// <summary>
        /// Lets OnDisable tell whether Initialize has finished and StatusEngine exists.
        /// </summary>
        private bool _initialized;
        private State _currentState;

        public int Id { get { return _id; } set { _id = value; } }

        public int TeamId { get { return _teamId; } set { ChangeTeam(value); } }

        public Sprite HPBarSprite { get; set; }

        public bool IsHurt { get; set; }

        public bool EnableAI { get; set; } = true;

        public bool LockStateTransitions { get; set; }

        public IHealth Health { get; private set; }

        public AttributeGroup Attribute { get; private set; }

        public StatusEngine StatusEngine { get; private set; }

        public DamageCalculator DamageCalculator { get; private set; }

        public ISkillEngine SkillEngine { get; private set; }

        public Transform CachedTransform { get; private set; }

        public Transform CenterTransform { get { return _centerTransform != null ? _centerTransform : CachedTransform; } }

        public Transform GraphicTransform { get { return _graphicTransform != null ? _graphicTransform : CachedTransform; } }

        public Vector3 CenterPosition { get { return CenterTransform.position; } }

        public float Height { get { return _height; } }

        public float Width { get { return _width; } }

        /// <summary>Setting it true kills the actor: skills stop, ActorDeathState begins (and clears the statuses).</summary>
        public bool Die
        {
            get { return _die; }
            set
            {
                // Setting the same value does nothing, so OnDie runs once per death. Setting false
                // only clears the flag; Reset is what restores health and state.
                if (_die == value)
                {
                    return;
                }

                _die = value;
                if (_die)
                {
                    OnDie();
                }
            }
        }

        protected virtual void Awake()
        {
            Initialize();
        }

        public virtual void Initialize()
        {
            CachedTransform = transform;
            Attribute = GetComponent<AttributeGroup>();
            Health = GetComponent<IHealth>();
            SkillEngine = GetComponent<ISkillEngine>();
            StatusEngine = new StatusEngine(this);
            DamageCalculator = GetComponent<DamageCalculator>();
            // An actor always ends up with a damage calculator, and an existing component is
            // reused.
            if (DamageCalculator == null)
            {
                DamageCalculator = gameObject.AddComponent<DamageCalculator>();
            }
            if (Health != null)
            {
                Health.Initialize(this);
            }

            if (SkillEngine != null)
            {
                SkillEngine.Initialize(this);
            }

            // Engines come after Attribute is set, because the animation engine is initialized
            // with it.
            InitializeEngines();
            _initialized = true;
            BackToDefaultState();
        }

        /// <summary>Brings a dead or used actor back to its starting state, at full health.</summary>
        public virtual void Reset()
        {
            _die = false;
            IsHurt = false;
            // Unlocked before BackToDefaultState, which a locked actor would ignore.
            LockStateTransitions = false;
            // Statuses from the last life are dropped before health is reset.
            StatusEngine.ClearAllStatus();
            if (Health != null)
            {
                Health.Reset();
            }

            ResetEngines();
            BackToDefaultState();
        }

        protected virtual void Update()
        {
            if (!_die && SkillEngine != null)
            {
                SkillEngine.Tick();
            }

            TickEngines();
            // Runs even when dead, so the death state keeps executing after skills and engines
            // stop.
            if (_currentState != null)
            {
                _currentState.Execute();
            }
        }

        protected virtual void OnDisable()
        {
            if (_initialized)
            {
                StatusEngine.ClearAllStatus();
            }
        }

        private void OnDie()
        {
            if (SkillEngine != null)
            {
                SkillEngine.InterrupAllSkills();
            }

            // Unlocked first, or a locked actor would never enter the death state.
            LockStateTransitions = false;
            ChangeState<ActorDeathState>();
        }

        partial void InitializeEngines();

        partial void ResetEngines();

        partial void TickEngines();

        partial void PlayAnimationPart(string name, bool loop);

        /// <summary>Plays an animation on the actor's animation engine, if it has one.</summary>
        internal void PlayAnimation(string name, bool loop)
        {
            PlayAnimationPart(name, loop);
        }

        public void ChangeTeam(int teamId)
        {
            _teamId = teamId;
        }

        public void ChangeTeam(TeamManager.Team team)
        {
            ChangeTeam((int)team);
        }

        public bool IsAlly(int teamId)
        {
            return _teamId == teamId;
        }

        /// <summary>Whether the actor's center lies within the circle (x and y only).</summary>
        public bool InsideCircle(Vector3 position, float radius)
        {
            // Z is dropped. Example: center (3, 4, 9), position (0, 0, 0), radius 5: 3² + 4² = 25,
            // which is at most 25, so the actor is inside.
            Vector2 d = (Vector2)(CenterPosition - position);
            return d.sqrMagnitude <= radius * radius;
        }

        public void SetActiveHealthBar(bool active)
        {
            if (_healthBar != null)
            {
                _healthBar.SetActive(active);
            }
        }

        public void SetActiveLOS(bool active)
        {
            if (_lineOfSight != null)
            {
                _lineOfSight.SetActive(active);
            }
        }

        public void SetActiveGraphic(bool active)
        {
            // Uses the field, not GraphicTransform, so without a graphic transform nothing is
            // hidden, rather than the whole actor.
            if (_graphicTransform != null)
            {
                _graphicTransform.gameObject.SetActive(active);
            }
        }

        public T GetState<T>() where T : State
        {
            return (T)GetState(typeof(T));
        }

        private State GetState(Type type)
        {
            // One component per state type: the first request adds it, and later ones return the
            // same component to be entered again.
            var state = (State)GetComponent(type);
            if (state == null)
            {
                state = (State)gameObject.AddComponent(type);
            }

            return state;
        }

        public bool IsCurrentState(Type type)
        {
            // Compares exact types, so a subclass of the given state does not match.
            return _currentState != null && type != null && _currentState.GetType() == type;
        }

        public void ChangeState<T>() where T : State
        {
            ChangeState(typeof(T));
        }

        public void ChangeState(ClassTypeReference state)
        {
            ChangeState(state.Type);
        }

        /// <summary>Exits the current state and enters the given one, unless transitions are locked.</summary>
        public void ChangeState(Type type)
        {
            // Locked transitions and null types are ignored without notice, and the caller cannot
            // tell.
            if (LockStateTransitions || type == null)
            {
                return;
            }

            var next = GetState(type);
            // The old state exits before the new one is initialized and entered. Changing to the
            // current type exits and re-enters the same component.
            if (_currentState != null)
            {
                _currentState.Exit();
            }

            _currentState = next;
            // Initialize runs on every entry, not just the first.
            next.Initialize(this);
            next.Enter();
        }

        public void BackToDefaultState()
        {
            // A reference with no type chosen counts as none.
            if (_defaultState != null && _defaultState.Type != null)
            {
                ChangeState(_defaultState.Type);
            }
            else
            {
                ChangeToEmptyState();
            }
        }

        public void ChangeToEmptyState()
        {
            // Also respects the lock, so a locked actor keeps its current state.
            if (LockStateTransitions)
            {
                return;
            }

            if (_currentState != null)
            {
                _currentState.Exit();
            }

            // With no state, Update executes none until ChangeState is called.
            _currentState = null;
        }
    }
}
