/*
 * On Begin, adds the serialized modifier to the DamageSource of every unlocked non-normal skill
 * that has a DamageDealer, including inactive children. It also registers the optional damage
 * effect with that dealer.
 */
using Framework.Attributes;
using Framework.Character;
using Framework.Damage;
using Framework.Item;
using Framework.Skill;
using UnityEngine;

namespace Framework.Talent
{
    public class SkillDamageTalent : BaseTalent
    {
        [SerializeField]
        private ModifierData _modData;

        [SerializeField]
        private BaseDamageEffect _damageEffect;

        public override void Begin()
        {
            base.Begin();
            foreach (var actor in Players)
            {
                foreach (var skill in actor.SkillEngine.AllSkills)
                {
                    // normal attack is not included
                    if (skill.Id != -1 && !skill.IsLocked)
                    {
                        var damageDealer = skill.GetComponentInChildren<DamageDealer>(true);
                        if (damageDealer != null)
                        {
                            if (_damageEffect != null)
                            {
                                // The same effect instance goes to every matching dealer for every
                                // player.
                                damageDealer.AddEffect(_damageEffect);
                            }
                            damageDealer.DamageSource.AddModifier(_modData.Modifier);
                        }
                    }
                }
            }
        }
    }
}
