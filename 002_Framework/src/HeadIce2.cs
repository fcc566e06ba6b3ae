/*
 * A thrown head that attacks units near its landing spot. RunDotween arcs it to posDrop while it
 * spins, and only after the jump completes does Update start checking a 0.4 radius circle, 0.3
 * above it, on the "Unit" layer. When a unit is inside and curTime is at least 3, it turns toward
 * that unit and plays "attack". The Spine "attack" event damages the last overlapped unit, and
 * completing the clip resets curTime. Die plays "die", whose completion destroys the object.
 */
using UnityEngine;
using ArabicSupport;
using Spine.Unity;
using Spine;
using DG.Tweening;
public class HeadIce2 : MonoBehaviour
{
    public SkeletonAnimation skeletonHead;
    bool isStart;
    bool isDie;
    bool isAttacking;
    Collider2D hit;
    float curTime;
    // Start is called before the first frame update
    void Start()
    {
        isStart = true;
        skeletonHead.state.Complete += AnimationComplete;
        skeletonHead.state.Event += ActiveSkill;
    }
    public void RunDotween(Vector3 posDrop)
    {
        SetAnim("rotate", true);
        // The jump has height 3, one hop and 1 second with a linear ease; isStart stays true until
        // EndDotween, which keeps Update idle in flight.
        transform.DOJump(posDrop, 3f, 1, 1).SetEase(Ease.Linear).OnComplete(EndDotween);
        
    }
    void EndDotween()
    {
        isStart = false;
        SetAnim("idle", true);
    }    
    // Update is called once per frame
    void Update()
    {
        if(!isDie)
        {
            curTime += Time.deltaTime;
            if (!isStart)
            {
                hit = Physics2D.OverlapCircle(transform.position + new Vector3(0, 0.3f, 0), 0.4f, 1 << LayerMask.NameToLayer("Unit"));
                // Copies y into z every frame, so the z position follows the vertical position.
                transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y);
                if (hit != null)
                {
                    if (curTime >= 3f)
                    {
                        if (!isAttacking)
                        {
                            FlipHead(hit.gameObject);
                        }
                        isAttacking = true;
                        SetAnim("attack", false);

                    }
                    else
                    {
                        SetAnim("idle", true);

                    }
                }
                else
                {
                    if (!isAttacking)
                    {
                        SetAnim("idle", true);
                    }
                }
            }
        }
    }
    public void Die()
    {
        isDie = true;
        SetAnim("die", false);
    }
    void FlipHead(GameObject obj)
    {
        if (transform.position.x < obj.transform.position.x)
        {
            skeletonHead.skeleton.flipX = true;
        }
        else
        {
            skeletonHead.skeleton.flipX = false;
        }
    }
    void SetAnim(string name, bool loop)
    {
        // Skips a clip that is already playing, so Update can ask for the same animation every
        // frame without restarting it.
        if (skeletonHead.AnimationName != name)
        {
            skeletonHead.state.SetAnimation(0, name, loop);
        }
    }
    void AnimationComplete(TrackEntry entry)
    {
        if(entry.animation.name == "attack")
        {
            curTime = 0;
        }
        else if(entry.animation.name == "die")
        {
            Destroy(this.gameObject);
        }
        isAttacking = false;
    }
    void ActiveSkill(TrackEntry entry, Spine.Event e)
    {
        if (e.Data.name == "attack")
        {
            // hit comes from the latest Update, so the damage lands on whatever unit is in the
            // circle when the event fires.
            if (hit != null)
            {
                hit.gameObject.GetComponent<PlayerController>().get_hit(5, this.gameObject, false, 0, false, true, true);
            }
        }
    }
}
