/*
 * Status that bundles several sub-statuses. Awake copies its own duration, duration-ignore flag
 * and stack limits into each sub-status template. StartStatus adds each template to the owning
 * actor under this status's source and keeps the runtime instances so IncreaseDuration can extend
 * them. End clears every status the actor holds under this SourceId.
 */
using Framework.Character;
using LanrarixGames.EventSystem;
using LanrarixGames.Inspector;
using UnityEngine;
using LanrarixGames;

namespace Framework.Status
{
    public class CompositeStatus : BaseStatus
    {
        [SerializeField]
        private BaseStatus[] _subStatuses;

        private Actor _actor;
        private BaseStatus[] _runtimeStatuses;

        public BaseStatus[] SubStatuses { get { return _subStatuses; } }

        protected override void Awake()
        {
            base.Awake();

            // Slot i mirrors _subStatuses[i]; it stays null until StartStatus runs, or when
            // AddStatus returns no status.
            _runtimeStatuses = new BaseStatus[_subStatuses.Length];
            foreach (var subStatus in _subStatuses)
            {
                // The templates take this status's values, so the configured Duration must already
                // be final when Awake runs.
                subStatus.Duration = Duration;
                subStatus.IgnoreDuration = IgnoreDuration;
                subStatus.MaxStack = MaxStack;
                subStatus.MaxGlobalStack = MaxGlobalStack;
            }
        }

        public override void IncreaseDuration(float amount)
        {
            base.IncreaseDuration(amount);
            foreach (var subStatus in _runtimeStatuses)
            {
                if (subStatus != null)
                {
                    subStatus.IncreaseDuration(amount);
                }
            }
        }

        public override void StartStatus()
        {
            base.StartStatus();

            _actor = GetComponentInParent<Actor>();
            if (_actor != null)
            {
                for (int i = 0; i < _subStatuses.Length; i++)
                {
                    var subStatus = _subStatuses[i];
                    // Each sub-status is added unforced, under the same source object and id as
                    // the composite.
                    var runtimeStatus = _actor.StatusEngine.AddStatus(SourceGameObject, SourceId, subStatus.gameObject, false);
                    _runtimeStatuses[i] = runtimeStatus;

                    // The check matches the Zombie type exactly, not its subclasses, before
                    // broadcasting "shisc".
                    if (runtimeStatus != null && runtimeStatus.GetType() == typeof(Zombie))
                    {
                        Messenger.Broadcast("shisc");
                    }
                }
            }
        }

        protected override void End()
        {
            base.End();

            if (_actor != null)
            {
                // Removes every status on the actor registered with this SourceId, which covers
                // the runtime sub-statuses added in StartStatus.
                _actor.StatusEngine.ClearStatuses(SourceId, false);
            }
        }
    }
}
