/*
 * Gives each non-null player's normal attack (skill id -1) an AttributeDamageEffect that carries
 * this talent's chance. The effect is added as a component on that attack's DamageDealer object
 * and registered with the dealer.
 */
using UnityEngine;
using Framework.Damage;
using Framework.Item;
using Framework.Attributes;
using Framework.Character;
using TelraNor.Attributes;
using Framework.Skill;
using TelraNor.EventSystem;
using Framework.Status;

namespace Framework.Talent
{
    public class ArmorPiercingTalent : BaseTalent
    {
        /// <summary>
        /// A fraction from 0 to 1, passed unchanged to each effect.
        /// </summary>
        [Range(0, 1)]
        [SerializeField]
        private float _chance;

        public override void Begin()
        {
            base.Begin();
            foreach (var actor in Players)
            {
                if (actor != null)
                {
                    var skillSlot = actor.SkillEngine.GetSkillById(-1);
                    var damageDealer = skillSlot.GetComponentInChildren<DamageDealer>();
                    // A new component is made on every call, so running Begin twice puts a second
                    // effect on the same dealer.
                    var armorPiercing = damageDealer.gameObject.AddComponent<AttributeDamageEffect>();
                    armorPiercing.Attacker = actor;
                    armorPiercing.Chance = _chance;
                    damageDealer.AddEffect(armorPiercing);
                }
            }
        }
    }
}
