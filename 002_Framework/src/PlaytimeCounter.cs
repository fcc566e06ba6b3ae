using UnityEngine;

/// <summary>
/// Counts the seconds the game runs into GameManager.countDailyCollect, which unlocks the playtime
/// gifts of DailyCollectDialog. The Loading scene makes it on the first start; it lives across
/// scenes, as the ad wrapper does.
/// </summary>
public class PlaytimeCounter : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        InvokeRepeating("CountSecond", 1f, 1f);
    }

    void CountSecond()
    {
        GameManager.countDailyCollect++;
    }
}
