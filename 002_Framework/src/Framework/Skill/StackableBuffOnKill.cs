/*
 * Keeps one modifier attached to the caster from cast to exit and raises its value with each kill,
 * resetting it when no kill happens for a while. OnKill grows the stack and restarts the timer.
 * OnExecuting advances the timer each frame and zeroes the stack once _duration passes. OnExit
 * zeroes everything and detaches the modifier.
 */
using LanrarixGames.EventSystem;
using Framework.Character;
using Framework.Attributes;
using UnityEngine;

namespace Framework.Skill
{
    public class StackableBuffOnKill : BaseSkill
    {
        [SerializeField] 
        [Range(1, 30)] 
        private int _maxStack = 20;

        [SerializeField]
        [Range(0f, 10f)] 
        private float _duration;
        
        [SerializeField] 
        [Range(0f, 1f)] 
        private float _buffPercentage;

        [SerializeField]
        private ModifierData _buffData;

        private int _currentStack;
        private bool _active;
        private float _timer;
        
        public float ActiveDuration
        {
            get => _duration;
            set => _duration = value;
        }

        public override void UnityEnable()
        {
            base.UnityEnable();
            
            Messenger.AddListener<Actor, Actor, int>("killby", OnKill);
        }
        
        public override void UnityDisable()
        {
            base.UnityDisable();
            
            Messenger.RemoveListener<Actor, Actor, int>("killby", OnKill);
        }

        private void OnKill(Actor target, Actor attacker, int skillId)
        {
            // At the cap a kill returns before resetting the timer, so the buff lapses _duration
            // after the kill that reached the cap.
            if (IsLocked || attacker != Caster || _currentStack >= _maxStack)
            {
                return;
            }

            _active = true;
            _timer = 0f;

            _currentStack++;
            _buffData.Modifier.Value = _currentStack * _buffPercentage;
        }

        protected override void OnCasting()
        {
            base.OnCasting();
            
            // Attached once here; later changes only rewrite Modifier.Value, so the attribute sees
            // each new stack without being re-added.
            Caster.Attribute.AddModifier(_buffData.AttributeName, _buffData.Modifier);
        }

        protected override void OnExecuting()
        {
            base.OnExecuting();

            if (_active)
            {
                _timer += Time.deltaTime;

                if (_timer >= _duration)
                {
                    _active = false;
                    _timer = 0f;
                    _currentStack = 0;
                    // Expiry zeroes the value but leaves the modifier attached, ready for the next
                    // kill.
                    _buffData.Modifier.Value = 0f;
                }
            }
        }

        protected override void OnExit()
        {
            base.OnExit();
            _active = false;
            _timer = 0f;
            _currentStack = 0;
            _buffData.Modifier.Value = 0f;
            Caster.Attribute.RemoveModifier(_buffData.AttributeName, _buffData.Modifier);
        }
    }
}
