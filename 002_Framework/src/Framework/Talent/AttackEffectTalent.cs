/*
 * Registers the BaseDamageEffect found on this talent's own object with each player's
 * normal-attack DamageDealer, so every player shares that one effect instance.
 */
using Framework.Damage;
using UnityEngine;

namespace Framework.Talent
{
    public class AttackEffectTalent : BaseTalent
    {
        public override void Begin()
        {
            base.Begin();
            BaseDamageEffect effect = GetComponent<BaseDamageEffect>();
            foreach (var actor in Players)
            {
                var damageDealer = actor.SkillEngine.GetSkillById(-1).GetComponentInChildren<DamageDealer>();
                if (effect != null)
                {
                    damageDealer.AddEffect(effect);
                }
            }
        }
    }
}
