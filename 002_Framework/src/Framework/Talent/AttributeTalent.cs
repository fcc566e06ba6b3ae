/*
 * When Begin runs, adds each serialized modifier to its named attribute on every player, with this
 * talent as the source. Nothing here removes them.
 */
using Framework.Attributes;
using Framework.Character;
using UnityEngine;

namespace Framework.Talent
{
    public class AttributeTalent : BaseTalent
    {
        [SerializeField]
        private ModifierData[] _modifierData;

        public override void Begin()
        {
            foreach (var actor in Players)
            {
                foreach (var modData in _modifierData)
                {
                    actor.Attribute.AddModifier(modData.AttributeName, modData.Modifier, this);
                }
            }
        }
    }
}
