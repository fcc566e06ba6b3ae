using UnityEngine;

/// <summary>The "new monster" card the battle HUD shows the first time a monster type appears.</summary>
public class NewMonster : MonoBehaviour
{
    public int idSkeleton;
}
