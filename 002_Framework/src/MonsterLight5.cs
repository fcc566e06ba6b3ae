/*
 * Drives a ranged enemy that keeps a middle distance from its target hero. It fires when the hero
 * is 2 to 4 units away and nearly on the same row. When the hero comes closer than 2, it runs
 * sideways away until curTime reaches 2, then turns and fires. Running steers it toward the hero's
 * row, and AttackWitchLight stops it, faces the hero, stores the aim point and picks the next flee
 * direction in typeMove. AnimationComplete resets curTime after each shot, so the flee-then-fire
 * cycle repeats, and ActiveSkill spawns the bullet on the Spine "attack" event.
 */
using UnityEngine;
using Spine;
using DG.Tweening;
public class MonsterLight5 : EnemyController
{
    /// <summary>
    /// Flee direction used when the hero is close: 0 moves left with the skeleton unflipped, 1
    /// moves right with FlipX set. AttackWitchLight and the x = ±5.5 edge checks choose it.
    /// </summary>
    private int typeMove= 0;
    public GameObject bullet;
    /// <summary>
    /// Hero position captured when an attack starts, read later by ActiveSkill.
    /// </summary>
    private Vector3 aimPoint;
    public override void Attack()
    {
        if (!isHowling)
        {
            // Both bounds are strict, so at exactly 2 units neither this band nor the close branch
            // below fires.
            if (distance < 4 && distance > 2)
            {
                // Every branch that starts an attack needs the hero within 0.2 units vertically.
                if (Mathf.Abs((transform.position.y - _target.transform.position.y)) <= 0.2f)
                    if (!isHurt && _target != null && !isRun && !isSock)
                    {
                        AttackWitchLight();
                    }
            }
            if (distance < 2)
            {
                if (Mathf.Abs((transform.position.y - _target.transform.position.y)) <= 0.2f)
                    if (_target != null && !isAttacking && !isHurt && !isSock)
                    {
                        // While curTime is under 2 it flees instead of shooting; once curTime
                        // reaches 2, the else branch stops the run and fires.
                        if(curTime < 2f)
                        {
                            isRun = true;
                            // Near the stage edges the flee direction flips: past x = 5.5 it heads
                            // left and past -5.5 it heads right, so it turns back instead of
                            // running off either side.
                            if(transform.position.x > 5.5f)
                            {
                                typeMove = 0;
                            }
                            if(transform.position.x < -5.5f)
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
                            SetAnimEnemy("run",true);
                        }
                        else
                        {
                            isRun = false;
                            AttackWitchLight();
                        }
                    }
            }
        }
        else
        {
            // While howling it does not flee; it fires at anything inside distanceAttack on its
            // row, ignoring the 2-unit band.
            isRun = false;
            if (distance < distanceAttack)
            {
                if (Mathf.Abs((transform.position.y - _target.transform.position.y)) <= 0.2f)
                    if (!isHurt && _target != null && !isRun && !isSock)
                    {
                        AttackWitchLight();
                    }
            }
        }
        // Leaving the firing zone (farther than 2.2, or more than 0.2 off vertically) clears the
        // run and attack flags, but only between attacks, so a shot already playing finishes.
        if (_target != null && !isHurt)
        {
            if (distance > 2.2f || Mathf.Abs((transform.position.y - _target.transform.position.y)) > 0.2f)
            {
                if (!isAttacking)
                {
                    isRun = false;
                    isattack = false;
                    isAttacking = false;
                }
            }
        }
    }
    public override void Running()
    {
        // Movement happens only in a neutral state; while any attack, hurt, run, isSock or isRope
        // flag is set, Running leaves velocity untouched.
        if (!isattack && !isAttacking && !isHurt && !isRun && !isSock && !isRope)
        {
            // Type 0 when the hero is to the right, 1 when to the left; checkUpdownWitchLight
            // turns this into a signed speed.
            if (transform.position.x < _target.transform.position.x)
            {
                checkUpdownWitchLight(0);
            }
            else
            {
                checkUpdownWitchLight(1);
            }
            SetAnimEnemy("run", true);
        }
    }
    public override void AnimationComplete(TrackEntry entry)
    {
        // The looping idle and run clips never end a cycle; any other finished clip clears the
        // attack and hurt flags.
        if (entry.animation.name != "idle" && entry.animation.name != "run")
        {
            if (entry.animation.name == "attack")
            {
                // Restarting curTime here sends the next close encounter back into the flee phase
                // of Attack.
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
    public override void checkEventDeathByLeader()
    {
        // Reports the kill to the mission system twice, with 4 and with 1001, each counting 1.
        EventManager.TriggerEvent("MissionSystem", 4, 1);
        EventManager.TriggerEvent("MissionSystem", 1001, 1);
    }
    /// <summary>
    /// Fires on the "attack" Spine event, aiming at aimPoint, the hero position stored when the attack
    /// began, not where the hero stands now.
    /// </summary>
    public override void ActiveSkill(TrackEntry entry, Event e)
    {
        if(e.Data.Name == "attack")
        {
            GameObject bull;
            if(isRight == false)
            {
                bull = Instantiate(bullet, (transform.position + new Vector3(-0.2f, 0.4f, 0)), Quaternion.identity);
            }
            else
            {
                bull = Instantiate(bullet, (transform.position + new Vector3(0.2f, 0.4f, 0)), Quaternion.identity);
            }
            // The bullet gets this enemy as its owner, the stored aimPoint as its destination, and
            // damageEnemy as its damage.
            bull.GetComponent<BulletController>()._object = this.gameObject;
            bull.GetComponent<BulletController>().MoveToPlayer(aimPoint);
            bull.GetComponent<BulletController>().damage = damageEnemy;
        }
    }
    void checkUpdownWitchLight(int type)
    {
        float spd;
        int ad;
        // Type 0 gives spd = +speed and ad = 1; type 1 gives spd = -speed and ad = -1. Multiplying
        // ad by spd later keeps the vertical sign the same whichever way it moves horizontally.
        if(type == 0)
        {
            spd = speed;
            ad = 1;
        }
        else
        {
            spd = -speed;
            ad = -1;
        }
        // More than 0.2 units off the hero's row, it climbs (0.55) or descends (-0.55) through
        // checkConditionMove; within 0.2 it just walks horizontally at spd.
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
        // In the 2–4 band, or close but near a stage edge (|x| > 5), it moves only vertically at
        // 0.55 × speed, lining up without changing its horizontal distance.
        if((distance < 4 && distance > 2) || (distance < 2 && (transform.position.x > 5 || transform.position.x < -5)))
        {
            rigi.velocity = new Vector2(0, numberY * speed);
            FlipType(_type);
        }
        else if(distance <= 2)
        {
            // Too close: the x part -0.6 × spd points away from the hero, while numberY × ad × spd
            // keeps the climb sign. With speed 2 and climbing, type 0 gives (-1.2, 1.1) and type 1
            // gives (1.2, 1.1).
            rigi.velocity = new Vector2(-0.6f, numberY * ad) * spd;
            FlipType2(_type);
        }
        else
        {
            // At 4 units or farther it moves diagonally, 0.6 × spd toward the hero while changing
            // rows.
            rigi.velocity = new Vector2(0.6f, numberY * ad) * spd;
            FlipType(_type);
        }
    }
    private void AttackWitchLight()
    {
        isattack = true;
        rigi.velocity = Vector2.zero;
        // aimPoint and facing are refreshed only between attacks, so a shot in progress keeps the
        // position captured when it began.
        if (!isAttacking)
        {
            if (_target != null)
            {
                aimPoint = _target.transform.position;
            }
            FlipEnemy();
        }
        // At curTime 2 or more the attack clip starts, and isAttacking stays set until
        // AnimationComplete; below 2 it idles in place.
        if (curTime >= 2f)
        {
            isAttacking = true;
            SetAnimEnemy("attack", false);
        }
        else if (curTime < 2f)
        {
            SetAnimEnemy("idle", true);
        }
        // Picks the next flee direction away from the hero. A hero to the right gives 0 (left)
        // unless x is already below -5.5; a hero to the left gives 1 (right) unless x is already
        // above 5.5.
        if(transform.position.x < _target.transform.position.x)
        {
            if (transform.position.x < -5.5f)
            {
                typeMove = 1;
            }
            else
            {
                typeMove = 0;
            }
        }else
        {
            if (transform.position.x >5.5f)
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
