/*
 * Controls a melee tree enemy with an enraged phase. Within distanceAttack and 0.2 units
 * vertically, it strikes when curTime reaches 4. After any hit leaves it below half health, it
 * switches to "attackagry"/"idleagry" with a threshold of 1 and doubles its speed from baseSpeed.
 * Each "attack" event deals the base melee hit.
 */
using UnityEngine;
using Spine;
using DG.Tweening;
public class MonsterTree2 : EnemyController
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
                        // Zeroing velocity and setting isattack keeps it standing while it waits
                        // out curTime in idle.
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
        EventManager.TriggerEvent("MissionSystem", 6, 1);
        EventManager.TriggerEvent("MissionSystem", 1001, 1);
    }
    public override void get_hitPlayer(int damage, PlayerController _Object, int isSkill, bool isCrit, float critDmg, bool isPeneArmor, float peneArmor, bool isEff, int isAfter)
    {
        base.get_hitPlayer(damage, _Object, isSkill, isCrit, critDmg, isPeneArmor, peneArmor, isEff, isAfter);
        // Dividing by 2f keeps the half exact: with hpMaxEnemy 101 the threshold is 50.5, so a
        // health of 50 triggers it.
        if (curHpEnemy < hpMaxEnemy / 2f)
        {
            isCrazy = true;
            // Double base speed, from baseSpeed so it does not stack on repeated hits.
            speed = baseSpeed * 2;
        }
    }
    public override void ActiveSkill(TrackEntry entry, Event e)
    {
        if (e.Data.Name == "attack")
        {
            attackPlayer(false);
        }
    }
}
