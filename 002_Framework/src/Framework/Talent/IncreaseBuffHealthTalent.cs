/*
 * On Begin, adds the one serialized modifier to each player's "healing mul" attribute with a null
 * source, so all players share that instance.
 */
using Framework.Character;
using Framework.Damage;
using TelraNor.Attributes;
using UnityEngine;

namespace Framework.Talent
{
    public class IncreaseBuffHealthTalent : BaseTalent
    {
        [SerializeField]
        private AttributeModifier _mod;

        public override void Begin()
        {
            base.Begin();
            foreach (var actor in Players)
            {
                actor.Attribute.AddModifier("healing mul", _mod, null);
            }
        }
    }
}
