/*
 * Skill task that spawns each configured minion prefab Amount times at random points inside a
 * local bound. The bound is placed around the caster or a custom pivot, and each point is clamped
 * to the caster's movement bound. Each spawned actor gets its attributes from the optional setter,
 * a lifetime when Duration is positive, the caster's team, the LOS layer and the caster's movement
 * bound. Its surface state targets the caster's own layer when _targetAllies is set. Begin
 * finishes all spawning in one call and marks the task completed.
 */
using LanrarixGames.Util;
using Framework;
using UnityEngine;
using Framework.Character;
using static Framework.Skill.Summon;
using LanrarixGames.Inspector;
using Spine;
using Event = Spine.Event;

namespace Framework.Tasks
{
    public class SpawnSurface : SkillTask
    {
        [SerializeField]
        private GameObject _summonEffect;

        [SerializeField]
        private MinionPrefab[] _monsterPrefabs;

        [SerializeField]
        private bool _targetAllies;

        [SerializeField]
        private Transform _customPivot;

        [SerializeField]
        private Bound2D _localBound;

        /// <summary>
        /// Duration is set from outside; zero or less leaves the spawned actor's lifetime
        /// unchanged.
        /// </summary>
        public float Duration { get; set; }

        public override void Begin()
        {
            base.Begin();

            foreach (var prefab in _monsterPrefabs)
            {
                for (int i = 0; i < prefab.Amount; i++)
                {
                    // The random offset from _localBound is added to the pivot's position, or to
                    // the caster's position when no pivot is set.
                    var spawnPoint = MathUtils.RandomPointInBound2D(_localBound) + (_customPivot == null ? Caster.CachedTransform.position : _customPivot.position);
                    spawnPoint = MathUtils.Bound2D(spawnPoint, Caster.MovementEngine.MovementBound, 0, 0, 0, 0);

                    if (_summonEffect != null)
                    {
                        PoolFactory.Spawn(_summonEffect, spawnPoint, Quaternion.identity);
                    }

                    var go = PoolFactory.Spawn(prefab.Prefab, spawnPoint, Quaternion.identity);
                    Actor actor = go.GetComponent<Actor>();
                    if (actor != null)
                    {
                        if (prefab.AttributeSetter != null)
                        {
                            prefab.AttributeSetter.SetAttributes(actor, Caster);
                        }

                        if (Duration > 0)
                        {
                            // A positive Duration is written as the lifetime, which relies on the
                            // spawned actor being a LifeTimeActor.
                            var lifeTimeActor = actor as LifeTimeActor;
                            lifeTimeActor.LifeTime = Duration;
                        }

                        actor.ChangeTeam(Caster.TeamId);
                        actor.gameObject.layer = LayerMask.NameToLayer("LOS");
                        var surfaceIdleState = actor.GetState<StatusSurfaceIdleState>();
                        // Without _targetAllies the surface keeps its default mask; with it, the
                        // mask covers only the caster's own layer.
                        surfaceIdleState.UsingCustomMask = _targetAllies;
                        if (_targetAllies)
                            surfaceIdleState.CustomMask = LayerMask.GetMask(LayerMask.LayerToName(Caster.gameObject.layer));
                        // This later layer assignment is the value that remains on the actor.
                        actor.gameObject.layer = Constants.LAYER_LOS;
                        actor.MovementEngine.MovementBound = Caster.MovementEngine.MovementBound;
                    }
                }
            }

            IsCompleted = true;
        }
    }
}
