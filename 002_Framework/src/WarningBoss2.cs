using UnityEngine;

/// <summary>
/// The mark where the tree boss's (obj) strike will land: after its time the root trap (trap)
/// springs there, striking for obj, and the mark goes.
/// </summary>
public class WarningBoss2 : MonoBehaviour
{
    public GameObject obj;
    public GameObject trap;
    public float time = 1.5f;

    void Start()
    {
        Invoke("Strike", time);
    }

    void Strike()
    {
        GameObject rootTrap = Instantiate(trap, transform.position, Quaternion.identity);
        rootTrap.GetComponent<TrapTreeBoss2>()._obj = obj;
        Destroy(gameObject);
    }
}
