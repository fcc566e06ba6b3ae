/// <summary>
/// Declares one method, BuffDuration, that takes a float percentage.
/// </summary>
public interface IBuffDuration
{
    void BuffDuration(float percentage);
}
