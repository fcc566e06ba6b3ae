using UnityEngine;

/// <summary>The mark where the tree boss's (obj) strike will land; it fades after its time.</summary>
public class WarningBoss2 : MonoBehaviour
{
    public GameObject obj;
    public float time = 1.5f;

    void Start()
    {
        Destroy(gameObject, time);
    }
}
