/*
 * A skill that summons minions and revives them in groups. Casting summons from the prefab list
 * either at once or when the caster's casting animation reaches a named Spine event. Living
 * minions are tracked by instance id, and an "hzero" message for one of those ids moves that
 * minion to the dead list. The first death starts a timer, and when it reaches _duration every
 * minion on the dead list is reset and tracked again.
 */
using UnityEngine;
using System.Collections.Generic;
using LanrarixGames.EventSystem;
using LanrarixGames.Pooling;
using LanrarixGames.Util;

namespace Framework.Skill
{
    public class KillAllMaster : BaseSkill
    {
        /// <summary>
        /// Here this only sets the starting capacity of the minion lists and is exposed through
        /// LimitMinionNumber.
        /// </summary>
        [Range(1, 100)]
        [SerializeField]
        private int _limitMinionNumber = 1;
        [SerializeField]
        private bool _pooling = true;
        [SerializeField]
        private Summon.MinionPrefab[] _monsterPrefabs;
        [SerializeField]
        private float _duration;
        [SerializeField]
        private bool _killExistingMinions;
        [SerializeField]
        private GameObject _summonEffect;
        /// <summary>
        /// Area, relative to the caster's position, in which spawn points are picked at random.
        /// </summary>
        [SerializeField]
        private Bound2D _localBound;
        [SerializeField]
        private string _eventName;

        private Spine.EventData _summonEventData;

        /// <summary>
        /// _minions holds living summoned minions and _minionIds mirrors their instance ids so
        /// OnMinionDie can drop unrelated messages quickly; _deadMinions holds those waiting to be
        /// revived.
        /// </summary>
        private List<Character.Actor> _minions;
        private HashSet<int> _minionIds;
        private List<Character.Actor> _deadMinions;
        private int _dieCount;
        private bool _startTimer;
        private float _timer;

        public KillAllMaster()
        {
        }

        public List<Character.Actor> Minions { get { return _minions; } }
        public int LimitMinionNumber { get { return _limitMinionNumber; } }

        public override void UnityEnable()
        {
            base.UnityEnable();
            Messenger.AddListener<int>("hzero", OnMinionDie);
        }

        public override void UnityDisable()
        {
            base.UnityDisable();
            Messenger.RemoveListener<int>("hzero", OnMinionDie);
        }

        public override void UnityAwake()
        {
            base.UnityAwake();
            _minions = new List<Character.Actor>(_limitMinionNumber);
            _deadMinions = new List<Character.Actor>(_limitMinionNumber);
            _minionIds = new HashSet<int>();

            if (_pooling)
            {
                foreach(var prefab in _monsterPrefabs)
                {
                    if(prefab != null)
                    {
                        PoolFactory.WarmPool(prefab.Prefab, 1);
                    }
                }
            }
        }

        public override void UnityStart()
        {
            base.UnityStart();

            // Without a matching event no handler is subscribed, and OnCasting summons immediately
            // instead.
            _summonEventData = Caster.AnimationEngine.FindEvent(_eventName);
            if (_summonEventData != null)
            {
                Caster.AnimationEngine.SubcribeEvent(OnSummon);
            }
        }

        /// <summary>
        /// Example with three minions and _duration 5: the first dies, moves to the dead list and
        /// starts the timer; a second dying two seconds later joins it; at five seconds both are
        /// revived. If instead all three die first, the live list empties, the dead list is cleared
        /// and none is revived.
        /// </summary>
        private void OnMinionDie(int id)
        {
            if(_minionIds.Contains(id) == false)
            {
                return;
            }

            for (int i = _minions.Count - 1; i >= 0; --i)
            {
                var minion = _minions[i];
                if (minion.gameObject.GetInstanceID() == id)
                {
                    ++_dieCount;
                    _minionIds.Remove(minion.gameObject.GetInstanceID());
                    _minions.RemoveAt(i);
                    _deadMinions.Add(minion);

                    break;
                }
            }

            if (_dieCount == 1)
            {
                _startTimer = true;
            }

            // Minions that became inactive without a matching death message are dropped from
            // tracking but not added to the dead list.
            for (int i = _minions.Count - 1; i >= 0; --i)
            {
                var minion = _minions[i];
                if(minion.gameObject.activeInHierarchy == false)
                {
                    _minionIds.Remove(minion.gameObject.GetInstanceID());
                    _minions.RemoveAt(i);
                }
            }

            if(_minions.Count == 0)
            {
                _minions.Clear();
                _minionIds.Clear();
                _deadMinions.Clear();
            }
        }

