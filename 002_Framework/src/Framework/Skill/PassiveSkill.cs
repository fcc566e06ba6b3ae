namespace Framework.Skill
{
    /// <summary>
    /// A skill that is always on: the skill engine casts it as soon as it can, it never blocks
    /// other skills and keeps executing until the actor's skills stop.
    /// </summary>
    public class PassiveSkill : BaseSkill
    {
        public override void UnityAwake()
        {
            base.UnityAwake();
            LockOtherSkill = false;
        }
    }
}
