/*
 * Controls a ranged swamp enemy that lobs arcing bullets. From 2 to 4.5 units away and within 0.8
 * vertically, it fires once curTime reaches 4. When the hero comes within 2 units on its row, it
 * runs sideways until curTime is ready. Running lines it up with the hero's row through
 * checkUpdownMonsterSwamp4 and checkConditionMove, while AttackMonsterSwamp4 stops it, faces the
 * hero and picks the next flee direction. ActiveSkill builds a two-point path for
 * BulletController.RunDOPath, and finishing the attack clip resets curTime.
 */
using UnityEngine;
using Spine;
using DG.Tweening;
public class MonsterSwamp4 : EnemyController
{
    /// <summary>
    /// 0 flees left with FlipX false, 1 flees right with FlipX true; set by AttackMonsterSwamp4 and
    /// the x = ±5.5 edge checks.
    /// </summary>
    private int typeMove = 0;
    public GameObject bullet;
    /// <summary>
    /// Bullet path: index 0 is the arc's peak, index 1 the hero's position when the shot fires.
    /// </summary>
    private Vector3[] posAttack = new Vector3[2];

    public override void Attack()
    {
        if (!isHowling)
        {
            // Both bounds are strict, so at exactly 2 units neither this band nor the close branch
            // below applies.
            if (distance < 4.5f && distance > 2)
            {
                if (_target != null && Mathf.Abs((transform.position.y - _target.transform.position.y)) <= 0.8f)
                    if (!isHurt && !isRun)
                    {
                        AttackMonsterSwamp4();
                    }
            }
            if (distance < 2)
            {
                if (_target != null && Mathf.Abs((transform.position.y - _target.transform.position.y)) <= 0.2f)
                    if (!isAttacking && !isHurt)
                    {
                        // Close and cooling down, it runs away along x; once curTime reaches 4,
                        // the else branch stops and fires even at close range.
                        if (curTime < 4f)
                        {
                            isRun = true;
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
                                skeletonEnemy.skeleton.FlipX = false;
                            }
                            else
                            {
                                rigi.velocity = new Vector2(speed, 0);
                                skeletonEnemy.skeleton.FlipX = true;
                            }
                            SetAnimEnemy("run", true);
                        }
                        else
                        {
                            isRun = false;
                            AttackMonsterSwamp4();
                        }
                    }
            }
        }
        else
        {
            // While howling it fires at any range under 4.5 within 0.8 vertically and does not
            // flee.
            if (distance < 4.5f)
            {
                if (_target != null && Mathf.Abs((transform.position.y - _target.transform.position.y)) <= 0.8f)
                    if (!isHurt && !isRun)
                    {
                        AttackMonsterSwamp4();
                    }
            }
        }
        if (_target != null)
        {
            // Leaving the band resets the flags only when it is not hurt and not mid-attack, so a
            // playing attack finishes.
            if (distance > 4.5f || Mathf.Abs((transform.position.y - _target.transform.position.y)) > 0.2f)
            {
                if (!isHurt && !isAttacking)
                {
                    isRun = false;
                    isattack = false;
                    isAttacking = false;
                }
            }
        }
    }
    public override void checkEventDeathByLeader()
    {
        EventManager.TriggerEvent("MissionSystem", 13, 1);
        EventManager.TriggerEvent("MissionSystem", 1001, 1);
    }
    public override void Running()
    {
        if (!isattack && !isAttacking && !isHurt && !isRun)
        {
            if (transform.position.x < _target.transform.position.x)
            {
                checkUpdownMonsterSwamp4(0);
            }
            else
            {
                checkUpdownMonsterSwamp4(1);                
            }
            SetAnimEnemy("run", true);
        }
    }
    void checkUpdownMonsterSwamp4(int type)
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
        // More than 0.2 off the hero's row, it moves through checkConditionMove with ±0.55;
        // otherwise it walks horizontally at spd.
        if (transform.position.y < _target.transform.position.y)
        {
            if (Mathf.Abs((transform.position.y - _target.transform.position.y)) > 0.2f)
            {
                checkConditionMove(0.55f, spd, ad,type);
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
                checkConditionMove(-0.55f, spd, ad,type);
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
    void checkConditionMove(float numberY, float spd, int ad, int _type)
    {
        // In the 2–4 band, or close while near an edge (|x| > 5), it moves only vertically at 0.55
        // × speed, keeping its horizontal distance.
        if ((distance < 4 && distance > 2) || (distance < 2 && (transform.position.x > 5 || transform.position.x < -5)))
        {
            rigi.velocity = new Vector2(0, numberY * speed);
            FlipType(_type);
        }
        else if (distance <= 2)
        {
            // Too close: x = -0.6 × spd points away from the hero, and y = numberY × ad × spd
            // keeps the climb or descent sign. With speed 2 and descending (-0.55), type 0 gives
            // (-1.2, -1.1).
            rigi.velocity = new Vector2(-0.6f, numberY * ad) * spd;
            FlipType2(_type);
        }
        else
        {
            // At 4 units or farther it moves 0.6 × spd toward the hero while changing rows.
            rigi.velocity = new Vector2(0.6f, numberY * ad) * spd;
            FlipType(_type);
        }
    }
    public override void AnimationComplete(TrackEntry entry)
    {
        if (entry.animation.name != "idle" && entry.animation.name != "run")
        {
            if (entry.animation.name == "attack")
            {
                // Restarting curTime sends it back into the flee phase if the hero stays close.
                curTime = 0;
            }
            else if (entry.animation.name == "die1" || entry.animation.name == "die2")
            {
                AfterDie();
            }
            isattack = false;
            isAttacking = false;
            isHurt = false;
        }
    }
    public override void ActiveSkill(TrackEntry entry, Event e)
    {
        if (e.Data.Name == "attack")
        {
            // Spawns 0.6 above the enemy; the hero's position is read at the event, so the arc
            // targets where the hero is when the shot fires.
            GameObject bull = Instantiate(bullet, (transform.position + new Vector3(0f, 0.6f, 0)), Quaternion.identity);
            posAttack[1] = _target.transform.position;
            float pathLength = Vector2.Distance(posAttack[1], transform.position);
            // If the hero is lower, the peak is measured from the enemy's y; otherwise from the
            // hero's y.
            if (_target.transform.position.y < transform.position.y)
            {
                // The peak sits halfway along x and 0.8 + 0.15 × pathLength above the higher of the
                // two. For example, at 4 units apart it is 1.4 above.
                posAttack[0] = new Vector3((posAttack[1].x + transform.position.x) / 2f, (transform.position.y) + 0.8f + pathLength * 0.15f, 0);
            }
            else
            {
                posAttack[0] = new Vector3((posAttack[1].x + transform.position.x) / 2f, (_target.transform.position.y) + 0.8f + pathLength * 0.15f, 0);
            }
            bull.GetComponent<BulletController>().RunDOPath(posAttack);
        }
    }
    private void AttackMonsterSwamp4()
    {
        isattack = true;
        rigi.velocity = Vector2.zero;
        if (!isAttacking)
        {
            FlipEnemy();
        }
        // Plays the attack clip at curTime 4 or more and idles before that; isattack and zero
        // velocity keep it standing while it waits.
        if (curTime >= 4f)
        {
            isAttacking = true;
            SetAnimEnemy("attack", false);
        }
        else if (curTime < 4f)
        {
            SetAnimEnemy("idle", true);
        }
        // The next flee direction points away from the hero except near an edge. A hero to the
        // right gives 0 (left) unless x is below -5.5; a hero to the left gives 1 (right) unless x
        // is above 5.5.
        if (transform.position.x < _target.transform.position.x)
        {
            if (transform.position.x < -5.5f)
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
            if (transform.position.x > 5.5f)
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
