/*
 * A ranged enemy that shoots from mid range and backs away when crowded. Attack makes it stand and
 * fire when the target is 2 to 4 units away on the same row. Under 2 units it retreats sideways
 * until curTime reaches 2, then fires. Running otherwise closes in and lines up rows through
 * checkUpdownGhost4 and checkConditionMove. The Spine "attack" event fires the bullet, and
 * completion of "attack" resets curTime to 0. isRun, set during a retreat, blocks both the
 * standing shot and Running.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;
using DarkTonic.MasterAudio;
public class Ghost4 : EnemyController
{
    /// <summary>
    /// 0 means the retreat runs left (negative x) and 1 means it runs right; AttackGhost4 sets it
    /// from the target's side, and Attack overrides it near x = ±5.5.
    /// </summary>
    int typeMove;
    public GameObject bullet;
    public override void Attack()
    {
        // The standing shot needs the rows within 0.2 in y, and it is skipped while a retreat
        // (isRun) is under way.
        if (distance < 4f && distance > 2f)
        {
            if (Mathf.Abs(transform.position.y - _target.transform.position.y) <= 0.2f && !isHurt && _target != null && !isRun)
            {
                AttackGhost4();
            }

        }
        if (distance < 2f)
        {
            if (Mathf.Abs(transform.position.y - _target.transform.position.y) <= 0.2f && _target != null && !isAttacking && !isHurt)
            {
                if (curTime < 2f)
                {
                    isRun = true;
                    // Past x = 5.5 the retreat is forced left, and past -5.5 it is forced right,
                    // so a retreat turns back instead of pushing past the edge.
                    if (transform.position.x > 5.5f)
                    {
                        typeMove = 0;
                    }
                    if (transform.position.x < -5.5f)
                    {
                        typeMove = 1;
                    }
                    if (typeMove == 0)
                    {
                        rigi.velocity = new Vector2(-speed, 0);
                        skeletonEnemy.skeleton.flipX = false;
                        SetAnimEnemy("run", true);
                    }
                    else
                    {
                        rigi.velocity = new Vector2(speed, 0);
                        skeletonEnemy.skeleton.flipX = true;
                        SetAnimEnemy("run", true);
                    }
                }
                else
                {
                    isRun = false;
                    AttackGhost4();
                }
            }
        }
        // The retreat ends above 2.2 rather than 2, so a run started under 2 goes on for another
        // 0.2 before stopping. It also ends when the rows differ by more than 0.2.
        if ((distance > 2.2f && _target != null && !isHurt && !isAttacking) || Mathf.Abs(transform.position.y - _target.transform.position.y) > 0.2f)
        {
            isRun = false;
        }
    }
    public override void Running()
    {
        if (!isattack && !isAttacking && !isHurt && !isRun)
        {
            if (transform.position.x < _target.transform.position.x)
            {
                checkUpdownGhost4(0);
            }
            else
            {
                checkUpdownGhost4(1);
            }
            SetAnimEnemy("run", true);
        }
    }
    public override void AnimationComplete(TrackEntry entry)
    {
        if (entry.animation.name == "attack")
        {
            curTime = 0;
        }
        else if(entry.animation.name == "die1")
        {
            AfterDie();
        }
        isattack = false;
        isAttacking = false;
        isHurt = false;
    }
    public override void ActiveSkill(TrackEntry entry, Spine.Event e)
    {
        if (e.Data.name == "attack")
        {
            if (!isRight)
            {
                GameObject b = Instantiate(bullet, transform.position + new Vector3(-0.3f, 0.6f, 0) , Quaternion.identity);
                b.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 300f);
            }
            else
            {
                GameObject b =     Instantiate(bullet, transform.position + new Vector3(0.3f, 0.6f, 0), Quaternion.identity);
                b.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 300f);
            }
        }
    }
    /// <summary>
    /// Turns the side into a signed speed: type 0 gives spd = speed and ad = 1, type 1 gives spd =
    /// -speed and ad = -1. When the rows differ by more than 0.2 the move goes through
    /// checkConditionMove (0.6 up or -0.6 down); otherwise it runs straight along x.
    /// </summary>
    void checkUpdownGhost4(int type)
    {
        float spd;
        int ad;
        if (type == 0)
        {
            spd = speed;
            ad = 1;
        }
        else
        {
            spd = -speed;
            ad = -1;
        }
        if (transform.position.y < _target.transform.position.y)
        {
            if (Mathf.Abs(transform.position.y - _target.transform.position.y) > 0.2f)
            {
                checkConditionMove(0.6f, spd, ad, type);
            }
            else
            {
                rigi.velocity = Vector2.right * spd;
                FlipType(type);
            }
        }
        else if (transform.position.y > _target.transform.position.y)
        {
            if (Mathf.Abs(transform.position.y - _target.transform.position.y) > 0.2f)
            {
                checkConditionMove(-0.6f, spd, ad, type);
            }
            else
            {
                rigi.velocity = Vector2.right * spd;
                FlipType(type);
            }
        }
        else
        {
            rigi.velocity = Vector2.right * spd;
            FlipType(type);
        }
    }
    /// <summary>
    /// Picks the velocity by distance band; because ad * spd always equals speed, the y part is
    /// numberY * speed either way. Example with speed 2, type 0, numberY 0.6: under 2 units away
    /// from the edges it is (-1.2, 1.2), backing off while rising. Beyond 4 it is (1.2, 1.2),
    /// closing in. Between 2 and 4, or under 2 near x = ±5, it is (0, 1.2), only lining up rows.
    /// </summary>
    void checkConditionMove(float numberY, float spd, int ad, int _type)
    {
        if ((distance < 4f && distance > 2f) || ((distance < 2f) && (transform.position.x >5f || transform.position.x < -5f)))
        {
            rigi.velocity = new Vector2(0, numberY * speed);
            FlipType(_type);
        }
        else if (distance <= 2f)
        {
            rigi.velocity = new Vector2(-0.6f, numberY * ad) * spd;
            FlipType2(_type);
        }
        else
        {
            rigi.velocity = new Vector2(0.6f, numberY * ad) * spd;
            FlipType(_type);
        }
    }
    /// <summary>
    /// Stops and faces the target, then plays "attack" once curTime reaches 2 and "idle" until
    /// then. typeMove is then set to run away from the target, except beyond x = ±6.5, where it
    /// points back toward the middle.
    /// </summary>
    void AttackGhost4()
    {
        isattack = true;
        rigi.velocity = Vector2.zero;
        if (!isAttacking)
        {
            FlipEnemy();
        }
        if (curTime >= 2f)
        {
            isAttacking = true;
            SetAnimEnemy("attack", false);
        }
        else if (curTime < 2f)
        {
            SetAnimEnemy("idle", true);
        }
        if (transform.position.x < _target.transform.position.x)
        {
            if(transform.position.x < -6.5f)
            {
                typeMove = 1;
            }
            else
            {
                typeMove = 0;
            }
        }
        else
        {
            if(transform.position.x > 6.5f)
            {
                typeMove = 0;
            }
            else
            {
                typeMove = 1;
            }
        }
    }
    public override void checkDropWhenDie()
    {
        MasterAudio.FireCustomEvent("GhostDie", this.transform, true);
        // Random.Range with int bounds gives 0 to 99, so roll < 20 is a 20 percent gold drop;
        // otherwise DropRune runs unless notRune is set.
        int roll = Random.Range(0, 100);


        if (roll < 20)
        {
            checkdropGold(1);
        }
        else if (!notRune)
        {
            DropRune();
        }
        
    }
    void DropRune()
    {

    }
}
