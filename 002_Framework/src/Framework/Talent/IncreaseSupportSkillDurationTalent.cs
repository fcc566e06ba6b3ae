/*
 * On Begin, calls BuffDuration with this talent's percentage on each player's active skill that
 * has an IBuffDuration component among its children.
 */
using Framework.Character;
using Framework.Item;
using UnityEngine;

namespace Framework.Talent
{
    public class IncreaseSupportSkillDurationTalent : BaseTalent
    {
        [Range(0, 1)]
        [SerializeField]
        private float _percentage;

        public override void Begin()
        {
            base.Begin();
            foreach (var actor in Players)
            {
                foreach (var skill in actor.SkillEngine.ActiveSkills)
                {
                    var buffDuration = skill.GetComponentInChildren<IBuffDuration>();
                    if (buffDuration != null)
                    {
                        buffDuration.BuffDuration(_percentage);
                    }
                }
            }
        }
    }
}
