/*
 * Declares what an actor's skill component offers. It can lock and tick its skills, interrupt them
 * and set silence, and it can look up, cast, force-cast or swap a skill by integer id.
 */
using System.Collections.Generic;
using Framework.Skill;

namespace Framework.Character
{
    /// <summary>The actor's skills, as the core drives them.</summary>
    public interface ISkillEngine
    {
        bool IsLocked { get; set; }

        List<BaseSkill> ActiveSkills { get; }

        List<BaseSkill> AllSkills { get; }

        void Initialize(Actor actor);

        void Tick();

        void InterrupAllSkills();

        void SetSilence(bool silence);

        BaseSkill GetSkillById(int id);

        void CastSkillById(int id);

        void ForceCastSkillById(int id);

        void SwapActiveSkillById(int oldId, int newId);
    }
}
