/*
 * A projectile that tweens to a point, either straight in 0.5 s or in a single arc 2 high taking
 * 0.85 to 1.11 s. On arrival it spawns the "UIGP/effbulletCot" resource, passes on its
 * damagebullet, and destroys itself.
 */
using UnityEngine;
using DG.Tweening;
public class Peach : MonoBehaviour
{
    public int type;
    public int damagebullet;
    private void Start()
    {
        
    }

    private void Update()
    {
        // Keeps z equal to y, so depth follows vertical position.
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y);
    }

    public void RunDoMove(Vector3 posMove)
    {
        transform.DOMove(posMove, 0.5f, false).SetEase(Ease.Linear).OnComplete(DestroyBullet);
    }
    public void RunDoJump(Vector3 PosJump)
    {
        transform.DOJump(PosJump, 2, 1, Random.Range(0.85f, 1.11f), false).SetEase(Ease.Linear).OnComplete(DestroyBullet);
    }
    private void DestroyBullet()
    {
        
            GameObject burst = (GameObject)Instantiate(Resources.Load("UIGP/effbulletCot"), transform.position, Quaternion.identity);
            burst.GetComponent<CompleteSkeletonAnim>().damage = damagebullet;
            Destroy(gameObject);
    }
}
