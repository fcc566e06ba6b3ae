/*
 * A boss-spawned bag that bounces around an area of tagged walls, hurts players it touches, and
 * after a fixed time bursts into child enemies. Only type 0 hooks Spine callbacks and schedules
 * AfterRun 15 seconds after Start. AfterRun halts the body and plays "attack", whose event spawns
 * three Bag4Boss5 enemies and whose completion destroys the bag. Each wall collision resets the
 * velocity to speed along a direction bent by where the bag struck the wall, computed by hitFactor
 * or hitFactor2.
 */
using System;
using UnityEngine;

public class Bag5 : MonoBehaviour
{
    public int type;
    private Spine.Unity.SkeletonAnimation skeletonBag;
    /// <summary>
    /// Passed as the attacker when a player is hit, so the damage is credited to this object rather
    /// than to the bag.
    /// </summary>
    public GameObject _Boss5;
    public float speed = 5f;

    void Start()
    {
        if (type == 0)
        {
            // skeletonBag is assigned only for type 0. Every path to SetAnim is likewise limited
            // to type 0, so other types never use the unassigned skeleton.
            skeletonBag = GetComponent<Spine.Unity.SkeletonAnimation>();
            skeletonBag.state.Complete += CompleteAnim;
            skeletonBag.state.Event += ActiveSkill;

            // Invoke finds the method by its name string, so renaming AfterRun would silently stop
            // the timed attack.
            Invoke("AfterRun", 15f);
        }
    }

    void CompleteAnim(Spine.TrackEntry entry)
    {
        if (entry.animation.name == "attack")
        {
            Destroy(gameObject);
        }
        else
        {
            // Any non-attack animation, such as a wall hit, returns to the "run" loop when it ends.
            SetAnim("run", true);
        }
    }

    void ActiveSkill(Spine.TrackEntry entry, Spine.Event e)
    {
        if (e.Data.name == "attack")
        {
            if (type == 0)
            {
                for (int i = 0; i < 3; i++)
                {
                    // Three children land at random points with x in [-5.4, 5.4] and y in [-4.2,
                    // 1.4].
                    Vector2 randomPos = new Vector2(UnityEngine.Random.Range(-5.4f, 5.4f),
                                                UnityEngine.Random.Range(-4.2f, 1.4f));

                    GameObject bag4 = Instantiate(Resources.Load("Enemy/Bag4Boss5"), transform.position, Quaternion.identity) as GameObject;
                    // Each child is set to level 10, marked as a child and registered in
                    // GameManager.AllEnemies.
                    bag4.GetComponent<EnemyController>().lvEnemy = 10;
                    bag4.GetComponent<EnemyController>().isChild = true;
                    GameManager.AllEnemies.Add(bag4);
                    // The bool given to Bag4.RunDoJump is false when the landing point is left of
                    // this bag and true otherwise.
                    if (randomPos.x < transform.position.x)
                    {
                        bag4.GetComponent<Bag4>().RunDoJump(randomPos, false);
                    }
                    else
                    {
                        bag4.GetComponent<Bag4>().RunDoJump(randomPos, true);
                    }
                }
            }
        }
    }

    void AfterRun()
    {
        // Zeroing the velocity stops the bouncing so the attack plays in place.
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        SetAnim("attack", false);
    }

    void SetAnim(string name, bool loop)
    {
        if (skeletonBag.AnimationName != name)
        {
            skeletonBag.state.SetAnimation(0, name, loop);
        }
    }

    float hitFactor(Vector2 bagPos, Vector2 wallPos, float wallHeight)
    {
        // Gives the bag's offset from the wall's position along y as a fraction of the wall's
        // height. For example, a bag at y 1 against a wall at y 0 that is 4 tall gives 0.25.
        return (bagPos.y - wallPos.y) / wallHeight;
    }

    float hitFactor2(Vector2 bagPos, Vector2 wallPos, float wallWidth)
    {
        return (bagPos.x - wallPos.x) / wallWidth;
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.CompareTag("ChanLeft"))
        {
            // With that 0.25, dir is (1, 0.25) normalized, about (0.97, 0.24). At speed 5 the bag
            // leaves at about (4.85, 1.21), so hitting above the wall's position sends it upward.
            float y = hitFactor(transform.position,
                      col.transform.position,
                      col.collider.bounds.size.y);
            Vector2 dir = new Vector2(1, y).normalized;
            GetComponent<Rigidbody2D>().velocity = dir * speed;
            if (type == 0)
            {
                SetAnim("hit1", false);
            }
        }
        else if (col.gameObject.CompareTag("ChanRight"))
        {
            float y = hitFactor(transform.position,
                      col.transform.position,
                      col.collider.bounds.size.y);
            // The right wall mirrors the left one, always sending the bag leftward in x.
            Vector2 dir = new Vector2(-1, y).normalized;
            GetComponent<Rigidbody2D>().velocity = dir * speed;
            if (type == 0)
            {
                SetAnim("hit1", false);
            }
        }
        else if (col.gameObject.CompareTag("ChanTop"))
        {
            // Top and bottom walls use the x offset over the wall's width and fix y at -1 or 1 to
            // send the bag down or up.
            float x = hitFactor2(transform.position,
                      col.transform.position,
                      col.collider.bounds.size.x);
            Vector2 dir = new Vector2(x, -1).normalized;
            GetComponent<Rigidbody2D>().velocity = dir * speed;
            if (type == 0)
            {
                SetAnim("hit2", false);
            }
        }
        else if (col.gameObject.CompareTag("ChanBot"))
        {
            float x = hitFactor2(transform.position,
                      col.transform.position,
                      col.collider.bounds.size.x);
            Vector2 dir = new Vector2(x, 1).normalized;
            GetComponent<Rigidbody2D>().velocity = dir * speed;
            if (type == 0)
            {
                SetAnim("hit2", false);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (type == 0)
        {
            if (other.gameObject.CompareTag("Player"))
            {
                // Deals 150 damage on each entry into the trigger; staying in contact does not
                // repeat it.
                other.gameObject.GetComponent<PlayerController>().get_hit(150, _Boss5);
            }
        }
    }


    void Update()
    {
        // Checked every frame for every type, so a bag of any type is removed once
        // GameManager.isStop is 2.
        if (GameManager.isStop == 2)
        {
            Destroy(gameObject);
        }
    }
}
