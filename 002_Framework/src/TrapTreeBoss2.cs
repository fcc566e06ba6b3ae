/*
 * Runs a Spine-animated trap whose BoxCollider2D is enabled by the animation's "attack" event and
 * disabled when the "attack" animation completes. A player caught inside that window latches the
 * trap: the player is roped and damaged, the trap is parented to them, and it is destroyed 2
 * seconds later. An untriggered trap plays "die" after attacking and destroys itself when that
 * completes.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
public class TrapTreeBoss2 : MonoBehaviour
{
    public SkeletonAnimation skeletonTrap;
    private bool isTrigger;
    public GameObject _obj;
    // Start is called before the first frame update
    void Start()
    {
        skeletonTrap.state.Event += ActiveSkill;
        skeletonTrap.state.Complete += AnimationComplete;
    }

    private void SetAnim(string name, bool loop)
    {
        // Skipping a matching name keeps an animation that is already playing from restarting.
        if (skeletonTrap.AnimationName != name)
        {
            skeletonTrap.state.SetAnimation(0, name, loop);
        }
    }

    private void AnimationComplete(TrackEntry entry)
    {
        if (entry.animation.name == "attack")
        {
            GetComponent<BoxCollider2D>().enabled = false;
            // isTrigger is set only by a hit, so a trap that caught the player idles until its
            // 2-second destroy instead of dying.
            if (isTrigger)
            {
                SetAnim("idle", true);
            }
            else
            {
                SetAnim("die", false);
            }
        }
        else if(entry.animation.name == "die")
        {
            Destroy(gameObject);
        }
    }

    private void ActiveSkill(TrackEntry entry, Spine.Event e)
    {
        if (e.Data.name == "attack")
        {
            GetComponent<BoxCollider2D>().enabled = true;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player") && !isTrigger)
        {
            var distance = Vector2.Distance(transform.position, other.transform.position);
            // Touching the collider is not enough: the centres must be within 0.35 units, and
            // isTrigger limits this to one hit.
            if (distance <= 0.35f)
            {
                isTrigger = true;
                other.GetComponent<PlayerController>().Rope(2f, 0);
                // Damage is 150 plus 150 times the integer value of key_EasyHardHelll, so a value
                // of 2 gives 450.
                other.GetComponent<PlayerController>().get_hit(150+150* (int)GameManager.key_EasyHardHelll, _obj, false, 1, false, false, false,false);
                transform.position = new Vector3(transform.position.x, transform.position.y, other.transform.position.y - 0.1f);
                transform.SetParent(other.gameObject.transform);
                Destroy(gameObject, 2);
            }
        }
    }
}
