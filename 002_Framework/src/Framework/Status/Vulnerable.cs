/*
 * Makes the parent actor take more damage while the status runs. On start it adds a PercentAdd
 * modifier to its "dmg receive mul" attribute, and End removes it. Awake marks the status as
 * negative.
 */
using TelraNor.Attributes;
using Framework.Character;

using UnityEngine;

namespace Framework.Status
{
    public class Vulnerable : BaseStatus
    {
        // increase receive damage percentage
        [SerializeField]
        private float _receiveMoreDamagePercentage;

        /// <summary>
        /// Other code can set the percentage, but it is copied into the modifier only in
        /// StartStatus, so set it before the status starts.
        /// </summary>
        public float ReceiveMoreDamagePercentage
        {
            get
            {
                return _receiveMoreDamagePercentage;
            }
            set
            {
                _receiveMoreDamagePercentage = value;
            }
        }

        private AttributeModifier _mod;
        private Actor _actor;

        protected override void Awake()
        {
            base.Awake();
            IsNegative = true;
            // The modifier is built once in Awake; each start gives it the current percentage.
            _mod = new AttributeModifier(_receiveMoreDamagePercentage, AttributeModType.PercentAdd, this);
        }

        public override void StartStatus()
        {
            base.StartStatus();
            _actor = GetComponentInParent<Actor>();
            if (_actor != null)
            {
                _mod.Value = _receiveMoreDamagePercentage;
                _actor.Attribute.AddModifier("dmg receive mul", _mod, this);
            }
        }
        
        protected override void End()
        {
            base.End();
            if (_actor != null)
            {
                // Removal uses the same _mod instance that StartStatus added, so that object must
                // stay the same between start and End.
                _actor.Attribute.RemoveModifier("dmg receive mul", _mod);
            }
        }
    }
}
