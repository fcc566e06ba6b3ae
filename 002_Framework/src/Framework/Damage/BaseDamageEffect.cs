/*
 * Abstract base for effects that run when one actor hits another. Subclasses implement Apply, and
 * this class holds the shared trigger chance (0 to 1, default 1) and whether the effect applies
 * before or after the hit.
 */
using LanrarixGames.Inspector;
using Framework.Character;
using UnityEngine;

namespace Framework.Damage
{
    public abstract class BaseDamageEffect : MonoBehaviour
    {
        public enum HitApplyingOrder
        {
            BEFORE, AFTER
        }

        [SerializeField]
        [Range(0f, 1f)]
        private float _chance = 1;

        [HideInInspector]
        public HitApplyingOrder ApplyingOrder = HitApplyingOrder.AFTER;

        public float Chance
        {
            // The setter does not clamp; the Range attribute only limits values entered in the
            // inspector.
            get { return _chance; }
            set { _chance = value; }
        }

        public abstract void Apply(Actor attacker, Actor defender);
    }
}
