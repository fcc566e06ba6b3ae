namespace Framework.Status
{
    /// <summary>The actor is panicking. Other code looks for the class: a stun clears it and keeps it off.</summary>
    public class Panic : BaseStatus
    {
    }
}
