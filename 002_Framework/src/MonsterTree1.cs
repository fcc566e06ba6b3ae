/*
 * Drives a melee tree enemy that enrages below half health. Normally it attacks a hero within
 * distanceAttack on its row when curTime reaches 4. Once a hit sets isCrazy, it switches to the
 * "attackagry" and "idleagry" clips with a threshold of 1 and moves at 1.2 × baseSpeed. Each
 * "attack" event applies the base melee hit.
 */
using UnityEngine;
using Spine;
using DG.Tweening;
public class MonsterTree1 : EnemyController
{
    public override void Attack()
    {
        if (distance < distanceAttack)
        {
            if (_target != null)
            {
                if (Mathf.Abs((transform.position.y - _target.transform.position.y)) <= 0.2f)
                    if (!isHurt)
                    {
                        isattack = true;
                        rigi.velocity = Vector2.zero;
                        if (!isAttacking)
                        {
                            FlipEnemy();
                        }
                        // Enraged, the attack threshold on curTime drops from 4 to 1 and the angry
                        // clips are used.
                        if (!isCrazy)
                        {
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
        if (_target != null)
        {
            // Out of range or off the row, the flags clear only when no attack clip is playing, so
            // a swing in progress finishes.
            if (distance >= distanceAttack || Mathf.Abs((transform.position.y - _target.transform.position.y)) > 0.2f)
            {
                if (!isAttacking)
                {
                    isattack = false;
                    isAttacking = false;
                }
            }
        }
    }
    public override void checkEventDeathByLeader()
    {
        EventManager.TriggerEvent("MissionSystem", 5, 1);
        EventManager.TriggerEvent("MissionSystem", 1001, 1);
    }
    public override void get_hitPlayer(int damage, PlayerController _Object, int isSkill, bool isCrit, float critDmg, bool isPeneArmor, float peneArmor, bool isEff,int isAfter)
    {
        base.get_hitPlayer(damage, _Object, isSkill, isCrit, critDmg, isPeneArmor, peneArmor, isEff, isAfter);
        // Strictly below half: with hpMaxEnemy 100, a health of 50 does not trigger it and
        // anything lower does.
        if (curHpEnemy < hpMaxEnemy / 2f)
        {
            isCrazy = true;
            // Scaled from baseSpeed, not speed, so repeated hits do not stack the boost.
            speed =  baseSpeed * 1.2f;
        }
    }
    public override void ActiveSkill(TrackEntry entry, Event e)
    {
        if(e.Data.Name == "attack")
        {
            attackPlayer(false);
        }
    }
}
