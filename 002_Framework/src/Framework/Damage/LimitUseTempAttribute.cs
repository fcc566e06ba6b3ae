using Framework.Attributes;
using Framework.Character;
using UnityEngine;

namespace Framework.Damage
{
    /// <summary>
    /// Temporary modifiers for a limited number of hits: each of the next _useNumber hits after a
    /// Reset adds AttackerTemp to the attacker and DefenderTemp to the defender for that one
    /// calculation. None are left until the first Reset.
    /// </summary>
    public class LimitUseTempAttribute : BaseDamageEffect
    {
        [SerializeField]
        private ModifierData _attackerTemp;

        [SerializeField]
        private ModifierData _defenderTemp;

        [SerializeField]
        [Range(1, 10)]
        private int _useNumber = 1;

        private int _usesLeft;

        public ModifierData AttackerTemp { get { return _attackerTemp; } set { _attackerTemp = value; } }

        public ModifierData DefenderTemp { get { return _defenderTemp; } set { _defenderTemp = value; } }

        private void Awake()
        {
            ApplyingOrder = HitApplyingOrder.BEFORE;
        }

        public void Reset()
        {
            _usesLeft = _useNumber;
        }

        public override void Apply(Actor attacker, Actor defender)
        {
            if (_usesLeft <= 0)
            {
                return;
            }

            _usesLeft--;
            if (_attackerTemp != null && _attackerTemp.Modifier != null)
            {
                defender.DamageCalculator.AddAttackerTemporaryModifier(_attackerTemp.AttributeName, _attackerTemp.Modifier);
            }

            if (_defenderTemp != null && _defenderTemp.Modifier != null)
            {
                defender.DamageCalculator.AddDefenderTemporaryModifier(_defenderTemp.AttributeName, _defenderTemp.Modifier);
            }
        }
    }
}
