using DG.Tweening;
using UnityEngine;

/// <summary>
/// A loot drop on the battlefield (gold, items, materials): how much it is worth, and the hop it
/// makes out of the killed enemy before the heroes' collector picks it up.
/// </summary>
public class AllDrop : MonoBehaviour
{
    public int number = 1;

    /// <summary>Hops from pos to a point up to 1 unit aside (type 1: straight up and down), z from y.</summary>
    public void RunDoJump(Vector3 pos, int type = 1)
    {
        float x = type == 0 ? pos.x : Mathf.Clamp(pos.x + Random.Range(-1f, 1f), -5.5f, 5.5f);
        float y = type == 0 ? pos.y : Mathf.Clamp(pos.y + Random.Range(-0.5f, 0.5f), -4.5f, 1.4f);
        transform.position = new Vector3(pos.x, pos.y, pos.y);
        transform.DOJump(new Vector3(x, y, y), 1f, 1, 0.5f).SetEase(Ease.Linear);
    }
}
