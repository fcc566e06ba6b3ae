/*
 * Attaches each configured modifier to the caster while its health is at or below that entry's
 * fraction, and removes it once health rises above. Entries are independent, so with thresholds
 * 0.5 and 0.25 a caster at 0.2 carries both buffs.
 */
using System;
using Framework.Attributes;
using UnityEngine;

namespace Framework.Skill
{
    public class BuffOnHealthThreshold : BaseSkill
    {
        [Serializable]
        public class BuffThreshold
        {
            [SerializeField]
            [Range(0f, 1f)]
            private float _healthThreshold;

            [SerializeField]
            private ModifierData _modData;
            
            public float HealthThreshold => _healthThreshold;
            public ModifierData ModData => _modData;
            /// <summary>
            /// Tracks whether this entry's modifier is currently attached, so each crossing adds or
            /// removes it once rather than on every tick.
            /// </summary>
            public bool Active { get; set; }
        }

        [SerializeField]
        private BuffThreshold[] _buffThresholds;

        public BuffThreshold[] BuffThresholds => _buffThresholds;

        protected override void OnExecuting()
        {
            base.OnExecuting();

            for (var i = 0; i < _buffThresholds.Length; ++i)
            {
                var thresholdData = _buffThresholds[i];
                
                if (Caster.Health.CurrentHealthPercentage <= thresholdData.HealthThreshold && !thresholdData.Active)
                {
                    thresholdData.Active = true;
                    // Passing this as the source lets OnExit clear every attached entry in a
                    // single call.
                    Caster.Attribute.AddModifier(thresholdData.ModData.AttributeName, thresholdData.ModData.Modifier, this);
                }

                if (Caster.Health.CurrentHealthPercentage > thresholdData.HealthThreshold && thresholdData.Active)
                {
                    thresholdData.Active = false;
                    Caster.Attribute.RemoveModifier(thresholdData.ModData.AttributeName, thresholdData.ModData.Modifier);
                }
            }
        }

        protected override void OnExit()
        {
            base.OnExit();
            
            Caster.Attribute.RemoveModifiersFromSource(this);

            foreach (var thresholdData in _buffThresholds)
            {
                // Flags are cleared after removal so the next execution re-attaches any buff that
                // still applies.
                thresholdData.Active = false;
            }
        }
    }
}
