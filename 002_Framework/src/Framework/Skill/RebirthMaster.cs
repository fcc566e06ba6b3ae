/*
 * Runs a head actor's rebirth over a list of RebirthMinion legs, and kills the head as soon as
 * that list is empty. After _duration seconds of Update, it sends every remaining leg into
 * ActorRebirthState toward the head's position. When every leg reports ReachTarget, it spawns
 * _rebirthPrefab at the head. It copies AttributeGroup into that spawn, divides the base hp by the
 * leg count, and then zeroes the health of the legs and the head. Legs leave the list on an
 * "hzero" message carrying their instance id, or when they are destroyed, inactive or have no
 * Minion.
 */
using TelraNor.EventSystem;
using Framework.Character;
using Framework.Attributes;
using System.Collections.Generic;
using UnityEngine;

namespace Framework.Skill
{
    public class RebirthMaster : MonoBehaviour
    {
        /// <summary>
        /// SpawnHeadLegRebirth sets this to the caster's attributes. It is the template that the
        /// reborn actor copies.
        /// </summary>
        public AttributeGroup AttributeGroup { get; set; }

        [SerializeField] private GameObject _rebirthPrefab;
        /// <summary>
        /// Seconds counted in Update before the legs are called back. The count only advances while
        /// the head is alive and has legs.
        /// </summary>
        [SerializeField] private float _duration;
        private Actor _actor;
        private float _timer;
        private bool _ritual;
        private List<RebirthMinion> _rebirthMinions;

        private void Awake()
        {
            _actor = GetComponent<Actor>();
            _rebirthMinions = new List<RebirthMinion>(5);
            Messenger.AddListener<int>("hzero", OnHealthZero);
        }

        private void OnDestroy()
        {
            Messenger.RemoveListener<int>("hzero", OnHealthZero);
            _rebirthMinions.Clear();
        }

        public void AddMinion(RebirthMinion minion)
        {
            _rebirthMinions.Add(minion);
        }

        /// <summary>
        /// Restarts the countdown and the ritual whenever the object is enabled.
        /// </summary>
        public void OnEnable()
        {
            _ritual = false;
            _timer = 0f;
        }

        /// <summary>
        /// Removes at most one entry: the last one in the list whose game object matches the id.
        /// Null entries are skipped here; Update drops them instead.
        /// </summary>
        private void OnHealthZero(int id)
        {
            for (int i = _rebirthMinions.Count - 1; i >= 0; --i)
            {
                var minion = _rebirthMinions[i];
                if (minion == null) continue;

                if (id == minion.gameObject.GetInstanceID())
                {
                    _rebirthMinions.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Walks the list backwards so that RemoveAt never shifts an entry that has not been
        /// visited yet. Each leg is pointed at the head's position at the moment of the call.
        /// </summary>
        public void Rebirth()
        {
            for (int i = _rebirthMinions.Count - 1; i >= 0; --i)
            {
                var minion = _rebirthMinions[i];
                if (minion != null && minion.Minion != null)
                {
                    var state = minion.Minion.GetState<ActorRebirthState>();
                    state.RebirthPosition = _actor.CachedTransform.position;
                    minion.Minion.ChangeState<ActorRebirthState>();
                }
                else
                {
                    _rebirthMinions.RemoveAt(i);
                }
            }
        }

        private void Update()
        {
            if (_actor.Die) return;

            // Destroyed or deactivated legs are dropped first, so the count below reflects only
            // living legs.
            for (int i = _rebirthMinions.Count - 1; i >= 0; --i)
            {
                var minion = _rebirthMinions[i];
                if (minion == null || !minion.gameObject.activeInHierarchy)
                {
                    _rebirthMinions.RemoveAt(i);
                }
            }

            // If every leg died before the ritual or during it, the head dies instead of producing
            // a rebirth.
            if (_rebirthMinions.Count == 0)
            {
                _actor.Health.CurrentHealth = 0;
                return;
            }

            if (!_ritual)
            {
                _timer += Time.deltaTime;
                if (_timer >= _duration)
                {
                    _ritual = true;
                    Rebirth();
                }
            }
            else
            {
                // Null entries are skipped, so they never hold the ritual back.
                var allReachTargetState = true;
                for (int i = 0; i < _rebirthMinions.Count; i++)
                {
                    var minion = _rebirthMinions[i];
                    if (minion == null || minion.Minion == null)
                        continue;
                    
                    var state = minion.Minion.GetState<ActorRebirthState>();
                    if (!state.ReachTarget)
                    {
                        allReachTargetState = false;
                        break;
                    }
                }

                if (allReachTargetState)
                {
                    var rebirthAttributes = PoolFactory.Spawn<AttributeGroup>(_rebirthPrefab, _actor.CachedTransform.position);
                    rebirthAttributes.Copy(AttributeGroup);

                    var hp = rebirthAttributes.GetAttributeBaseValue("hp");
                    // Hp is divided by the legs still listed. For example, a base hp of 900 with 3
                    // legs left gives 300.
                    rebirthAttributes.SetBaseValue("hp", hp/_rebirthMinions.Count);

                    for (int i = 0; i < _rebirthMinions.Count; i++)
                    {
                        var minion = _rebirthMinions[i];
                        if (minion != null && minion.Minion != null)
                        {
                            minion.Minion.Health.CurrentHealth = 0;
                        }
                    }

                    // The legs and the head are zeroed in the same frame as the spawn, so the
                    // reborn actor replaces them all.
                    _actor.Health.CurrentHealth = 0;
                }
            }
        }
    }
}
