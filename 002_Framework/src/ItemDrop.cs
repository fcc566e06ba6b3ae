using DG.Tweening;
using UnityEngine;

/// <summary>A dropped piece of gear: its colour (0 green, 1 blue); picked up, it shrinks away.</summary>
public class ItemDrop : MonoBehaviour
{
    public int idColor;

    public void RunScale()
    {
        transform.DOScale(0f, 0.3f).SetEase(Ease.Linear).OnComplete(() => Destroy(gameObject));
    }
}
