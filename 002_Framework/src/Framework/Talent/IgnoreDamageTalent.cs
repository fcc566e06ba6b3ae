/*
 * Holds settings for an ignore-damage talent: a health threshold from 0 to 1, a damage type, a hit
 * count from 1 to 10 defaulting to 3, and a duration from 0 to 10 seconds defaulting to 5.
 */
using Framework.Character;
using Framework.Damage;
using TelraNor.EventSystem;
using UnityEngine;

namespace Framework.Talent
{
    public class IgnoreDamageTalent : BaseTalent
    {
        [SerializeField]
        [Range(0, 1)]
        private float _healthThreshold;

        [SerializeField]
        private DamageType _damageType;

        [SerializeField]
        [Range(1, 10)]
        private int _maxHitNumber = 3;

        [SerializeField]
        [Range(0, 10)]
        private float _duration = 5f;

        private void OnEnable()
        {
            // While enabled, OnHit is subscribed to "hit", which passes the attacker, a target id
            // and a skill id; OnDisable unsubscribes it.
            Messenger.AddListener<Actor, int, int>("hit", OnHit);
        }

        private void OnDisable()
        {
            Messenger.RemoveListener<Actor, int, int>("hit", OnHit);
        }

        public override void Begin()
        {
            base.Begin();
        }

        private void OnHit(Actor attacker, int targetId, int skillId)
        {
            
        }
    }
}
