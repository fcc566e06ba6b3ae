using System.Collections.Generic;
using UnityEngine;

namespace Framework.Attributes
{
    /// <summary>
    /// Keeps the base attributes its actor started with, so a pooled actor whose attributes were
    /// changed in one life (by a master, a talent) starts the next one with them again.
    /// </summary>
    [DisallowMultipleComponent]
    public class ActorAttributeUpdater : MonoBehaviour, IAttributeUpdater
    {
        private readonly Dictionary<string, float> _baseValues = new Dictionary<string, float>();
        private AttributeGroup _attributeGroup;

        private void Awake()
        {
            OnSubcribe(GetComponent<AttributeGroup>());
        }

        /// <summary>Takes the group's base values as the ones to restore.</summary>
        public void OnSubcribe(AttributeGroup attributeGroup)
        {
            _attributeGroup = attributeGroup;
            _baseValues.Clear();
            foreach (var key in attributeGroup.Keys)
            {
                _baseValues[key] = attributeGroup.GetAttributeBaseValue(key);
            }
        }

        public void UpdateAttributes(AttributeGroup attributeGroup)
        {
            foreach (var pair in _baseValues)
            {
                attributeGroup.SetBaseValue(pair.Key, pair.Value);
            }
        }

        public void Reset()
        {
            UpdateAttributes(_attributeGroup);
        }
    }
}
