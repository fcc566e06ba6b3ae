/*
 * Attaches a StatusDamageEffect to each non-null player's normal-attack DamageDealer, set up with
 * this talent's status prefab and chance.
 */
using Framework.Character;
using Framework.Damage;
using UnityEngine;

namespace Framework.Talent
{
    public class AttackStatusTalent : BaseTalent
    {
        [SerializeField]
        private GameObject _statusPrefab;

        [SerializeField]
        private float _chance;

        /// <summary>
        /// Unlike most talents here, this does not call base.Begin, which is empty in BaseTalent.
        /// </summary>
        public override void Begin()
        {
            foreach (var actor in Players)
            {
                if (actor != null)
                {
                    var skillSlot = actor.SkillEngine.GetSkillById(-1);
                    DamageDealer damageDealer = skillSlot.GetComponentInChildren<DamageDealer>();
                    StatusDamageEffect statusEffect = damageDealer.gameObject.AddComponent<StatusDamageEffect>();
                    statusEffect.StatusPrefab = _statusPrefab;
                    statusEffect.Chance = _chance;
                    damageDealer.AddEffect(statusEffect);
                }
            }
        }
    }
}
