namespace Framework.Skill
{
    /// <summary>Marks a skill that summons minions.</summary>
    public interface ISummonSkill
    {
    }
}
