using DG.Tweening;
using UnityEngine;

/// <summary>A dropped material: its type (the enemy type for plain materials, 15..20 for upgrade ones).</summary>
public class MaterialDrop : MonoBehaviour
{
    public int type;

    public void RunScale()
    {
        transform.DOScale(0f, 0.3f).SetEase(Ease.Linear).OnComplete(() => Destroy(gameObject));
    }
}
