/*
 * On Begin, raises the modifier value of each listed rune status by the talent's percentage.
 */
using Framework.Character;
using Framework.Damage;
using Framework.Item;
using Framework.Skill;
using Framework.Status;
using TelraNor.Attributes;
using UnityEngine;

namespace Framework.Talent
{
    public class IncreaseRuneEffectTalent : BaseTalent
    {
        [Range(0, 1)]
        [SerializeField]
        private float _percentage;

        [SerializeField]
        private AttributeStatus[] _runes;

        public override void Begin()
        {
            base.Begin();
            foreach (var rune in _runes)
            {
                // Changes the modifier in place, so calls compound: 10 with 0.2 becomes 12, and a
                // second Begin turns 12 into 14.4.
                rune.Mod.Modifier.Value += rune.Mod.Modifier.Value * _percentage;
            }
        }
    }
}
