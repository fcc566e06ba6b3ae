using Framework.Character;
using Framework.Skill;
using LanrarixGames.TaskManagement;

namespace Framework.Tasks
{
    /// <summary>A step of a skill, run for its Caster on behalf of its Skill.</summary>
    public class SkillTask : Task
    {
        public Actor Caster { get; set; }

        public BaseSkill Skill { get; set; }
    }
}
