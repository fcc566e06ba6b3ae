/*
 * Initializes a minion's attributes from its master's. SetAttributes first copies the master's
 * whole attribute set, scaled by a global percentage and optionally skipping ignored keys. It then
 * overwrites the base value of each listed attribute with the master's value times that entry's
 * own percentage. Because this second pass runs last, per-entry modifiers win over the bulk copy.
 */
using UnityEngine;

using LanrarixGames.Util;
using LanrarixGames.Attributes;
using Framework.Character;
using LanrarixGames.Inspector;

namespace Framework.Attributes {
    public class MinionAttributePercentage : BaseMinionAttributeSetter {
        [SerializeField]
        [Range(0f, 1f)]
        private float _globalPercentage = 1f;

        [SerializeField]
        private MinionAttributeModifier[] _mods;

        /// <summary>
        /// Keys listed here are skipped both by the bulk copy and by the per-entry modifiers.
        /// </summary>
        [SerializeField]
        private Keyword[] _ignoreKeys;

        public MinionAttributeModifier[] Modifiers {
            get {
                return _mods;
            }
        }

        #region PUBLIC METHODS
        public override void SetAttributes(Actor minion, Actor master) {
            if (master != null && minion.Attribute != null) {
                if (_ignoreKeys != null) {
                    minion.Attribute.Copy(master.Attribute, _ignoreKeys, _globalPercentage);
                } else {
                    minion.Attribute.Copy(master.Attribute, _globalPercentage);
                }
            }

            if (master != null && _mods != null) {
                foreach (var mod in _mods) {
                    if (IsIgnore(mod.ModifierName)) {
                        continue;
                    }

                    // Example: a master value of 200 with Percentage 0.5 sets the minion's base
                    // value to 100; Percentage may go up to 10, so a minion can exceed its master.
                    var value = master.Attribute.GetAttributeValue(mod.ModifierName) * mod.Percentage;

                    if (minion != null && minion.Attribute != null) {
                        minion.Attribute.SetBaseValue(mod.ModifierName, value);
                    }
                }
            }
        }
        #endregion

        #region PRIVATE METHODS
        /// <summary>
        /// Linear scan comparing each keyword by its string form; returns false when no ignore list
        /// is set.
        /// </summary>
        private bool IsIgnore(string key) {
            if (_ignoreKeys == null) {
                return false;
            }

            for (int i = 0; i < _ignoreKeys.Length; i++) {
                var ignoreKey = (string)_ignoreKeys[i];

                if (ignoreKey == key) {
                    return true;
                }
            }

            return false;
        }
        #endregion

        [System.Serializable]
        public class MinionAttributeModifier {
            public Keyword ModifierName;

            [Range(0f, 10f)]
            public float Percentage;
        }
    }
}
