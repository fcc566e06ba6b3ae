using Framework.Character;
using UnityEngine;

namespace Framework.Damage
{
    /// <summary>Deals its damage to a defender; true when the hit landed.</summary>
    public abstract class BaseDamageDealer : MonoBehaviour
    {
        public abstract bool DealDamage(Actor attacker, Actor defender, int sourceSkillId);

        public abstract bool DealDamage(Actor attacker, Actor defender, int sourceSkillId, out bool lastHit);

        public abstract bool DealDamage(Actor attacker, Actor defender, int sourceSkillId, out bool lastHit, out bool crit);

        /// <summary>A hit that comes from no skill.</summary>
        public bool DealDamage(Actor attacker, Actor defender)
        {
            return DealDamage(attacker, defender, -1);
        }
    }
}
