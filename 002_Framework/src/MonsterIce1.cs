/*
 * A melee boss whose moves are chosen in Attack when the target is within 1.4 units on the same
 * row. Once curTime exceeds 20 it enters a special state and plays "skill2" five times in a row,
 * slowing heroes within 2 units. Otherwise it strikes each time current_timeA passes 4, and
 * "skill1" replaces "attack" on every fourth strike. AnimationComplete advances these counters and
 * timers, and the slow is lifted when skill2 ends or the boss dies.
 */
using UnityEngine;
using ArabicSupport;
using TMPro;
using DG.Tweening;
using Spine.Unity;
using Spine;
public class MonsterIce1 : EnemyController
{
    public override void ActiveSkill(TrackEntry entry, Spine.Event e)
    {
        if (e.Data.name == "attack")
        {
            if (entry.animation.name == "attack")
            {
                attackPlayer(false);
            }
            else if (entry.animation.name == "skill1")
            {
                // During "skill1", a target within 1.5 is pushed 0.8 away from the boss over 0.25
                // seconds, hit for 5 and given Sock(2).
                if (_target != null && distance < 1.5f)
                {
                    if (_target.transform.position.x >= transform.position.x)
                    {
                        _target.transform.DOMoveX(_target.gameObject.transform.position.x + 0.8f, 0.25f).SetEase(Ease.Linear);
                    }
                    else
                    {
                        _target.transform.DOMoveX(_target.gameObject.transform.position.x - 0.8f, 0.25f).SetEase(Ease.Linear);
                    }
                    _target.GetComponent<PlayerController>().get_hit(5, this.gameObject, false, 1, false, true);
                    _target.GetComponent<PlayerController>().Sock(2f);
                }
            }
            
        }       
    }
    float current_timeA;
    int countSkill2;
    /// <summary>
    /// It starts at 1, so strikes 1 to 3 use "attack" and the 4th uses "skill1"; then strikes 5 to
    /// 7 use "attack" and the 8th uses "skill1".
    /// </summary>
    int countAtkA = 1;
    public override void Attack()
    {        
        current_timeA += Time.deltaTime;

        if (distance < 1.4f)
        {

           if (_target != null && Mathf.Abs(transform.position.y - _target.transform.position.y) <= 0.2f && !isHurt && !isSpecial)
           {
                isattack = true;
                rigi.velocity = Vector2.zero;

                if(curTime > 20f)
                {
                    isAttacking = true;
                    isSpecial = true;
                    SetAnimEnemy("skill2", false);
                }
                else if(current_timeA > 4f)
                {
                    isAttacking = true;
                    if (countAtkA % 4 != 0)
                    {
                        SetAnimEnemy("attack", false);
                    }
                    else 
                    {
                        SetAnimEnemy("skill1", false);
                    }
                }
                else
                {
                    SetAnimEnemy("idle", true);
                }

           }
        }

        // This runs on every call while special, so a hero who leaves the 2 unit radius has the
        // slow ended on the next call.
        if (isSpecial)
        {
            for (int i = 0; i < GameManager.AllHeroes.Count; i++)
            {
                float dis = Vector3.Distance(transform.position, GameManager.AllHeroes[i].transform.position);
                if(dis < 2)
                {
                    GameManager.AllHeroes[i].GetComponent<PlayerController>().SlowIce();
                }
                else
                {
                    GameManager.AllHeroes[i].GetComponent<PlayerController>().EndSlowIce();
                }
            }
        }
    }

    public override void checkEventDeathByLeader()
    {
        EventManager.TriggerEvent("MissionSystem", 15, 1);
        EventManager.TriggerEvent("MissionSystem", 1001, 1);
    }
    public override void get_hitPlayer(int damage, PlayerController _Object, int isSkill, bool isCrit = false, float critDmg = 0, bool isPeneArmor = false, float peneArmor = 0, bool isEff = false, int isAfter = 0)
    {
        base.get_hitPlayer(damage, _Object, isSkill, isCrit, critDmg, isPeneArmor, peneArmor, isEff, isAfter);
        if (isDeath)
        {
            for (int i = 0; i < GameManager.AllHeroes.Count; i++)
            {
                GameManager.AllHeroes[i].GetComponent<PlayerController>().EndSlowIce();
            }
        }
    }
    public override void AnimationComplete(TrackEntry entry)
    {
        // Looping clips return early, so their completions do not clear the attack flags in the
        // middle of a move.
        if (entry.animation.name == "idle" || entry.animation.name == "run" || entry.animation.name == "run2")
        {
            return;
        }
        if (entry.animation.name == "skill2")
        {
            // countSkill2 climbs from 0 to 4 across the replays, so "skill2" plays five times
            // before the special state and both timers reset.
            if (countSkill2 < 4)
            {
                countSkill2++;
                skeletonEnemy.state.SetAnimation(0, "skill2", false);
            }
            else
            {
                for (int i = 0; i < GameManager.AllHeroes.Count; i++)
                {
                    GameManager.AllHeroes[i].GetComponent<PlayerController>().EndSlowIce();
                }
                current_timeA = 0;
                curTime = 0;
                isSpecial = false;
                isattack = false;
                isAttacking = false;
                isHurt = false;
                countSkill2 = 0;
            }
            return;
        }
        if (entry.animation.name == "attack" || entry.animation.name == "skill1")
        {
            // After each strike it calls randomPoint, sets isMove, and restarts the 4 second wait.
            randomPoint();
            isMove = true;
            current_timeA = 0;
            countAtkA++;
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
