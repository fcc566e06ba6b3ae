/*
 * Scales a set of attribute modifiers on the caster by how many in-sight allies are at or below a
 * health fraction. OnCasting records each modifier's starting value. OnExecuting recounts allies
 * each tick, then attaches or rescales the modifiers. OnExit detaches them and restores the
 * recorded values. The base-value array is shared by all three, so OnCasting must run before the
 * other two.
 */
using Framework.Attributes;
using UnityEngine;

namespace Framework.Skill
{
    public class BuffOnAlliesHealthThreshold : BaseSkill
    {
        [SerializeField] 
        [Range(0f, 1f)] 
        private float _allyHealthThreshold;

        [SerializeField]
        private ModifierData[] _modData;

        private bool _active;
        private int _currentBuffStack;
        /// <summary>
        /// Starting value of each modifier, index-aligned with _modData; the stacked value is
        /// always computed from these rather than from the current, already-scaled value.
        /// </summary>
        private float[] _baseModValues;

        public ModifierData[] ModifierData => _modData;
        
        protected override void OnCasting()
        {
            base.OnCasting();

            _baseModValues = new float[_modData.Length];

            for (var i = 0; i < _baseModValues.Length; ++i)
            {
                _baseModValues[i] = _modData[i].Modifier.Value;
            }
        }

        protected override void OnExecuting()
        {
            base.OnExecuting();

            var numAlliesBelowThreshold = 0;
            
            // Count current numbers of allies below threshold
            for (int i = 0; i < Caster.TargetFinder.InSightAllies.Count; i++)
            {
                var actor = Caster.TargetFinder.InSightAllies[i];

                if (actor != null && actor.Health != null && actor.Health.CurrentHealthPercentage <= _allyHealthThreshold)
                {
                    numAlliesBelowThreshold++;
                }
            }

            // Add new buff if and only if have new amount of allies below threshold
            if (numAlliesBelowThreshold > 0 && numAlliesBelowThreshold != _currentBuffStack)
            {
                // Only a changed, non-zero count acts here: with a base of 0.1 and 3 allies the
                // value becomes 0.3, and a later drop to 2 rewrites it to 0.2.
                _currentBuffStack = numAlliesBelowThreshold;

                for (var i = 0; i < _baseModValues.Length; ++i)
                {
                    // Modifiers are attached only on first activation; after that the same objects
                    // stay registered and only their values change, so they are not added twice.
                    if (!_active)
                    {
                        Caster.Attribute.AddModifier(_modData[i].AttributeName, _modData[i].Modifier, this);
                    }
                    
                    _modData[i].Modifier.Value = _baseModValues[i] * (numAlliesBelowThreshold);
                }

                _active = true;
            }

            // If no allies below threshold, remove all modifiers
            if (numAlliesBelowThreshold == 0 && _active)
            {
                // Clearing the stack ensures the next non-zero count differs from it and
                // re-attaches the modifiers.
                _active = false;
                _currentBuffStack = 0;
                
                for (var i = 0; i < _baseModValues.Length; ++i)
                {
                    Caster.Attribute.RemoveModifier(_modData[i].AttributeName, _modData[i].Modifier);
                }
            }
        }

        protected override void OnExit()
        {
            base.OnExit();

            _active = false;
            _currentBuffStack = 0;

            // Values go back to their base, so the next cast captures the same base again.
            for (var i = 0; i < _baseModValues.Length; ++i)
            {
                Caster.Attribute.RemoveModifier(_modData[i].AttributeName, _modData[i].Modifier);
                _modData[i].Modifier.Value = _baseModValues[i];
            }
        }
    }
}
