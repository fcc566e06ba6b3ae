using System;
using System.Collections.Generic;
using Framework.Character;
using LanrarixGames.EventSystem;
using UnityEngine;

namespace Framework.Status
{
    /// <summary>
    /// The statuses on one actor. AddStatus spawns the status prefab under the actor and starts
    /// it, unless the engine is locked, the actor is immune to its class, or it is negative while
    /// negative statuses are ignored (forced skips these checks). A source may stack a status up
    /// to its MaxStack, all sources up to its MaxGlobalStack; past that the oldest one restarts.
    /// Broadcasts "ast" and "rst" (actor object, status).
    /// </summary>
    public class StatusEngine
    {
        private readonly Actor _actor;
        private readonly List<BaseStatus> _statuses = new List<BaseStatus>();
        private readonly HashSet<Type> _immune = new HashSet<Type>();

        public StatusEngine(Actor actor)
        {
            _actor = actor;
            NegativeStatusDurationMul = 1f;
        }

        public bool IsLocked { get; set; }

        public bool IgnoreNegativeStatus { get; set; }

        public float NegativeStatusDurationMul { get; set; }

        public BaseStatus AddStatus(GameObject source, int sourceId, GameObject prefab)
        {
            return AddStatus(source, sourceId, prefab, false);
        }

        public BaseStatus AddStatus(GameObject source, int sourceId, GameObject prefab, bool forced)
        {
            var template = prefab.GetComponent<BaseStatus>();
            if (!forced && (IsLocked || _actor.Die || IsImmune(template.GetType()) || (IgnoreNegativeStatus && template.IsNegative)))
            {
                return null;
            }

            var sameSource = _statuses.FindAll(s => s.Prefab == prefab && s.SourceId == sourceId);
            if (sameSource.Count >= Math.Max(1, template.MaxStack))
            {
                sameSource[0].ResetDuration();
                return sameSource[0];
            }

            var all = _statuses.FindAll(s => s.Prefab == prefab);
            if (template.MaxGlobalStack > 0 && all.Count >= template.MaxGlobalStack)
            {
                all[0].ResetDuration();
                return all[0];
            }

            var status = PoolFactory.Spawn(prefab, _actor.transform).GetComponent<BaseStatus>();
            status.Prefab = prefab;
            status.SourceGameObject = source;
            status.SourceId = sourceId;
            // A status may mark itself negative when it wakes (Vulnerable), and its parts may read
            // the source when enabled (StatusDamageAdapter): check again, and enable them again.
            if (!forced && IgnoreNegativeStatus && status.IsNegative)
            {
                PoolFactory.Despawn(status.gameObject);
                return null;
            }

            status.gameObject.SetActive(false);
            status.gameObject.SetActive(true);
            status.Engine = this;
            status.DurationMultiplier = status.IsNegative ? NegativeStatusDurationMul : 1f;
            _statuses.Add(status);
            foreach (var placement in status.GetComponents<BaseStatusPlacement>())
            {
                placement.Place();
            }

            status.StartStatus();
            Messenger.Broadcast("ast", _actor.gameObject, status);
            return status;
        }

        public void AddStatuses(GameObject source, int sourceId, IEnumerable<GameObject> prefabs)
        {
            foreach (var prefab in prefabs)
            {
                AddStatus(source, sourceId, prefab, false);
            }
        }

        internal void Remove(BaseStatus status)
        {
            if (_statuses.Remove(status))
            {
                Messenger.Broadcast("rst", _actor.gameObject, status);
            }
        }

        private void Clear(Predicate<BaseStatus> match, bool forced)
        {
            if (IsLocked && !forced)
            {
                return;
            }

            foreach (var status in _statuses.FindAll(match))
            {
                status.Stop();
            }
        }

        /// <summary>Stops every status given with this source id.</summary>
        public void ClearStatuses(int sourceId, bool forced = false)
        {
            Clear(s => s.SourceId == sourceId, forced);
        }

        public void ClearStatuses<T>(bool forced = false) where T : BaseStatus
        {
            Clear(s => s is T, forced);
        }

        public void ClearAllStatus()
        {
            Clear(s => true, true);
        }

        public bool HasStatus(Type type)
        {
            return _statuses.Exists(s => type.IsInstanceOfType(s));
        }

        public bool HasStatus<T>() where T : BaseStatus
        {
            return HasStatus(typeof(T));
        }

        public bool HasStatusWithTag(StatusTag tag)
        {
            return _statuses.Exists(s => s.HasTag(tag));
        }

        /// <summary>True while a negative status is on the actor.</summary>
        public bool IsDebuff()
        {
            return _statuses.Exists(s => s.IsNegative);
        }

        public void SetImmune<T>(bool immune) where T : BaseStatus
        {
            if (immune)
            {
                _immune.Add(typeof(T));
            }
            else
            {
                _immune.Remove(typeof(T));
            }
        }

        private bool IsImmune(Type type)
        {
            foreach (var t in _immune)
            {
                if (t.IsAssignableFrom(type))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
