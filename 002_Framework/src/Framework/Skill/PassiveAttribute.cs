/*
 * Passive skill that adds each configured modifier to the caster's attributes when cast and
 * removes the same modifier instances on exit.
 */
using UnityEngine;

using Framework.Attributes;

namespace Framework.Skill {
    public class PassiveAttribute : PassiveSkill {
        [SerializeField]
        private ModifierData[] _mods;

        public ModifierData[] Mods {
            get {
                return _mods;
            }
        }

        protected override void OnCasting() {
            base.OnCasting();

            if (_mods != null) {
                foreach (var mod in _mods) {
                    Caster.Attribute.AddModifier(mod.AttributeName, mod.Modifier);
                }
            }
        }

        protected override void OnExit() {
            base.OnExit();

            if (_mods != null) {
                foreach (var mod in _mods) {
                    // Removal is looked up by AttributeName, so that name must not change between
                    // cast and exit, or removal targets a different attribute.
                    Caster.Attribute.RemoveModifier(mod.AttributeName, mod.Modifier);
                }
            }
        }
    }
}
