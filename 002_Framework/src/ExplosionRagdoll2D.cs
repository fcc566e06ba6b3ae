using UnityEngine;

/// <summary>Blows the parts (the child bodies) of a broken object away from pos.</summary>
public class ExplosionRagdoll2D : MonoBehaviour
{
    public Transform pos;
    public float force = 300f;

    public void Apply()
    {
        foreach (Rigidbody2D part in GetComponentsInChildren<Rigidbody2D>())
        {
            if (part.gameObject == gameObject)
            {
                continue;
            }
            Vector2 dir = part.transform.position - pos.position;
            part.AddForce((dir == Vector2.zero ? Vector2.up : dir.normalized) * force);
        }
    }
}
