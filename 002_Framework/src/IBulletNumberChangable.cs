/// <summary>
/// Exposes BulletNumber as a readable and writable integer property.
/// </summary>
public interface IBulletNumberChangable
{
    int BulletNumber { get; set; }
}
