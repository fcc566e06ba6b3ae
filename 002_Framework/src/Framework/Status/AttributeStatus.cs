/*
 * Status that applies one attribute modifier to the actor it sits under for its duration, and
 * tints that actor while it executes. StartStatus finds the actor among the parents and adds the
 * modifier with this status as its source. End removes every modifier from that source and resets
 * the tint to white.
 */
using UnityEngine;
using Framework.Attributes;
using Framework.Character;
using LanrarixGames.Attributes;

namespace Framework.Status {
    public class AttributeStatus : BaseStatus {
        [SerializeField]
        private ModifierData _mod;

        private Actor _actor;
        private Color _color;

        public float Value {
            get {
                return _mod.Value;
            }
        }

        public AttributeModType ModType {
            get {
                return _mod.ModType;
            }
        }

        public ModifierData Mod {
            get {
                return _mod;
            }
        }

        #region BASE STATUS METHODS
        protected override void Awake() {
            base.Awake();
            // Marks the modifier as coming from this status so it can be identified later.
            _mod.Modifier.Source = this;
        }

        public override void StartStatus() {
            base.StartStatus();

            _actor = GetComponentInParent<Actor>();
            if (_actor != null) {
                _actor.Attribute.AddModifier(_mod.AttributeName, _mod.Modifier, this);
                _color = ColorValue.WHITE;

                // Slow and attack-speed debuffs tint cyan; anything else tints white.
                if (HasTag(StatusTag.SLOW_MS) || HasTag(StatusTag.DEBUFF_ATKSPEED)) {
                    _color = ColorValue.CYAN;
                }
            }
        }

        protected override void End() {
            base.End();

            if (_actor != null) {
                _actor.Attribute.RemoveModifiersFromSource(this);
                _actor.AnimationEngine.SetTintColor(ColorValue.WHITE);
            }
        }

        public override void Execute() {
            base.Execute();

            if (_actor != null) {
                _actor.AnimationEngine.SetTintColor(_color);
            }
        }
        #endregion
    }
}
