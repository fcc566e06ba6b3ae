/*
 * Ranged enemy that keeps a band of distance from its target. Between 2.2 and 4 it stops and fires
 * bullets. Closer than 2.2 it runs away while curTime is under 2 seconds, then stands and fires.
 * Running steers it toward the band through checkUpdownMonsterTree4 and checkConditionMove, lining
 * up vertically with the target. While howling it fires at any range under 4. Below half health it
 * uses attackagry, whose successive attack events shoot from different offsets chosen by
 * countAtkAgry.
 */
using UnityEngine;

public class MonsterTree4 : EnemyController
{
    /// <summary>
    /// Retreat direction: 0 runs left and 1 runs right. AttackMonsterTree4 presets it away from the
    /// target, and it flips near x ±5.5.
    /// </summary>
    private int typeMove;
    public GameObject bullet;
    private int countAtkAgry;
    public override void Attack()
    {
        if (!isHowling)
        {
            // Firing band. A distance of exactly 2.2 matches neither this branch nor the retreat
            // branch below.
            if (distance < 4f && distance > 2.2f)
            {
                if (Mathf.Abs(transform.position.y - _target.transform.position.y) <= 0.2f)
                {
                    if (!isHurt)
                    {
                        if (_target != null)
                        {
                            if (!isRun)
                            {
                                if(!isSock)
                                {
                                    AttackMonsterTree4();                                    
                                }
                            }
                        }
                    }
                }
            }
            // RUN
            if (distance < 2.2f)
            {
                if (Mathf.Abs(transform.position.y - _target.transform.position.y) <= 0.2f)
                {
                    if (_target != null)
                    {
                        if (!isAttacking)
                        {
                            if (!isHurt)
                            {
                                if(!isSock)
                                {
                                    if (curTime < 2f)
                                    {
                                        isRun = true;
                                        // Near an arena edge the retreat turns back: past x 5.5 it
                                        // runs left, past -5.5 it runs right.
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
                                        AnimRun();
                                    }
                                    else
                                    {
                                        // Once curTime reaches 2, the retreat ends and it fires
                                        // from where it stands.
                                        isRun = false;
                                        AttackMonsterTree4();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // Howling cancels any retreat.
            isRun = false;
            if (distance < 4f)
            {
                if (Mathf.Abs(transform.position.y - _target.transform.position.y) <= 0.2f)
                {
                    if (!isHurt)
                    {
                        if (_target != null)
                        {
                            if (!isRun)
                            {
                                if(!isSock)
                                {
                                    AttackMonsterTree4();                                    
                                }
                            }
                        }
                    }
                }
            }
        }              
        // The flags are cleared only when it is neither hurt nor mid-attack, so a shot already
        // started plays out.
        if (_target != null)
        {
            if (distance > 2.4f || Mathf.Abs(transform.position.y - _target.transform.position.y) > 0.2f)
            {
                if (!isHurt)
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
    }

    /// <summary>
    /// Skipped while retreating, so the retreat velocity set in Attack is not overwritten. Type 0
    /// means the target is to the right.
    /// </summary>
    public override void Running()
    {
        if (!isattack)
        {
            if (!isAttacking)
            {
                if (!isHurt)
                {
                    if(!isRun)
                    {
                        if(transform.position.x < _target.transform.position.x)
                        {
                            checkUpdownMonsterTree4(0);
                        }
                        else
                        {
                            checkUpdownMonsterTree4(1);
                        }
                        AnimRun();
                    }
                }
            }
        }
    }

    public override void checkEventDeathByLeader()
    {
        // ChestBoss
        EventManager.TriggerEvent("MissionSystem", 8, 1);
        // Daily
        EventManager.TriggerEvent("MissionSystem", 1001, 1);
    }

    public override void AnimationComplete(Spine.TrackEntry entry)
    {
        if (entry.animation.name != "idle")
        {
            if(entry.animation.name != "run")
            {
                if(entry.animation.name != "idleagry")
                {
                    if(entry.animation.name != "runagry")
                    {
                        // A finished shot resets curTime, which starts the 2-second wait, and
                        // resets countAtkAgry for the next attackagry.
                        if(entry.animation.name == "attack" || entry.animation.name == "attackagry")
                        {
                            curTime = 0;
                            countAtkAgry = 0;
                        }
                        else if(entry.animation.name == "die1" || entry.animation.name == "die2")
                        {
                            AfterDie();
                        }
                        isattack = false;
                        isAttacking = false;
                        isHurt = false;
                    }
                }
            }
        }
    }

    public override void get_hitPlayer(int damage, PlayerController _Object, int isSkill, bool isCrit, float critDmg, bool isPeneArmor, float peneArmor, bool isEff, int isAfter)
    {
        base.get_hitPlayer(damage, _Object, isSkill, isCrit, critDmg, isPeneArmor, peneArmor, isEff, isAfter);
        if(curHpEnemy < hpMaxEnemy / 2f)
        {
            isCrazy = true;
        }
    }

    public override void ActiveSkill(Spine.TrackEntry entry, Spine.Event e)
    {
        if (e.Data.name == "attack")
        {
            // attackagry shoots once per attack event, so an animation with several events fires
            // from these offsets in turn. From the third event on, it reuses the last offset.
            if (entry.animation.name == "attack")
            {
                ShowBullet(new Vector3(0.66f, 0.55f, 0));
            }
            else
            {
                if(countAtkAgry == 0)
                {
                    ShowBullet(new Vector3(0.65f, 0.45f, 0));
                }
                else if(countAtkAgry == 1)
                {
                    ShowBullet(new Vector3(0.6f, 0.5f, 0));
                }
                else
                {
                    ShowBullet(new Vector3(0.66f, 0.55f, 0));
                }
                countAtkAgry++;
            }
        }
    }

    /// <summary>
    /// pos is given for facing right, and its x is mirrored when facing left. The bullet gets a
    /// force of 200 along the facing, plus this enemy's damage and itself as owner.
    /// </summary>
    private void ShowBullet(Vector3 pos)
    {
        GameObject go;
        if (!isRight)
        {
            go = Instantiate(bullet, transform.position+new Vector3(-pos.x, pos.y, 0), Quaternion.identity);
            go.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 200);
        }
        else
        {
            go = Instantiate(bullet, transform.position + new Vector3(pos.x, pos.y, 0), Quaternion.identity);
            go.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 200);
        }
        go.GetComponent<BulletController>().damage = damageEnemy;
        go.GetComponent<BulletController>()._object = gameObject;
    }

    /// <summary>
    /// For type 0, speedMove and direction are positive; type 1 negates both. Vertical steering
    /// only starts when the heights differ by more than 0.2; otherwise it moves straight along x.
    /// </summary>
    private void checkUpdownMonsterTree4(int type)
    {
        float speedMove;
        int direction;
        if(type == 0)
        {
            speedMove = speed;
            direction = 1;
        }
        else
        {
            speedMove = -speed;
            direction = -1;
        }
        if(transform.position.y < _target.transform.position.y && Mathf.Abs(transform.position.y - _target.transform.position.y) > 0.2f)
        {
            checkConditionMove(0.55f, speedMove, direction, type);
        }
        else if(transform.position.y > _target.transform.position.y && Mathf.Abs(transform.position.y - _target.transform.position.y) > 0.2f)
        {
            checkConditionMove(-0.55f, speedMove, direction, type);
        }
        else
        {
            rigi.velocity = Vector2.right * speedMove;
            FlipType(type);
        }
    }

    /// <summary>
    /// &amp;&amp; binds before ||, so the first branch holds inside the firing band, or when too
    /// close but past x ±5 with no room to back off; it then moves only vertically at
    /// numberY*speed. When too close otherwise, it backs away in x while closing in y; beyond 4 it
    /// moves toward the target. Example: speed 2, target above and to the right at distance 5 gives
    /// type 0 and numberY 0.55, so velocity is (1.2, 1.1).
    /// </summary>
    private void checkConditionMove(float numberY,float spd,int ad,int _type)
    {
        if (distance < 4f && distance > 2.2f || distance < 2.2f && (transform.position.x > 5f || transform.position.x < -5f))
        {
            rigi.velocity = new Vector2(0, numberY * speed);
            FlipType(_type);
        }
        else if(distance <= 2.2f)
        {
            // ad and spd share a sign, so the y part is always numberY*speed, toward the target,
            // while x is always away from it.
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
    /// It fires when curTime is at least 2 and idles otherwise. It also presets typeMove away from
    /// the target for the next retreat.
    /// </summary>
    private void AttackMonsterTree4()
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
            if (!isCrazy)
            {
                SetAnimEnemy("attack", false);
            }
            else
            {
                SetAnimEnemy("attackagry", false);
            }
        }
        else
        {
            Idle();
        }
        // Beyond x ±6.5 on the target's far side there is no room to flee that way, so typeMove
        // points back past the target instead.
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
