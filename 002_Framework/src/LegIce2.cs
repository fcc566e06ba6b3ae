/*
 * A leg spawned when MonsterIce2 dies. While "start" plays it ignores damage; that clip's
 * completion enables its BoxCollider2D and adds it to GameManager.AllEnemies. After that it
 * wanders between random points. On touching a unit it plays "hit", deals 5 damage and pauses
 * until "up" ends and 2 more seconds pass, or until EndRope runs. Damage that kills it also calls
 * Die on the linked HeadIce2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ArabicSupport;
using Spine.Unity;
using Spine;
public class LegIce2 : EnemyController
{
    bool isStart;
    bool isHit;
    Collider2D[] hit;
    public GameObject Head;
    public override void Start()
    {
        base.Start();
        isStart = true;
        isAttacking = true;
        SetAnimEnemy("start", false);
    }
    public override void Update()
    {
        if (!isDeath && !isStart && !isHit)
        {
            hit = Physics2D.OverlapCircleAll(transform.position + new Vector3(0, 0.2f, 0), 0.4f, 1 << LayerMask.NameToLayer("Unit"));
            if (hit != null)
            {
                for (int i = 0; i < hit.Length; i++)
                {
                    float distance = Vector2.Distance(transform.position, hit[i].gameObject.transform.position);
                    // The overlap circle sits 0.2 above the leg, so this second check against the
                    // leg's own position limits hits to units within 0.4 of it; break stops after
                    // the first victim.
                    if (distance < 0.4f)
                    {
                        SetAnimEnemy("hit", false);
                        isHit = true;
                        hit[i].gameObject.GetComponent<PlayerController>().get_hit(5, this.gameObject, false, 0, false, true, true);
                        break;
                    }

                }
            }
            // randomPoint runs once per trip and later frames call MoveToPoint, which is skipped
            // on the frame a hit was just landed.
            if (!isMove)
            {
                isMove = true;
                randomPoint();
            }
            else
            {if(!isHit)
                MoveToPoint();
            }
        }
    }
    public override void AnimationComplete(TrackEntry entry)
    {
        if (entry.animation.name == "start")
        {
            isStart = false;
            GetComponent<BoxCollider2D>().enabled = true;
            GameManager.AllEnemies.Add(this.gameObject);
        }   
        else if (entry.animation.name == "hit")
        {
            // If the leg died during "hit", it plays "die1" instead of recovering, and that
            // completion calls AfterDie.
            if (!isDeath)
            {
                SetAnimEnemy("up", false);
            }
            else
            {
                SetAnimEnemy("die1", false);
            }
        }
        else if (entry.animation.name == "up")
        {
            SetAnimEnemy("idle", true);
            StartCoroutine(AfterRest());
        }
        else if(entry.animation.name == "die1")
        {
            AfterDie();
        }
        isHurt = false;
    }
    public override void EndRope()
    {
        base.EndRope();
        isHit = false;
    }
    IEnumerator AfterRest()
    {
        yield return new WaitForSeconds(2);
        isHit = false;
    }
    public override void get_hitPlayer(int damage, PlayerController _Object, int isSkill, bool isCrit = false, float critDmg = 0, bool isPeneArmor = false, float peneArmor = 0, bool isEff = false, int isAfter = 0)
    {
        // All hits are ignored until "start" has completed.
        if (!isStart)
        {
            base.get_hitPlayer( damage,  _Object,  isSkill,  isCrit  ,  critDmg ,  isPeneArmor ,  peneArmor ,  isEff, isAfter );
            if (isDeath && Head != null)
            {
                Head.GetComponent<HeadIce2>().Die();
            }
        }
            
    }
}
