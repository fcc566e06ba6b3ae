/*
 * Maps status effects to icon sprites from serialized entries that each list status types, tags
 * and one sprite. OnEnable flattens the entries into a type dictionary and a tag dictionary.
 * GetImage checks the status's exact runtime type first, then each of its tags in order, and
 * returns null when nothing matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TypeReferences;
using Framework.Status;

namespace Framework.UI
{
    [CreateAssetMenu(fileName = "StatusImageLookup", menuName = "UI/Status Image Lookup")]
    public class StatusImageLookup : ScriptableObject
    {
        [Serializable]
        class StatusImage
        {
            [ClassExtends(typeof(BaseStatus))]
            public ClassTypeReference[] Types;

            public StatusTag[] Tags;
            public Sprite Image;
        }
            
        [SerializeField]
        private StatusImage[] _statusImages;
        
        private Dictionary<Type, Sprite> _typeLookup;
        private Dictionary<StatusTag, Sprite> _tagLookup;

        private void OnEnable()
        {
            this._typeLookup = new Dictionary<Type, Sprite>(_statusImages.Length);
            this._tagLookup = new Dictionary<StatusTag, Sprite>(_statusImages.Length);

            foreach (var statusImage in _statusImages)
            {
                if (statusImage == null)
                    continue;

                foreach (var type in statusImage.Types)
                {
                    // Dictionary.Add throws on a duplicate key, so a type or tag listed in two
                    // entries makes OnEnable fail.
                    this._typeLookup.Add(type, statusImage.Image);
                }
                foreach (var statusTag in statusImage.Tags)
                {
                    this._tagLookup.Add(statusTag, statusImage.Image);
                }
            }
        }

        public Sprite GetImage(BaseStatus status)
        {
            var type = status.GetType();
            // The match is on the exact runtime type, so a subclass of a listed type falls through
            // to the tag search.
            if (_typeLookup.ContainsKey(type))
            {
                return _typeLookup[type];
            }

            foreach (var tag in status.Tags)
            {
                if (_tagLookup.ContainsKey(tag))
                {
                    return _tagLookup[tag];
                }
            }

            return null;
        }
    }
}
