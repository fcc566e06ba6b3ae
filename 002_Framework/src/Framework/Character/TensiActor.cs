/*
 * Runs a boss that fights with two minions. As the first phase it only enters TensiPhase1State on
 * initialization. Otherwise Update watches its health. At the summon threshold it summons a fire
 * minion and an ice minion once. At each lower buff threshold it freezes itself and both minions
 * and calls them to its position. As each minion arrives, the boss takes that minion's buff status
 * and releases it, and the boss resumes once both have arrived. When the boss dies, both minions
 * are forced into their death state.
 */
using UnityEngine;
using Framework.Attributes;
using LanrarixGames.EventSystem;
using LanrarixGames.Pooling;
using LanrarixGames.UI;
using LanrarixGames.Util;
using static Framework.Skill.Summon;

namespace Framework.Character
{
    public class TensiActor : Actor
    {
        [SerializeField]
        private bool _firstPhase;
        [SerializeField]
        private float _summonHealthPercentage = 0.5f;
        [SerializeField]
        private float _buffHealthPercentageGap = 0.08f;
        [SerializeField]
        private GameObject _summonEffect;
        [SerializeField]
        private MinionPrefab _fireMinionPrefab;
        [SerializeField]
        private MinionPrefab _iceMinionPrefab;
        [SerializeField]
        private GameObject _fireBuffStatus;
        [SerializeField]
        private GameObject _iceBuffStatus;
        [SerializeField]
        private GameObject _buffEffect;

        /// <summary>
        /// Health fraction at or below which the next callback of the minions starts; it is not
        /// serialized and always starts at 0.5.
        /// </summary>
        private float _currentBuffHealthPercentage = 0.5f;
        private Actor _fireMinion;
        private Actor _iceMinion;
        /// <summary>
        /// _summonMinions makes summoning happen once, _callbackMinions is true during a callback,
        /// and _buffFire and _buffIce record which minion has arrived in it.
        /// </summary>
        private bool _summonMinions;
        private bool _callbackMinions;
        private bool _buffFire;
        private bool _buffIce;

        public TensiActor()
        {
        }

        public override void Initialize()
        {
            base.Initialize();

            if (_firstPhase)
            {
                ChangeState<TensiPhase1State>();
            }
            else
            {
                _summonMinions = false;
                _callbackMinions = false;

                _buffIce = false;
                _buffFire = false;
            }
        }

        protected override void Update()
        {
            base.Update();

            // While the boss is dead this runs every frame, keeping AI off and the death state set
            // on each minion it still references.
            if (Die)
            {
                if (_fireMinion != null)
                {
                    _fireMinion.EnableAI = false;
                    _fireMinion.ChangeState<ActorDeathState>();
                }

                if (_iceMinion != null)
                {
                    _iceMinion.EnableAI = false;
                    _iceMinion.ChangeState<ActorDeathState>();
                }
            }
            else if (_firstPhase == false)
            {
                // The thresholds are checked with else-if, so summoning and a callback never start
                // in the same frame; with the defaults both are 0.5, so if health is still at or
                // below half next frame the callback starts then.
                if (_summonMinions == false && Health.CurrentHealthPercentage <= _summonHealthPercentage)
                {
                    _summonMinions = true;

                    AnimationEngine.ChangeSkin("set 0");

                    _fireMinion = Summon(_fireMinionPrefab);
                    _iceMinion = Summon(_iceMinionPrefab);

                    // Half a second after summoning, a message carrying this actor and 1.0 is
                    // broadcast.
                    LeanTween.delayedCall(0.5f, () =>
                     {
                         Messenger.Broadcast<Actor, float>("cide", this, 1.0f);
                     });
                }else if(_callbackMinions == false && Health.CurrentHealthPercentage <= _currentBuffHealthPercentage)
                {
                    _callbackMinions = true;

                    // With the defaults, the first callback moves the threshold from 0.5 to 0.42
                    // and the next from 0.42 to 0.34; the clamp keeps it between 0 and the summon
                    // percentage.
                    _currentBuffHealthPercentage = Mathf.Clamp(_currentBuffHealthPercentage - _buffHealthPercentageGap, 0.0f, _summonHealthPercentage);

                    // Boss and minions turn invincible and idle in an empty state while the
                    // minions walk back, and minion skills and statuses are cancelled.
                    Health.Invincible = true;
                    ChangeToEmptyState();

                    _fireMinion.Health.Invincible = true;
                    _fireMinion.ChangeToEmptyState();
                    _fireMinion.SkillEngine.InterrupAllSkills();
                    _fireMinion.StatusEngine.ClearAllStatus();

                    _iceMinion.Health.Invincible = true;
                    _iceMinion.ChangeToEmptyState();
                    _iceMinion.SkillEngine.InterrupAllSkills();
                    _iceMinion.StatusEngine.ClearAllStatus();
                }

                if (_callbackMinions)
                {
                    var pos = CachedTransform.position;
                    _fireMinion.MovementEngine.MoveTo(pos);
                    _iceMinion.MovementEngine.MoveTo(pos);

                    if(_buffFire == false)
                    {
                        if (_fireMinion.CachedTransform.position.Compare(pos))
                        {
                            // Each buff is granted once per callback; the flag stops a second
                            // status being added while the other minion is still walking.
                            _buffFire = true;

                            StatusEngine.AddStatus(gameObject, gameObject.GetInstanceID(), _fireBuffStatus);

                            _fireMinion.Health.Invincible = false;
                            _fireMinion.BackToDefaultState();

                            PoolFactory.Spawn(_buffEffect, pos, Quaternion.identity);
                        }
                    }

                    if(_buffIce == false)
                    {
                        if (_iceMinion.CachedTransform.position.Compare(pos))
                        {
                            _buffIce = true;

                            StatusEngine.AddStatus(gameObject, gameObject.GetInstanceID(), _iceBuffStatus);

                            _iceMinion.Health.Invincible = false;
                            _iceMinion.BackToDefaultState();

                            PoolFactory.Spawn(_buffEffect, pos, Quaternion.identity);
                        }
                    }

                    // Clearing all three flags ends the callback and lets the next lower threshold
                    // start another one.
                    if(_buffIce && _buffFire)
                    {
                        _buffIce = false;
                        _buffFire = false;
                        _callbackMinions = false;

                        Health.Invincible = false;
                        BackToDefaultState();
                    }
                }
            }
        }

        /// <summary>
        /// Spawns a pooled minion at the boss's position and gives it the boss's team, health bar
        /// sprite, movement bound and facing, with attributes set from the prefab's setter; returns
        /// null if the object has no Actor.
        /// </summary>
        private Actor Summon(MinionPrefab prefab)
        {
            var go = PoolFactory.Spawn(prefab.Prefab, CachedTransform.position, Quaternion.identity);

            var actor = go.GetComponent<Actor>();
            if (actor != null)
            {
                if (prefab.AttributeSetter != null)
                {
                    prefab.AttributeSetter.SetAttributes(actor, this);
                }

                actor.ChangeTeam(TeamId);
                actor.HPBarSprite = HPBarSprite;
                actor.MovementEngine.MovementBound = MovementEngine.MovementBound;
                actor.MovementEngine.SyncGraphicDirection(MovementEngine.FacingDirection);

                var minionComp = go.GetComponent<Character.Minion>();
                if (minionComp != null)
                {
                    minionComp.Master = this;
                    minionComp.SummonSkillId = 3;
                }
            }

            return actor;
        }
    }
}
