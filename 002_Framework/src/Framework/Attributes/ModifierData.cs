/*
 * Serializable pairing of an attribute name with one modifier; it exposes the modifier's value and
 * type so other components can read and rewrite them in place.
 */
using UnityEngine;

using LanrarixGames.Attributes;
using LanrarixGames.Inspector;

namespace Framework.Attributes {
    [System.Serializable]
    public class ModifierData {
        [SerializeField]
        private Keyword _attributeName;

        [SerializeField]
        private AttributeModifier _mod;

        public string AttributeNameStr { get; set; }
        public string AttributeName {
            get {
                // A name assigned at runtime overrides the serialized keyword; setting it back to
                // null restores the keyword.
                return AttributeNameStr == null ? (string)_attributeName : AttributeNameStr;
            }

            set {
                AttributeNameStr = value;
            }
        }

        public float Value {
            get {
                return _mod.Value;
            }

            set {
                _mod.Value = value;
            }
        }

        public AttributeModType ModType {
            get {
                return _mod.Type;
            }
        }

        public AttributeModifier Modifier {
            get {
                return _mod;
            }
        }
    }
}
