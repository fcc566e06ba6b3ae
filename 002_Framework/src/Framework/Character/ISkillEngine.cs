namespace Framework.Character
{
    /// <summary>The actor's skills, as the core drives them.</summary>
    public interface ISkillEngine
    {
        bool IsLocked { get; set; }

        void Initialize(Actor actor);

        void Tick();

        void InterrupAllSkills();

        void SetSilence(bool silence);
    }
}
