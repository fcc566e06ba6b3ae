using Spine.Unity;
using UnityEngine;

/// <summary>A bomb stuck on a target: Explode plays its burst clip and removes it.</summary>
public class ShieldController : MonoBehaviour
{
    public SkeletonAnimation skeleton;

    public void Explode()
    {
        transform.SetParent(null);
        if (skeleton != null)
        {
            skeleton.state.SetAnimation(0, "explode", false);
        }
        Destroy(gameObject, 0.5f);
    }
}
