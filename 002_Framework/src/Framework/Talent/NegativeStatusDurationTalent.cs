/*
 * On Begin, sets each player's NegativeStatusDurationMul to the multiplier, which ranges from 0 to
 * 2. It replaces any earlier value rather than multiplying it.
 */
using Framework.Character;
using UnityEngine;

namespace Framework.Talent
{
    public class NegativeStatusDurationTalent : BaseTalent
    {
        [Range(0f, 2f)]
        [SerializeField]
        private float _multiplier;

        public override void Begin()
        {
            base.Begin();
            foreach (var actor in Players)
            {
                actor.StatusEngine.NegativeStatusDurationMul = _multiplier;
            }
        }
    }
}
