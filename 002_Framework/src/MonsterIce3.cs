/*
 * A charger that works on a 10 second cycle driven by curTime. Under 10 it wanders between random
 * points at baseSpeed. At 10, Enemy clears isMove, Running chases the target at triple speed with
 * "run2", and Attack strikes once the target is within 1.2 units and 0.6 in y. The attack event
 * knocks back heroes in front, and a "jump" event spawns two minions. Completing "attack" resets
 * curTime and restarts the wandering.
 */
using UnityEngine;
using ArabicSupport;
using TMPro;
using DG.Tweening;
using Spine.Unity;
using Spine;
public class MonsterIce3 : EnemyController
{
    public override void Attack()
    {
        // The whole attack waits for curTime to reach 10, the same point at which the chase
        // starts.
        if (curTime >= 10f)
        {
            if (_target != null && Mathf.Abs(transform.position.y - _target.transform.position.y) <= 0.6f && !isHurt)
            {
                if (distance < 1.2f)
                {
                    isattack = true;
                    rigi.velocity = Vector2.zero;
                    if (!isAttacking)
                    {
                        FlipEnemy();
                    }
                    isAttacking = true;
                    SetAnimEnemy("attack", false);
                }
            }
        }
    }
    /// <summary>
    /// isMove switches the mode: chase and attack when it is false, and MoveToPoint when it is
    /// true, until curTime reaches 10.
    /// </summary>
    public override void Enemy()
    {
        if (!isMove)
        {
            Running();
            Attack();
        }
        else
        {
            if (curTime < 10f)
            {
                MoveToPoint();
            }
            else
            {
                isMove = false;
            }
        }
    }
    public override void Running()
    {
        if (!isattack && !isAttacking && !isHurt)
        {
            if (curTime >= 10f && _target != null)
            {
                if (transform.position.x < _target.transform.position.x)
                {
                    checkUpdown(0);
                }
                else
                {
                    checkUpdown(1);
                }
                SetAnimEnemy("run2", true);
                speed = baseSpeed * 3f;
            }
            else
            {
                // Before the cycle ends, Running drops back to wandering at normal speed.
                speed = baseSpeed;
                isMove = true;
                randomPoint();
            }
        }   
    }
    public override void checkEventDeathByLeader()
    {
        EventManager.TriggerEvent("MissionSystem", 17, 1);
        EventManager.TriggerEvent("MissionSystem", 1001, 1);
    }
    public override void AnimationComplete(TrackEntry entry)
    {
        // Completions of looping clips return early and leave the attack flags unchanged.
        if (entry.animation.name == "idle" || entry.animation.name == "run" || entry.animation.name == "run2")
        {
            return;
        }
        if (entry.animation.name == "attack")
        {
            randomPoint();
            isMove = true;
            speed = baseSpeed;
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
    public override void checkEventDie()
    {
        EventManager.TriggerEvent("EnemyKiller", idHrKill, 0);
    }
    public override void ActiveSkill(TrackEntry entry, Spine.Event e)
    {
        if (e.Data.name == "attack")
        {
            for (int i = 0; i < GameManager.AllHeroes.Count; i++)
            {
                // Only heroes within 1.8 horizontally and 0.8 vertically, on the side the boss
                // faces, are hit; equal x counts as the right side.
                float getDistance = Mathf.Abs(transform.position.x - GameManager.AllHeroes[i].transform.position.x);
                if (getDistance < 1.8f)
                {
                    if ((GameManager.AllHeroes[i].transform.position.x < transform.position.x && !isRight) ||
                       (GameManager.AllHeroes[i].transform.position.x >= transform.position.x && isRight))
                    {
                        if (Mathf.Abs(GameManager.AllHeroes[i].transform.position.y - transform.position.y) <= 0.8f)
                        {
                            if (GameManager.AllHeroes[i].transform.position.x < transform.position.x)
                            {
                                // Each hero is pushed 2 units away and clamped to ±5.5, so a hero
                                // at x 4.5 on the right ends at 5.5, not 6.5.
                                GameManager.AllHeroes[i].transform.DOMoveX(Mathf.Clamp(GameManager.AllHeroes[i].transform.position.x - 2f, -5.5f, 5.5f), 0.4f).SetEase(Ease.Linear);
                            }
                            else
                            {
                                GameManager.AllHeroes[i].transform.DOMoveX(Mathf.Clamp(GameManager.AllHeroes[i].transform.position.x + 2f, -5.5f, 5.5f), 0.4f).SetEase(Ease.Linear);
                            }
                            GameManager.AllHeroes[i].GetComponent<PlayerController>().get_hit(5, this.gameObject, false, 0, false, true);
                        }
                    }
                }
            }
        }
        else if(e.Data.name == "jump")
        {
            // Both minions appear at the boss, slide 0.3 to either side over 0.3 seconds, and are
            // added to GameManager.AllEnemies at once.
            GameObject minion1 = Instantiate(Resources.Load("EnemyOther/MinionTanker1"), this.transform.position, Quaternion.identity) as GameObject;
            minion1.transform.DOMoveX(transform.position.x + 0.3f, 0.3f).SetEase(Ease.Linear);
            GameManager.AllEnemies.Add(minion1);
            GameObject minion2 = Instantiate(Resources.Load("EnemyOther/MinionTanker2"), this.transform.position, Quaternion.identity) as GameObject;
            minion2.transform.DOMoveX(transform.position.x - 0.3f, 0.3f).SetEase(Ease.Linear);
            GameManager.AllEnemies.Add(minion2);
        }
    }

}
