/*
 * Applies one hit to the defender. Queued temporary modifiers go onto both attribute groups for
 * this call only. Death, invincibility and immune damage types reject the hit, then an evasion
 * roll can. Surviving hits get damage that is crit-scaled, reduced by armor or antimagic and
 * scaled by the defender's receive multiplier before health is lowered. The finally block removes
 * the temporary modifiers on every exit path, including early returns.
 */
using System.Collections.Generic;
using Framework.Attributes;
using Framework.Character;
using LanrarixGames.Attributes;
using LanrarixGames.EventSystem;
using LanrarixGames.Util;

namespace Framework.Damage
{
    /// <summary>
    /// Turns a damage source into lost health on its actor (a component beside it). The attacker's temporary modifiers
    /// (added by damage effects before the hit) count for the next calculation only.
    /// Broadcasts "crit" (attacker, defender), "dtd" (attacker, defender, damage, source),
    /// "damresult" (attacker, defender, damage, skill id), "hit" (attacker, defender's instance id, skill id) and, on the killing hit, "killby"
    /// (defender, attacker, skill id).
    /// </summary>
    public class DamageCalculator : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// Example: Value 50 plus 0.1 of a 200 max health is 70, a crit makes 140, and 40 armor on
        /// a physical hit gives 140 × 100 / 140 = 100.
        /// </summary>
        private const float CritMultiplier = 2f;

        private readonly HashSet<DamageType> _immuneTypes = new HashSet<DamageType>();
        private readonly List<KeyValuePair<string, AttributeModifier>> _attackerTemp = new List<KeyValuePair<string, AttributeModifier>>();
        private readonly List<KeyValuePair<string, AttributeModifier>> _defenderTemp = new List<KeyValuePair<string, AttributeModifier>>();

        public void SetImmuneDamageType(DamageType type, bool immune)
        {
            if (immune)
            {
                _immuneTypes.Add(type);
            }
            else
            {
                _immuneTypes.Remove(type);
            }
        }

        public void AddAttackerTemporaryModifier(string key, AttributeModifier modifier)
        {
            _attackerTemp.Add(new KeyValuePair<string, AttributeModifier>(key, modifier));
        }

        /// <summary>A modifier on this calculator's actor, for the next calculation only.</summary>
        public void AddDefenderTemporaryModifier(string key, AttributeModifier modifier)
        {
            _defenderTemp.Add(new KeyValuePair<string, AttributeModifier>(key, modifier));
        }

        private static float Attribute(AttributeGroup group, string key, float fallback)
        {
            return group != null && group.HasAttribute(key) ? group.GetAttributeValue(key) : fallback;
        }

        public bool CalculateDamage(Actor defender, Actor attacker, DamageSource source, out bool lastHit, out bool crit)
        {
            lastHit = false;
            crit = false;
            var attackerGroup = attacker != null ? attacker.Attribute : null;
            // Both queues are copied and emptied before any check, so a rejected or evaded hit
            // still uses up the modifiers queued for it.
            var temp = _attackerTemp.ToArray();
            _attackerTemp.Clear();
            var defenderTemp = _defenderTemp.ToArray();
            _defenderTemp.Clear();
            if (attackerGroup != null)
            {
                foreach (var pair in temp) attackerGroup.AddModifier(pair.Key, pair.Value);
            }

            foreach (var pair in defenderTemp) defender.Attribute.AddModifier(pair.Key, pair.Value);

            try
            {
                // Early returns leave lastHit and crit false.
                if (defender.Die || defender.Health.Invincible || _immuneTypes.Contains(source.Type))
                {
                    return false;
                }

                var defenderGroup = defender.Attribute;
                // Evasion is read as a probability, 0 when missing; CannotEvade skips the roll
                // entirely.
                if (!source.CannotEvade && MathUtils.RandomBoolean(Attribute(defenderGroup, "evasion", 0f)))
                {
                    return false;
                }

                float damage = source.Value + source.DamageHealthPercentage * defender.Health.MaxHealth;
                if (attackerGroup != null && MathUtils.RandomBoolean(Attribute(attackerGroup, "crit", 0f)))
                {
                    crit = true;
                    damage *= CritMultiplier;
                    Messenger.Broadcast("crit", attacker, defender);
                }

                if (source.Type == DamageType.PHYSICAL)
                {
                    // Armor 100 halves physical damage; negative armor counts as 0, so it never
                    // raises damage.
                    damage *= 100f / (100f + System.Math.Max(0f, Attribute(defenderGroup, "armor", 0f)));
                }
                else if (source.Type == DamageType.MAGIC)
                {
                    // Antimagic 0.25 removes a quarter of magic damage. RAW damage takes neither
                    // reduction.
                    damage *= 1f - Attribute(defenderGroup, "antimagic", 0f);
                }

                damage *= Attribute(defenderGroup, "dmg receive mul", 1f);
                // The clamp keeps an antimagic above 1 or a negative multiplier from healing the
                // defender.
                damage = System.Math.Max(0f, damage);

                int skillId = source.SourceSkillId;
                Messenger.Broadcast("dtd", attacker, defender, damage, source);
                defender.Health.CurrentHealth -= damage;
                Messenger.Broadcast("damresult", attacker, defender, damage, skillId);
                Messenger.Broadcast("hit", attacker, defender.gameObject.GetInstanceID(), skillId);
                // Die is read after health drops, so lastHit marks the killing blow only.
                if (defender.Die)
                {
                    lastHit = true;
                    Messenger.Broadcast("killby", defender, attacker, skillId);
                }
                else if (!source.CannotHurt && MathUtils.RandomBoolean(Attribute(attackerGroup, "hurt chance", 0f)))
                {
                    defender.IsHurt = true;
                }

                return true;
            }
            finally
            {
                if (attackerGroup != null)
                {
                    foreach (var pair in temp) attackerGroup.RemoveModifier(pair.Key, pair.Value);
                }

                foreach (var pair in defenderTemp) defender.Attribute.RemoveModifier(pair.Key, pair.Value);
            }
        }
    }
}
