using UnityEngine;

/// <summary>
/// Keeps the count of cheats the anti-cheat detectors reported; the save record carries it.
/// </summary>
public class DetectedCheatController : MonoBehaviour
{
    public static int _cheatData;
}
