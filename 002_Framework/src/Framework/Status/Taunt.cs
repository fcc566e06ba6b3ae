namespace Framework.Status
{
    /// <summary>The actor is taunted by the status's source. Other code looks for the class: a stun clears it and keeps it off.</summary>
    public class Taunt : BaseStatus
    {
    }
}
