/*
 * Ranged enemy that shoots and retreats, and also summons every 15 seconds. Attack adds to
 * curTime2. Below 15 it fires between 2.1 and 4.5 and retreats when closer than 2.1 while curTime
 * is under timeAtkA. From 15 on it plays attack2, or attackagry2 when crazy, whatever the
 * distance. The attack2 event spawns a child enemy, and that animation's completion resets
 * curTime2, restarting the count. Running steers it toward the firing band through
 * checkUpdownTree5 and checkConditionMove.
 */
using UnityEngine;

public class MonsterTree5 : EnemyController
{
    private int typeMove;
    /// <summary>
    /// Seconds of Attack calls since the last summon animation completed.
    /// </summary>
    private float curTime2;
    public GameObject bullet;
    /// <summary>
    /// Seconds curTime must reach before a shot; it is also how long a close-range retreat may
    /// last.
    /// </summary>
    private float timeAtkA = 2;
    public override void Attack()
    {
        curTime2 += Time.deltaTime;
        if (!isHowling)
        {
            // Under 15 seconds it uses the normal shoot-or-retreat behaviour.
            if (curTime2 < 15f)
            {
                if (distance < 4.5f && distance > 2.1f)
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
                                        AttackMonsterTree5();
                                    }
                                            
                                }
                            }
                        }
                    }
                }
                // RUN
                if (distance < 2.1f)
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
                                        // Retreats while curTime is under timeAtkA and shoots once
                                        // it reaches it, the same shape as the 2-second rule in
                                        // the other ranged tree.
                                        if (curTime < timeAtkA)
                                        {
                                            isRun = true;
                                            // Near an arena edge the retreat turns back: past x
                                            // 5.5 it runs left, past -5.5 it runs right.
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
                                            isRun = false;
                                            AttackMonsterTree5();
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
                // Summon branch. There are no distance, height or target checks; only howling
                // keeps it from running.
                isattack = true;
                rigi.velocity = Vector2.zero;
                if (!isAttacking)
                {
                    FlipEnemy();
                }
                isAttacking = true;
                if (!isCrazy)
                {
                    SetAnimEnemy("attack2", false);
                }
                else
                {
                    SetAnimEnemy("attackagry2", false);
                }
            }
        }
        else
        {
            // While howling it fires at any range under 4.5 and never summons.
            if (distance < 4.5f)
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
                                    AttackMonsterTree5();
                                }                                        
                            }
                        }
                    }
                }
            }
        }              
        if (_target != null)
        {
            // The release uses the outer 4.5 edge of the band, so inside the band the attack flags
            // stay set until an animation completes.
            if (distance > 4.5f || Mathf.Abs(transform.position.y - _target.transform.position.y) > 0.2f)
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

    public override void checkEventDeathByLeader()
    {
        // ChestBoss
        EventManager.TriggerEvent("MissionSystem", 9, 1);
        // Daily
        EventManager.TriggerEvent("MissionSystem", 1001, 1);
    }

    /// <summary>
    /// Skipped while retreating, so the retreat velocity set in Attack stays. Type 0 means the
    /// target is to the right.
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
                            checkUpdownTree5(0);
                        }
                        else
                        {
                            checkUpdownTree5(1);
                        }
                        AnimRun();
                    }
                }
            }
        }
    }

    public override void get_hitPlayer(int damage, PlayerController _Object, int isSkill, bool isCrit, float critDmg, bool isPeneArmor, float peneArmor, bool isEff, int isAfter)
    {
        base.get_hitPlayer(damage, _Object, isSkill, isCrit, critDmg, isPeneArmor, peneArmor, isEff, isAfter);
        // Crossing half health switches every attack to its angry variant. Example: hpMaxEnemy 600
        // with 299 HP left.
        if(curHpEnemy < hpMaxEnemy / 2f)
        {
            isCrazy = true;
            // Also sets timeAtk to 8.
            timeAtk = 8;
        }
    }

    public override void AnimationComplete(Spine.TrackEntry entry)
    {
        if(entry.animation.name != "idle")
        {
            if(entry.animation.name != "run")
            {
                if(entry.animation.name != "idleagry")
                {
                    if(entry.animation.name != "runagry")
                    {
                        if(entry.animation.name == "attack" || entry.animation.name == "attackagry")
                        {
                            // A finished shot restarts the timeAtkA wait.
                            curTime = 0;
                        }
                        else if(entry.animation.name == "attack2" || entry.animation.name == "attackagry2")
                        {
                            // A finished summon restarts the 15-second count in curTime2.
                            curTime2 = 0;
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

    public override void ActiveSkill(Spine.TrackEntry entry, Spine.Event e)
    {
        if (e.Data.name == "attack")
        {
            if (entry.animation.name == "attack" || entry.animation.name == "attackagry")
            {
                ShowBullet(new Vector3(0.75f,0.4f,0));
            }
            else if(entry.animation.name == "attack2" || entry.animation.name == "attackagry2")
            {
                // Loads the Enemy/5 prefab from Resources at this enemy's position, passes on
                // pointText and lvEnemy, marks it isChild, and registers it in
                // GameManager.AllEnemies.
                GameObject go = Instantiate(Resources.Load("Enemy/5"), transform.position, Quaternion.identity) as GameObject;
                go.GetComponent<EnemyController>().pointText = pointText;
                go.GetComponent<EnemyController>().lvEnemy = lvEnemy;
                go.GetComponent<EnemyController>().isChild = true;
                GameManager.AllEnemies.Add(go);
            }
        }
    }

    /// <summary>
    /// pos is given for facing right, and its x is mirrored when facing left. The bullet gets a
    /// force of 350 along the facing, plus this enemy's damage and itself as owner.
    /// </summary>
    private void ShowBullet(Vector3 pos)
    {
        GameObject go;
        if (!isRight)
        {
            go = Instantiate(bullet, transform.position + new Vector3(-pos.x, pos.y, 0), Quaternion.identity);
            go.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 350);
        }
        else
        {
            go = Instantiate(bullet, transform.position + new Vector3(pos.x, pos.y, 0), Quaternion.identity);
            go.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 350);
        }
        go.GetComponent<BulletController>().damage = damageEnemy;
        go.GetComponent<BulletController>()._object = gameObject;
    }

    /// <summary>
    /// Unlike the straight-line case, the skeleton is flipped here before steering: type 0 sets
    /// flipX true, toward a target on the right. Vertical steering only starts when the heights
    /// differ by more than 0.2.
    /// </summary>
    private void checkUpdownTree5(int type)
    {
        float speedMove;
        int direction;
        if(type == 0)
        {
            speedMove = speed;
            direction = 1;
            skeletonEnemy.skeleton.flipX = true;
        }
        else
        {
            speedMove = -speed;
            direction = -1;
            skeletonEnemy.skeleton.flipX = false;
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
    /// The first branch holds inside the 2.1 to 4.5 band, or when too close but past x ±5; it then
    /// moves only vertically at numberY*speed. Example: speed 1.5, target below and to the left at
    /// distance 1.8, x 0 gives type 1, numberY -0.55, spd -1.5 and ad -1, so velocity is (0.9,
    /// -0.825), away in x and down toward the target.
    /// </summary>
    private void checkConditionMove(float numberY, float spd, int ad, int _type)
    {
        if (distance < 4.5f && distance > 2.1f || distance < 2.1f && (transform.position.x > 5f || transform.position.x < -5f))
        {
            rigi.velocity = new Vector2(0, numberY * speed);
            FlipType(_type);
        }
        else if (distance <= 2.1f)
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
    /// It fires once curTime reaches timeAtkA and idles otherwise.
    /// </summary>
    private void AttackMonsterTree5()
    {
        isattack = true;
        rigi.velocity = Vector2.zero;
        if (!isAttacking)
        {
            FlipEnemy();
        }
        if (curTime >= timeAtkA)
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
            if(curTime < timeAtkA)
            {
                Idle();
            }
        }
        // Presets typeMove away from the target for the next retreat. Beyond x ±6.5 on the
        // target's far side it points back past the target instead.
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
