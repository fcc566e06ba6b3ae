/*
 * Controls a support enemy that stands still once a hero is within 10 units. When curTime reaches
 * 10 it plays "attack", whose event spawns a child enemy from Resources. Otherwise it looks for a
 * hurt ally and plays "attack2" on it once current_timeA passes 1, healing that ally on the clip's
 * event. The heal target stays in targetbuff until it is back at full health; then a new scan of
 * GameManager.AllEnemies picks the next.
 */
using UnityEngine;
using Spine;
using DG.Tweening;
public class MonsterSwamp5 : EnemyController
{
    /// <summary>
    /// The ally being healed; cleared once its curHpEnemy reaches hpMaxEnemy.
    /// </summary>
    private GameObject targetbuff;
    private float current_timeA = 0;
    public override void Attack()
    {
        // Counts on every call, even out of range; AnimationComplete resets it after each heal.
        current_timeA += Time.deltaTime;
        if (distance < 10)
        {
            if (_target != null && !isHurt)
            {
                isattack = true;
                rigi.velocity = Vector2.zero;
                // The summon takes priority over healing whenever curTime is 10 or more.
                if (curTime >= 10f)
                {
                    if (!isAttacking)
                    {
                        FlipEnemy();
                    }
                    isAttacking = true;
                    SetAnimEnemy("attack", false);
                }
                else
                {
                    if(targetbuff != null)
                    {
                        if(targetbuff.GetComponent<EnemyController>().curHpEnemy >= targetbuff.GetComponent<EnemyController>().hpMaxEnemy)
                        {
                            targetbuff = null;
                        }
                    }
                    if(targetbuff == null)
                    {
                        // Takes the first list entry that is tagged "Enemy", below max health and
                        // not itself. The call that searches only idles, so the heal starts on a
                        // later call.
                        for(int i = 0; i < GameManager.AllEnemies.Count; i++)
                        {
                            if (GameManager.AllEnemies[i].CompareTag("Enemy") && GameManager.AllEnemies[i].GetComponent<EnemyController>().curHpEnemy < GameManager.AllEnemies[i].GetComponent<EnemyController>().hpMaxEnemy && GameManager.AllEnemies[i] != this.gameObject)
                            {
                                targetbuff = GameManager.AllEnemies[i];
                                break;
                            }
                        }
                        SetAnimEnemy("idle", true);
                    }
                    else if(current_timeA > 1.0f)
                    {
                        if (!isAttacking)
                        {
                            // attack2 faces the ally, not the hero; FlipTargetBuff sets isRight
                            // and FlipX together.
                            FlipTargetBuff();
                        }
                        isAttacking = true;
                        SetAnimEnemy("attack2", false);
                    }
                    else
                    {
                        SetAnimEnemy("idle", true);
                    }
                    
                }

            }
        }
    }
    public override void checkEventDeathByLeader()
    {
        EventManager.TriggerEvent("MissionSystem", 14, 1);
        EventManager.TriggerEvent("MissionSystem", 1001, 1);
    }
    void FlipTargetBuff()
    {
        if (transform.position.x < targetbuff.transform.position.x)
        {
            isRight = true;
            skeletonEnemy.skeleton.FlipX = true;
        }
        else
        {
            isRight = false;
            skeletonEnemy.skeleton.FlipX = false;
        }
    }
    public override void AnimationComplete(TrackEntry entry)
    {
        // Base completion handling runs first; attack2 also restarts current_timeA, so heals need
        // another full second of Attack calls.
        base.AnimationComplete(entry);
        if(entry.animation.name == "attack2")
        {
            current_timeA = 0;
        }
    }
    public override void ActiveSkill(TrackEntry entry, Event e)
    {
        if(e.Data.Name == "attack")
        {
            if (entry.animation.name == "attack")
            {
                // The child copies this enemy's pointText and level, is marked isChild, and is
                // added to AllEnemies so the heal scan can find it.
                GameObject summon = (GameObject)Instantiate(Resources.Load("Enemy/10"), transform.position, Quaternion.identity);
                summon.GetComponent<EnemyController>().pointText = pointText;
                summon.GetComponent<EnemyController>().lvEnemy = lvEnemy;
                summon.GetComponent<EnemyController>().isChild = true;
                GameManager.AllEnemies.Add(summon);
            }
            else if (entry.animation.name == "attack2" && targetbuff != null)
            {
                // Each heal key gives the hurt ally this monster's attack in health, up to its max.
                EnemyController ally = targetbuff.GetComponent<EnemyController>();
                ally.curHpEnemy = Mathf.Min(ally.curHpEnemy + damageEnemy, ally.hpMaxEnemy);
            }
        }
    }
}
