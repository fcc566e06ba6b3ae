namespace Framework.Status
{
    /// <summary>The actor is turned into a zombie. Other code looks for the class: a composite status announces it.</summary>
    public class Zombie : BaseStatus
    {
    }
}
