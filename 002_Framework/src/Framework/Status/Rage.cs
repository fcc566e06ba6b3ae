namespace Framework.Status
{
    /// <summary>The actor is enraged. Other code looks for the class: a raging caster keeps its state after a buff.</summary>
    public class Rage : BaseStatus
    {
    }
}
