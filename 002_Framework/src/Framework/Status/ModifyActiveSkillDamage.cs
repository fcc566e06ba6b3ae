/*
 * Adds an AttributeModifier to the DamageSource of the DamageDealer found under each of the
 * actor's skills with ids 0, 1 and 2. End removes the modifier from those same skills. Skills with
 * no DamageDealer below them are skipped.
 */
using LanrarixGames.Attributes;
using LanrarixGames.Core;
using Framework.Character;
using Framework.Damage;
using Framework.Skill;
using UnityEngine;

namespace Framework.Status
{
    public class ModifyActiveSkillDamage : BaseStatus
    {
        [SerializeField] private AttributeModifier _mod;

        private Actor _actor;

        public override void StartStatus()
        {
            base.StartStatus();

            _actor = GetComponentInParent<Actor>();
            if (_actor != null)
            {
                // The bound is inclusive, so this covers exactly three skills. Each id must
                // resolve to a skill, because its result is used without a null check.
                for (int skillId = 0; skillId <= 2; skillId++)
                {
                    // GetComponentInChildren returns the first DamageDealer in the skill's
                    // hierarchy, so only one dealer per skill gets the modifier.
                    var damageDealer = _actor.SkillEngine.GetSkillById(skillId).GetComponentInChildren<DamageDealer>();
                    if (damageDealer != null)
                    {
                        damageDealer.DamageSource.AddModifier(_mod);
                    }
                }
            }
        }

        protected override void End()
        {
            base.End();

            if (_actor != null)
            {
                // Mirrors StartStatus so that removal targets the same three skills.
                for (int skillId = 0; skillId <= 2; skillId++)
                {
                    var damageDealer = _actor.SkillEngine.GetSkillById(skillId).GetComponentInChildren<DamageDealer>();
                    if (damageDealer != null)
                    {
                        damageDealer.DamageSource.RemoveModifier(_mod);
                    }
                }
            }
        }
    }
}
