/*
 * Melee enemy that switches to angrier animations below half health. Attack waits until curTime
 * reaches 4 seconds, or 1 when crazy, before swinging, and idles in place in between. Attack also
 * accumulates curTimeA. A hit taken while crazy, with curTimeA at 5 or more, triggers an immediate
 * attackagry2 counter on the attacker, and that animation's completion resets curTimeA.
 */
using UnityEngine;

public class MonsterTree3 : EnemyController
{
    private float curTimeA;
    /// <summary>
    /// curTimeA grows only while Attack is being called, so the counter's 5-second cooldown only
    /// counts that time.
    /// </summary>
    public override void Attack()
    {
        curTimeA += Time.deltaTime;
        if (distance < distanceAttack)
        {
            if (_target != null)
            {
                if (Mathf.Abs(transform.position.y - _target.transform.position.y) <= 0.2f)
                {
                    if (!isHurt)
                    {
                        isattack = true;
                        rigi.velocity = Vector2.zero;
                        if (!isAttacking)
                        {
                            FlipEnemy();
                        }
                        if (!isCrazy)
                        {
                            // Between swings it holds an idle pose instead of moving.
                            if (curTime >= 4f)
                            {
                                isAttacking = true;
                                SetAnimEnemy("attack", false);
                            }
                            else
                            {
                                SetAnimEnemy("idle", true);
                            }
                        }
                        else
                        {
                            if (curTime >= 1f)
                            {
                                isAttacking = true;
                                SetAnimEnemy("attackagry", false);
                            }
                            else
                            {
                                SetAnimEnemy("idleagry", true);
                            }
                        }
                    }
                }
            }
        }
        // When the target is out of range or height, the flags are cleared only if no swing is
        // playing, so a swing in progress is not cut short here.
        if (_target != null)
        {
            if (distance >= distanceAttack ||
                Mathf.Abs(transform.position.y - _target.transform.position.y) > 0.2f)
            {
                if (!isAttacking)
                {
                    isattack = false;
                    isAttacking = false;
                }
            }
        }
    }

    /// <summary>
    /// Reports the kill to MissionSystem as two counters, each incremented by 1.
    /// </summary>
    public override void checkEventDeathByLeader()
    {
        // ChestBoss
        EventManager.TriggerEvent("MissionSystem", 7, 1);
        // Daily
        EventManager.TriggerEvent("MissionSystem", 1001, 1);
    }

    public override void AnimationComplete(Spine.TrackEntry entry)
    {
        base.AnimationComplete(entry);
        if (entry.animation.name == "attackagry2")
        {
            curTimeA = 0;
        }
    }

    public override void get_hitPlayer(int damage, PlayerController _Object, int isSkill, bool isCrit, float critDmg, bool isPeneArmor, float peneArmor, bool isEff, int isAfter)
    {
        base.get_hitPlayer(damage, _Object, isSkill, isCrit, critDmg, isPeneArmor, peneArmor, isEff, isAfter);
        // Example: hpMaxEnemy 1000 with 499 HP left makes it crazy. Nothing in this class clears
        // isCrazy.
        if(curHpEnemy < hpMaxEnemy / 2f)
        {
            isCrazy = true;
        }
        if (!isDeath && isCrazy)
        {
            if (!isAttacking && curTimeA >= 5)
            {
                isattack = true;
                rigi.velocity = Vector2.zero;
                // Retargets onto whoever landed the hit.
                _target = _Object.gameObject;
                if (!isAttacking)
                {
                    FlipEnemy();
                }
                isAttacking = true;
                SetAnimEnemy("attackagry2", false);
            }
        }
    }

    public override void ActiveSkill(Spine.TrackEntry entry, Spine.Event e)
    {
        if (e.Data.name == "attack")
        {
            attackPlayer(false);                
        }
    }
}