        protected override void OnCasting()
        {
            base.OnCasting();

            if(_killExistingMinions)
            {
                // Ids are removed before health is set to zero, so any "hzero" these kills raise
                // is ignored and they are not revived.
                for(int i = _minions.Count - 1; i >= 0; --i)
                {
                    var minion = _minions[i];
                    if(minion != null)
                    {
                        _minionIds.Remove(minion.gameObject.GetInstanceID());
                        minion.Health.CurrentHealth = 0.0f;
                    }
                }

                _minions.Clear();
                _minionIds.Clear();
            }

            // Resetting the count makes the next death after this cast start the timer.
            _dieCount = 0;

            // Movement stays blocked through the cast; OnExit lifts it only if no status tagged
            // BLOCK_MOVEMENT is on the caster.
            Caster.MovementEngine.BlockMovement = true;

            // With no casting animation, or no summon event on the skeleton, there is nothing to
            // wait for, so summoning happens now and the skill ends.
            if (CastingAnimation.IsNotEmpty() == false)
            {
                Summoning();
                IsExecuting = false;
            }
            else if(_summonEventData == null)
            {
                Summoning();
                IsExecuting = false;
            }
        }

        /// <summary>
        /// With a casting animation, the skill ends once the animation engine reports that
        /// animation set and complete.
        /// </summary>
        protected override void OnExecuting()
        {
            base.OnExecuting();

            if (CastingAnimation.IsNotEmpty() && Caster.AnimationEngine.EnsureSetAnimation(CastingAnimation, false) && Caster.AnimationEngine.IsCurrentAnimationComplete)
            {
                IsExecuting = false;
            }
        }

        protected override void OnExit()
        {
            base.OnExit();

            if(Caster.StatusEngine.HasStatusWithTag(Status.StatusTag.BLOCK_MOVEMENT) == false)
            {
                Caster.MovementEngine.BlockMovement = false;
            }

            Caster.AnimationEngine.ChangeAnimation("idle", true);
        }

        /// <summary>
        /// Spawns prefab.Amount instances of each prefab at a random point in _localBound offset by
        /// the caster's position, passed through MathUtils.Bound2D with the caster's movement
        /// bound. DespawnOnDeath is cleared because RebirthAll resets dead minions in place, and
        /// monster-team minions join GameManager.AllEnemies.
        /// </summary>
        private void Summoning()
        {
            foreach (var prefab in _monsterPrefabs)
            {
                for (int i = 0; i < prefab.Amount; ++i)
                {
                    var instantiatePos = MathUtils.RandomPointInBound2D(_localBound) + Caster.CachedTransform.position;
                    instantiatePos = MathUtils.Bound2D(instantiatePos, Caster.MovementEngine.MovementBound);
                    if (_summonEffect != null)
                    {
                        PoolFactory.Spawn(_summonEffect, instantiatePos, Quaternion.identity);
                    }

                    var go = PoolFactory.Spawn(prefab.Prefab, instantiatePos, Quaternion.identity);

                    var actor = go.GetComponent<Character.Actor>();
                    if (actor != null)
                    {
                        if (prefab.AttributeSetter != null)
                        {
                            prefab.AttributeSetter.SetAttributes(actor, Caster);
                        }

                        actor.ChangeTeam(Caster.TeamId);
                        actor.HPBarSprite = Caster.HPBarSprite;

                        actor.GetState<Character.ActorDeathState>().DespawnOnDeath = false;
                        actor.MovementEngine.MovementBound = Caster.MovementEngine.MovementBound;

                        _minions.Add(actor);
                        _minionIds.Add(go.GetInstanceID());

                        if (actor.TeamId == (int)Character.TeamManager.Team.monster)
                        {
                            GameManager.AllEnemies.Add(go);
                        }

                        var minionComp = go.GetComponent<Character.Minion>();
                        if(minionComp != null)
                        {
                            minionComp.Master = Caster;
                            minionComp.SummonSkillId = Id;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The handler receives every animation event of the caster, so only the summon event
        /// during the casting animation triggers summoning.
        /// </summary>
        private void OnSummon(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            if (_summonEventData != e.data || Caster.AnimationEngine.IsPlaying(CastingAnimation) == false)
            {
                return;
            }

            Summoning();
        }

        /// <summary>
        /// Needs an ActorPooling component on each dead minion; its Reset brings the minion back,
        /// and the minion is tracked again.
        /// </summary>
        private void RebirthAll()
        {
            _startTimer = false;
            _dieCount = 0;
            _timer = 0.0f;

            for (int i = 0; i < _deadMinions.Count; ++i)
            {
                var minion = _deadMinions[i];
                if (minion != null)
                {
                    _minions.Add(minion);
                    _minionIds.Add(minion.gameObject.GetInstanceID());
                    minion.GetComponent<Framework.Character.ActorPooling>().Reset();
                }
            }

            _deadMinions.Clear();
        }

        /// <summary>
        /// Counts time only after the first death; the timer restarts at zero after each revival.
        /// </summary>
        private void Update()
        {
            if (_startTimer)
            {
                _timer += Time.deltaTime;
                if (_timer >= _duration)
                {
                    RebirthAll();
                }
            }
        }
    }
}
