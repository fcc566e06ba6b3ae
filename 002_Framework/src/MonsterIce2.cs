/*
 * A melee enemy whose second attack throws a HeadIce2 and whose death leaves a LegIce2. The thrown
 * head is kept in _head and handed to the leg, so killing the leg also kills that head. Completing
 * "attack" restores baseSpeed, resets curTime and sends it to a random point.
 */
using UnityEngine;
using ArabicSupport;
using TMPro;
using Spine.Unity;
using Spine;
using DG.Tweening;
public class MonsterIce2 : EnemyController
{
    GameObject _head;
    public override void AnimationComplete(TrackEntry entry)
    {
        if (entry.animation.name == "idle" || entry.animation.name == "run")
        {
            return;
        }
        else if (entry.animation.name == "attack")
        {
            randomPoint();
            isMove = true;
            speed = baseSpeed;
            curTime = 0;
        }
        else if(entry.animation.name == "die1" || entry.animation.name == "die2")
        {
            InstanceLeg();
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
    void InstanceLeg()
    {
        // Only the most recently thrown head is linked to the leg.
        GameObject leg = Instantiate(Resources.Load("EnemyOther/LegIce2"), this.transform.position, Quaternion.identity) as GameObject;
        leg.GetComponent<LegIce2>().Head = _head;
    }
    public override void checkEventDeathByLeader()
    {
        EventManager.TriggerEvent("MissionSystem", 16, 1);
        EventManager.TriggerEvent("MissionSystem", 1001, 1);
    }
    public override void ActiveSkill(TrackEntry entry, Spine.Event e)
    {
        if (e.Data.name == "attack")
        {
            if(entry.animation.name == "attack")
            {
                attackPlayer(false);
            }
            else {
                // The landing point is up to ±2.5 in x and ±1.5 in y from the enemy, then clamped.
                // For example, x 4.8 plus 2.0 gives 6.8, which clamps to 5.5; y stays within -4 to
                // 1.5.
                Vector3 landing = new Vector3(Mathf.Clamp(transform.position.x + UnityEngine.Random.Range(-2.5f, 2.5f), -5.5f, 5.5f), Mathf.Clamp(transform.position.y + UnityEngine.Random.Range(-1.5f, 1.5f), -4, 1.5f), 0);

                _head = Instantiate(Resources.Load("EnemyOther/HeadIce2"), this.transform.position, Quaternion.identity) as GameObject;
                _head.GetComponent<HeadIce2>().RunDotween(landing);
                
                
            }
        }
    }
}
