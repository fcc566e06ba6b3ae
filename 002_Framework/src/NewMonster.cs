using UnityEngine;

/// <summary>
/// The "new monster" card the battle HUD shows, with time stopped, the first time a monster type
/// appears; closing it lets time run again.
/// </summary>
public class NewMonster : MonoBehaviour
{
    public int idSkeleton;

    public void OnclickClose()
    {
        Time.timeScale = 1;
        Destroy(gameObject);
    }
}
