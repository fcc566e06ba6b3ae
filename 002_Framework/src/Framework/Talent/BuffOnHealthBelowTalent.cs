/*
 * Watches "hchange" messages for registered players and toggles a status when their health
 * fraction crosses a threshold. The status is added once on dropping to or below the threshold and
 * cleared on rising above it. A per-player flag stops the status from being added or cleared
 * twice.
 */
using Framework.Character;
using TelraNor.EventSystem;
using System.Collections.Generic;
using UnityEngine;

namespace Framework.Talent
{
    public class BuffOnHealthBelowTalent : BaseTalent
    {
        [Range(0, 1)]
        [SerializeField]
        private float _healthThreshold;

        [SerializeField]
        private GameObject _status;

        /// <summary>
        /// Maps a player's GameObject instance id to whether that player currently has the status
        /// from this talent.
        /// </summary>
        private Dictionary<int, bool> _buffDict;

        private void OnEnable()
        {
            Messenger.AddListener<int, float>("hchange", OnHealthChange);
        }

        private void OnDisable()
        {
            Messenger.RemoveListener<int, float>("hchange", OnHealthChange);
        }

        private void Awake()
        {
            _buffDict = new Dictionary<int, bool>(3);
        }

        public override void Begin()
        {
            base.Begin();
            foreach (var actor in Players)
            {
                // Every player starts without the buff; Add throws on a repeated id, so Begin
                // should run once.
                _buffDict.Add(actor.gameObject.GetInstanceID(), false);
            }
        }

        private void OnHealthChange(int id, float diff)
        {
            // Ignores health changes for objects that Begin did not register.
            if (!_buffDict.ContainsKey(id))
            {
                return;
            }
            foreach (var actor in Players)
            {
                if (actor != null && actor.gameObject.GetInstanceID() == id)
                {
                    // With a threshold of 0.3, a drop to 0.25 adds the status once, further drops
                    // add nothing, and a rise to 0.31 clears it; exactly 0.3 counts as below.
                    if (actor.Health.CurrentHealthPercentage <= _healthThreshold && !_buffDict[id])
                    {
                        actor.StatusEngine.AddStatus(gameObject, gameObject.GetInstanceID(), _status);
                        _buffDict[id] = true;
                    }
                    if (actor.Health.CurrentHealthPercentage > _healthThreshold && _buffDict[id])
                    {
                        // Clears by this talent's instance id, the same key given to AddStatus, on
                        // that one player's StatusEngine.
                        actor.StatusEngine.ClearStatuses(gameObject.GetInstanceID());
                        _buffDict[id] = false;
                    }
                    break;
                }
            }
        }
    }
}
