/*
 * Stores base values in a serialized list, and modifiers and listeners in dictionaries under the
 * same keys. Values are never cached: GetAttributeValue recomputes each one from the base and the
 * modifiers on every read. Each call that changes a base value, or that adds or removes a
 * modifier, ends in Notify. Notify recomputes that key and passes the result to the key's
 * listeners.
 */
using System;
using System.Collections.Generic;
using LanrarixGames.Attributes;
using UnityEngine;

namespace Framework.Attributes
{
    /// <summary>
    /// Named attributes (attack, hp, crit, speed, armor, evasion, antimagic, ...), each a base value
    /// changed by modifiers: (base + flat) * (1 + sum of PercentAdd) * each (1 + PercentMul).
    /// Listeners of a key hear its new value whenever it changes.
    /// </summary>
    public class AttributeGroup : MonoBehaviour
    {
        [Serializable]
        public class AttributeEntry
        {
            public string Key;
            public float BaseValue;
        }

        /// <summary>
        /// Unity serializes lists but not dictionaries, so the base values live here and Find scans
        /// them in order.
        /// </summary>
        [SerializeField]
        private List<AttributeEntry> _attributes = new List<AttributeEntry>();

        /// <summary>
        /// A key may have modifiers without a base entry, and its base then counts as 0. Lists
        /// emptied by removals stay in the map and add nothing.
        /// </summary>
        private readonly Dictionary<string, List<AttributeModifier>> _modifiers = new Dictionary<string, List<AttributeModifier>>();
        private readonly Dictionary<string, Action<float>> _listeners = new Dictionary<string, Action<float>>();

        /// <summary>
        /// With duplicate keys, only the first entry is ever read or written.
        /// </summary>
        private AttributeEntry Find(string key)
        {
            return _attributes.Find(a => a.Key == key);
        }

        public IEnumerable<string> Keys
        {
            // A fresh list, so callers can set base values, even for new keys, while looping over
            // it.
            get { return _attributes.ConvertAll(a => a.Key); }
        }

        public bool HasAttribute(string key)
        {
            return Find(key) != null;
        }

        public float GetAttributeBaseValue(string key)
        {
            var entry = Find(key);
            return entry == null ? 0f : entry.BaseValue;
        }

        public float GetAttributeValue(string key)
        {
            float value = GetAttributeBaseValue(key);
            List<AttributeModifier> mods;
            if (!_modifiers.TryGetValue(key, out mods))
            {
                return value;
            }

            // Flat modifiers add to the base before any percentage, whatever order they were added
            // in. Example: base 100, Flat +20, PercentAdd 0.1 and 0.2, PercentMul 0.5 gives 120 *
            // 1.3 * 1.5 = 234. Any type other than Flat or PercentAdd multiplies.
            float percentAdd = 0f;
            float percentMul = 1f;
            foreach (var mod in mods)
            {
                switch (mod.Type)
                {
                    case AttributeModType.Flat:
                        value += mod.Value;
                        break;
                    case AttributeModType.PercentAdd:
                        percentAdd += mod.Value;
                        break;
                    default:
                        percentMul *= 1f + mod.Value;
                        break;
                }
            }

            return value * (1f + percentAdd) * percentMul;
        }

        public void SetBaseValue(string key, float value)
        {
            var entry = Find(key);
            if (entry == null)
            {
                // An unknown key gets a new entry, so attributes can be added at run time.
                entry = new AttributeEntry { Key = key };
                _attributes.Add(entry);
            }

            entry.BaseValue = value;
            Notify(key);
        }

        public void AddModifier(string key, AttributeModifier modifier)
        {
            List<AttributeModifier> mods;
            if (!_modifiers.TryGetValue(key, out mods))
            {
                mods = new List<AttributeModifier>();
                _modifiers[key] = mods;
            }

            mods.Add(modifier);
            Notify(key);
        }

        /// <summary>Adds the modifier with the given owner, so RemoveModifiersFromSource can take it back.</summary>
        public void AddModifier(string key, AttributeModifier modifier, object source)
        {
            if (source != null)
            {
                // A null source keeps whatever Source the modifier already has.
                modifier.Source = source;
            }

            AddModifier(key, modifier);
        }

        public bool RemoveModifier(string key, AttributeModifier modifier)
        {
            List<AttributeModifier> mods;
            // Remove drops only the first matching occurrence; if nothing is removed, listeners
            // are not notified.
            if (_modifiers.TryGetValue(key, out mods) && mods.Remove(modifier))
            {
                Notify(key);
                return true;
            }

            return false;
        }

        public void RemoveModifiersFromSource(object source)
        {
            // Listeners called by Notify may add modifiers under a new key, so the loop runs over
            // a copy of the pairs.
            foreach (var pair in new List<KeyValuePair<string, List<AttributeModifier>>>(_modifiers))
            {
                if (pair.Value.RemoveAll(m => m.Source == source) > 0)
                {
                    Notify(pair.Key);
                }
            }
        }

        public void AddListener(string key, Action<float> listener)
        {
            Action<float> current;
            _listeners.TryGetValue(key, out current);
            _listeners[key] = current + listener;
            // The listener hears the current value at once, not only after the next change.
            listener(GetAttributeValue(key));
        }

        public void RemoveListener(string key, Action<float> listener)
        {
            Action<float> current;
            if (_listeners.TryGetValue(key, out current))
            {
                // Removing the last listener leaves a null delegate under the key, which Notify
                // checks for.
                _listeners[key] = current - listener;
            }
        }

        private void Notify(string key)
        {
            Action<float> listener;
            if (_listeners.TryGetValue(key, out listener) && listener != null)
            {
                listener(GetAttributeValue(key));
            }
        }

        /// <summary>Takes the other group's current values as this group's base values.</summary>
        public void Copy(AttributeGroup other)
        {
            Copy(other, null, 1f);
        }

        public void Copy(AttributeGroup other, float percentage)
        {
            Copy(other, null, percentage);
        }

        /// <summary>Copies every attribute but the ignored keys, scaled by the percentage.</summary>
        public void Copy(AttributeGroup other, Keyword[] ignoreKeys, float percentage)
        {
            foreach (var entry in other._attributes)
            {
                if (ignoreKeys != null && Array.Exists(ignoreKeys, k => (string)k == entry.Key))
                {
                    continue;
                }

                // Takes the other group's final value, modifiers included, and this group's own
                // modifiers still apply on top. Example: attack 100 with a 0.5 PercentAdd gives
                // 150, and percentage 0.5 sets base 75 here. Keys only this group has, and ignored
                // keys, keep their value.
                SetBaseValue(entry.Key, other.GetAttributeValue(entry.Key) * percentage);
            }
        }
    }
}
