/*
 * When the defender carries a debuff, adds the serialized modifier to the "attack" attribute as a
 * temporary attacker modifier in the defender's damage calculation; defenders without a debuff are
 * left unchanged.
 */
namespace Framework.Damage
{
	using Framework.Character;
	using LanrarixGames.Attributes;
	using LanrarixGames.CollectionHelper;
	using UnityEngine;

    public class DamageOnDebuffTarget : BaseDamageEffect
    {
        [SerializeField]
        private AttributeModifier _mod;
        // protect data
        public AttributeModifier Mod { get { return _mod; } }
        private void Awake()
        {
            ApplyingOrder = HitApplyingOrder.BEFORE;
        }
        public override void Apply(Actor attacker,Actor defender)
        {
            if (defender.StatusEngine.IsDebuff())
            {
                defender.DamageCalculator.AddAttackerTemporaryModifier("attack", _mod);
            }
        }
    }
}
