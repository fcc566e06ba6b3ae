/*
 * During Awake, marks each damage type in _damageTypes as immune on this object's
 * DamageCalculator. RequireComponent makes the editor add that calculator, so GetComponent finds
 * it.
 */
using Framework.Damage;
using UnityEngine;

namespace Framework.Util
{
    [RequireComponent(typeof(DamageCalculator))]
    public class SetImmuneDamage : MonoBehaviour
    {
        [SerializeField] private DamageType[] _damageTypes;

        private void Awake()
        {
            var damageCalculator = GetComponent<DamageCalculator>();
            for (int i = 0; i < _damageTypes.Length; i++)
            {
                damageCalculator.SetImmuneDamageType(_damageTypes[i], true);
            }
        }
    }
}
