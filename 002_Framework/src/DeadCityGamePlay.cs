using UnityEngine;

/// <summary>
/// The Dead City scene's HUD. SpawnEnemiesDeadCity keeps a reference to it; nothing in it is
/// called yet.
/// </summary>
public class DeadCityGamePlay : MonoBehaviour
{
}
