/*
 * A ranged enemy built like Ghost4 but with wider bands. It shoots from 2.5 to 4 units when the
 * target is within 0.8 in y, and under 2.5 on the same row (0.2) it retreats sideways until
 * curTime reaches 2. Shots are aimed from pointAtk at a point 0.5 above the target. A second
 * timer, current_timeA, makes the next shot play "skill" once it exceeds 8; that bullet gets type
 * 19, and only completion of "skill" resets the timer.
 */
using UnityEngine;
using ArabicSupport;
using Spine.Unity;
using Spine;
public class MonsterIce4 : EnemyController
{
    /// <summary>
    /// 0 means the retreat runs left and 1 means it runs right.
    /// </summary>
    int typeMove;
    public GameObject bullet;
    public Transform pointAtk;
    float current_timeA;
    public override void Attack()
    {
        current_timeA += Time.deltaTime;
        if (distance < 4f && distance > 2.5f)
        {
            // The standing shot allows 0.8 in y, but the retreat below needs 0.2 and is cancelled
            // when the rows differ by more than 0.2.
            if (_target != null && Mathf.Abs(transform.position.y - _target.transform.position.y) <= 0.8f && !isHurt && !isRun)
            {
                AttackIce4();
            }

        }
        if (distance < 2.5f)
        {
            if (_target != null && Mathf.Abs(transform.position.y - _target.transform.position.y) <= 0.2f && !isAttacking && !isHurt)
            {
                if (curTime < 2f)
                {
                    isRun = true;
                    // Near x = ±5.5 the direction is forced inward, so the retreat does not push
                    // past the edge.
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
                    }
                    else
                    {
                        rigi.velocity = new Vector2(speed, 0);
                        skeletonEnemy.skeleton.flipX = true;
                    }
                    SetAnimEnemy("run", true);
                }
                else
                {
                    isRun = false;
                    AttackIce4();
                }
            }
        }
        // The retreat ends only beyond 2.7, which is 0.2 past the 2.5 band, so a run that has
        // started keeps going a little before stopping.
        if ((distance > 2.7f && _target != null && !isHurt && !isAttacking) || (_target != null && Mathf.Abs(transform.position.y - _target.transform.position.y) > 0.2f))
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
                checkUpdownIce4(0);
            }
            else
            {
                checkUpdownIce4(1);
            }
            SetAnimEnemy("run", true);
        }
    }
    public override void checkEventDeathByLeader()
    {
        EventManager.TriggerEvent("MissionSystem", 18, 1);
        EventManager.TriggerEvent("MissionSystem", 1001, 1);
    }
    public override void AnimationComplete(TrackEntry entry)
    {
        // curTime resets after either clip, which puts a 2 second gap between shots; current_timeA
        // resets only after "skill".
        if (entry.animation.name == "attack" || entry.animation.name == "skill")
        {
            curTime = 0;
            if (entry.animation.name == "skill")
            {
                current_timeA = 0;
            }
        }
        else if (entry.animation.name == "die1" || entry.animation.name == "die2")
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
            if(entry.animation.name == "attack")
            {
                ShowBullet(0);
            }
            else
            {
                ShowBullet(1);
            }
            
        }
    }
    void ShowBullet(int isSkill)
    {
        if (_target != null)
        {
            // Example: with the target straight to the right, difference is (d, 0), atan2 gives 0
            // and rotationZ is -90. Rotating (0, 1) by -90 about z gives (1, 0), so the push
            // points right, and rot is 0.
            Vector3 difference = (_target.transform.position + new Vector3(0, 0.5f, 0)) - pointAtk.position;
            var rotationZ = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg - 90;
            Vector3 direction = Quaternion.AngleAxis(rotationZ, Vector3.forward) * new Vector3(0, 1f, 1f);
            var rot = Quaternion.Euler(new Vector3(0f, 0f, rotationZ + 90));
            GameObject b = Instantiate(bullet, pointAtk.position, rot);
            // AddForce takes a Vector2, so the z of direction is dropped and the push is 500 along
            // the aim.
            b.GetComponent<Rigidbody2D>().AddForce(direction * 500);
            if(isSkill == 1)
            {
                b.GetComponent<BulletController>().type = 19;

            }
            // When the enemy is not facing right, the bullet is mirrored with a y scale of -1.
            if (!isRight)
            {
                b.transform.localScale = new Vector3(1, -1f, 1);
            }
        }
    }
    /// <summary>
    /// Works as in Ghost4: type 0 gives spd = speed and ad = 1, and type 1 gives spd = -speed and
    /// ad = -1, so ad * spd always equals speed.
    /// </summary>
    void checkUpdownIce4(int type)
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
    /// Example with speed 2, type 1 and numberY -0.6 (target lower and to the left). Under 2.5
    /// units away from the edges the velocity is (-0.6, 0.6) * -2 = (1.2, -1.2), backing right
    /// while moving down. Beyond 4 it is (-1.2, -1.2), closing in. Between 2.5 and 4, or near x =
    /// ±5, it is (0, -1.2).
    /// </summary>
    void checkConditionMove(float numberY, float spd, int ad, int _type)
    {
        if ((distance < 4f && distance > 2.5f) || ((distance < 2.5f) && (transform.position.x > 5f || transform.position.x < -5f)))
        {
            rigi.velocity = new Vector2(0, numberY * speed);
            FlipType(_type);
        }
        else if (distance <= 2.5f)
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
    void AttackIce4()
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
            // Since only "skill" resets current_timeA, after 8 seconds every shot is "skill" until
            // one completes.
            if(current_timeA > 8f)
            {
                SetAnimEnemy("skill", false);
            }
            else
            {
                SetAnimEnemy("attack", false);
            }
        }
        else if (curTime < 2f)
        {
            SetAnimEnemy("idle", true);
        }
        // Points the next retreat away from the target, except beyond x = ±6.5, where it points
        // back toward the middle.
        if (transform.position.x < _target.transform.position.x)
        {
            if (transform.position.x < -6.5f)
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
            if (transform.position.x > 6.5f)
            {
                typeMove = 0;
            }
            else
            {
                typeMove = 1;
            }
        }
    }
}
