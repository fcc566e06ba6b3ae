/*
 * Skill that applies a set of status prefabs, either to the caster alone or to in-sight enemies or
 * allies filtered by id, tag and radius. Casting stops and blocks the caster's movement. The
 * statuses are applied at one of three points: at once when there is no casting animation, at cast
 * start when there is an animation but no event name, or when the named Spine event fires during
 * the casting animation. Execution ends when the casting animation completes. On exit, movement is
 * unblocked unless a status still requires the block, and the caster returns to its default state
 * unless it has Rage.
 */
using LanrarixGames.Inspector;
using LanrarixGames.Util;
using Framework.Character;
using Framework.Status;
using Spine;
using UnityEngine;
using Event = Spine.Event;
using LanrarixGames.Attributes;

namespace Framework.Skill
{
    public class Buff : BaseSkill, IBuffDuration
    {
        [SerializeField]
        private string _eventName;

        [SerializeField]
        private GameObject _effect;

        [SerializeField]
        private bool _selfBuff;

        [SerializeField]
        [HideConditional("_selfBuff", false)]
        private int _targetNumber = 1;

        [SerializeField]
        [HideConditional("_selfBuff", false)]
        private bool _targetEnemy;

        [SerializeField]
        private float _radius;

        [SerializeField]
        private bool _usingTagFilter;

        [SerializeField]
        [Tag]
        private string _tag;

        [SerializeField]
        private bool _usingIdFilter;

        [SerializeField]
        [HideConditional("_usingIdFilter", true)]
        private int _targetId;

        [SerializeField]
        private GameObject[] _statuses;

        [SerializeField]
        private LayerMask _targetMask;

        /// <summary>
        /// Resolved once in UnityStart; it stays null when the animation engine has no event with
        /// that name, and in that case OnBuff is never subscribed.
        /// </summary>
        private EventData _eventData;

        public GameObject[] Statuses
        {
            get { return _statuses; }
        }

        public override void UnityStart()
        {
            base.UnityStart();

            _eventData = Caster.AnimationEngine.FindEvent(_eventName);
            if (_eventData != null)
            {
                Caster.AnimationEngine.SubcribeEvent(OnBuff);
            }
        }

        protected override void OnCasting()
        {
            base.OnCasting();

            Caster.MovementEngine.IsMoving = false;
            Caster.MovementEngine.BlockMovement = true;

            // With no casting animation there is nothing to wait for, so the buff is applied and
            // execution ends in the same call.
            if (!CastingAnimation.IsNotEmpty())
            {
                Buffing();
                IsExecuting = false;
                return;
            }

            // With an animation but no event name, the statuses are applied now and the animation
            // only plays out.
            if (!_eventName.IsNotEmpty())
            {
                Buffing();
            }
        }

        protected override void OnExecuting()
        {
            base.OnExecuting();

            // EnsureSetAnimation starts the non-looping cast animation if needed; execution ends
            // only once that animation reports complete.
            if (CastingAnimation.IsNotEmpty() && Caster.AnimationEngine.EnsureSetAnimation(CastingAnimation, false))
            {
                if (Caster.AnimationEngine.IsCurrentAnimationComplete) IsExecuting = false;
            }
        }

        protected override void OnExit()
        {
            base.OnExit();

            // Movement stays blocked while another status tagged BLOCK_MOVEMENT is active.
            if (!Caster.StatusEngine.HasStatusWithTag(StatusTag.BLOCK_MOVEMENT))
            {
                Caster.MovementEngine.BlockMovement = false;
            }

            if (!Caster.StatusEngine.HasStatus<Rage>())
            {
                Caster.BackToDefaultState();
            }
        }

        public GameObject GetStatus(int index)
        {
            // Out-of-range indexes return null instead of throwing.
            if (index < 0 || index >= _statuses.Length)
            {
                return null;
            }

            return _statuses[index];
        }

        private void Buffing()
        {
            if (_effect != null)
            {
                PoolFactory.Spawn(_effect, transform.position, Quaternion.identity);
            }

            if (_selfBuff)
            {
                Caster.StatusEngine.AddStatuses(Caster.gameObject, gameObject.GetInstanceID(), _statuses);
            }
            else
            {
                // _targetEnemy picks the caster's in-sight enemies, otherwise its in-sight allies.
                var actors = _targetEnemy ? Caster.TargetFinder.InSightEnemy : Caster.TargetFinder.InSightAllies;
                foreach (var actor in actors)
                {
                    if (actor != null)
                    {
                        // When the caster appears in the list it always receives the statuses and
                        // skips the id, tag and radius filters.
                        if (actor == Caster)
                        {
                            actor.StatusEngine.AddStatuses(Caster.gameObject, gameObject.GetInstanceID(), _statuses);
                            continue;
                        }

                        if (_usingIdFilter && actor.Id != _targetId)
                            continue;

                        if (_usingTagFilter && !actor.CompareTag(_tag))
                            continue;

                        var sqrDist = Vector3.SqrMagnitude(Caster.CachedTransform.position - actor.CachedTransform.position);
                        // Squared distances avoid a square root: with radius 3 the limit is 9, so
                        // an actor offset by (2,2) has sqrDist 8 and is buffed.
                        if (sqrDist > _radius * _radius)
                            continue;

                        actor.StatusEngine.AddStatuses(Caster.gameObject, gameObject.GetInstanceID(), _statuses);
                    }
                }
            }
        }

        private void OnBuff(TrackEntry trackEntry, Event e)
        {
            // The buff applies only during execution, only for the resolved event, and only while
            // the casting animation is playing, so events from other animations do nothing.
            if (!IsExecuting) return;
            if (_eventData != e.data) return;
            if (!Caster.AnimationEngine.IsPlaying(CastingAnimation)) return;
            Buffing();
        }

        public void BuffDuration(float percentage)
        {
            foreach (var status in _statuses)
            {
                var baseStatus = status.GetComponent<BaseStatus>();
                // Changes each status prefab's duration in place: percentage 0.5 turns 4 into 6,
                // and repeated calls compound.
                baseStatus.Duration += baseStatus.Duration * percentage;
            }
        }
    }
}
