/*
 * Damage effect that adds a configured status prefab to the defender when a roll against Chance
 * succeeds. Awake warms a pool of six prefab instances when a prefab is set. Apply passes the
 * status, a source object and this object's instance id to the defender's status engine.
 */
using Framework.Character;
using Framework.Status;
using LanrarixGames.EventSystem;
using LanrarixGames.Inspector;
using LanrarixGames.Util;
using UnityEngine;
using Framework.Skill;
using Framework;

namespace Framework.Damage
{
    public class StatusDamageEffect : BaseDamageEffect
    {
        [SerializeField]
        private GameObject _statusPrefab;

        [SerializeField]
        private bool _forced = false;

        public GameObject StatusPrefab
        {
            get { return _statusPrefab; }
            set { _statusPrefab = value; }
        }

        private void Awake()
        {
            if (_statusPrefab != null)
            {
                PoolFactory.WarmPool(_statusPrefab, 6);
            }
        }

        public override void Apply(Actor attacker, Actor defender)
        {
            if (MathUtils.RandomBoolean(Chance))
            {
                // With no attacker, the effect's own GameObject is reported as the status source.
                var sourceGameObject = attacker != null ? attacker.gameObject : gameObject;
                // This effect's instance id serves as the source id, so statuses from one effect
                // share an id; _forced is passed through unchanged.
                defender.StatusEngine.AddStatus(sourceGameObject, gameObject.GetInstanceID(), _statusPrefab, _forced);
            }
        }
    }
}
