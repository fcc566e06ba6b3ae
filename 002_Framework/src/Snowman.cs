/*
 * A snowman with two kinds set by type. Type 0 has 3 hp and waits for its "start" animation. It
 * then runs at a random hero, and on touching a Unit-layer collider it calls TriggerSnowMan and
 * dies, or it explodes 7 s after starting. Type 1 has 5 hp, stays idle, plays "hit" when struck,
 * dies after 10 s, and on death calls EndIce on _PlayerIsSnow. Die plays "attack", and the object
 * is destroyed when that animation completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
public class Snowman : MonoBehaviour
{
    public SkeletonAnimation skeletonSnowman;
    public GameObject effHit;
    bool isDeath = false;
    bool isStart = false;
    bool isHurt = false;
    float hp;
    float crrHp;
    private Collider2D[] hit;
    public int type;
    private GameObject _target;
    public GameObject _PlayerIsSnow;
    void Start()
    {
        if(type == 0)
        {
            hp = 3;
            isStart = true;
        }
        else
        {
            hp = 5;
            // Invoked by name; Die cancels this timer, so an earlier death does not run it twice.
            Invoke("Die", 10f);
        }
        crrHp = hp;
        skeletonSnowman.state.Complete += AnimationComplete;        
    }

    private void AnimationComplete(Spine.TrackEntry entry)
    {
        
        if (entry.animation.name == "start")
        {
            isStart = false;
            if (skeletonSnowman.AnimationName != "run")
            {
                skeletonSnowman.state.SetAnimation(0, "run", true);
            }
            GetComponent<BoxCollider2D>().enabled = true;
            // The 7 s self-destruct timer counts from the end of the intro, not from spawn.
            StartCoroutine(Explode());
        }
        else if (entry.animation.name == "hit")
        {
            isHurt = false;
            if (skeletonSnowman.AnimationName != "idle")
            {
                skeletonSnowman.state.SetAnimation(0, "idle", true);
            }
        }
        else if (entry.animation.name == "attack")
        {                        
            Destroy(gameObject);
        }
    }

    private void Update()
    {       
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y);

        if (!isDeath)
        {
            if (type == 0)
            {
                // Contacts are collected in a 0.2 circle, then kept only if the collider's object
                // is within 0.3 of the centre.
                hit = Physics2D.OverlapCircleAll(transform.position, 0.2f, 1 << LayerMask.NameToLayer("Unit"));
                if (hit != null)
                {
                    for (int i = 0; i < hit.Length; i++)
                    {
                        float distHit = Vector2.Distance(transform.position, hit[i].gameObject.transform.position);
                        if (distHit < 0.3f)
                        {
                            // Hitting a Unit-layer object reads its PlayerController, and the loop
                            // stops at the first match.
                            hit[i].gameObject.GetComponent<PlayerController>().TriggerSnowMan();
                            Die();
                            break;    
                        }
                    }
                }
                if (_target == null)
                {
                    FindTarget();
                }
                else
                {
                    if (!isStart)
                    {
                        FlipSnowman();
                        transform.position = Vector3.MoveTowards(transform.position, _target.transform.position, 1.2f * Time.deltaTime);
                        // A hero that is already snowed is dropped, and FindTarget picks again on
                        // the next frame.
                        if (_target.GetComponent<PlayerController>().isSnow)
                        {
                            _target = null;
                        }
                    }
                }
            }
            else if(!isHurt && skeletonSnowman.AnimationName != "idle")
            {
                // Type 1 falls back to idle every frame unless it is playing its hit reaction.
                skeletonSnowman.state.SetAnimation(0, "idle", true);
            }

        }

    }

    void FlipSnowman()
    {
        if ((transform.position.x < _target.transform.position.x))
        {
            skeletonSnowman.skeleton.flipX = true;
        }
        else
        {
            skeletonSnowman.skeleton.flipX = false;
        }
    }

    void FindTarget()
    {
        for (int i = 0; i < GameManager.AllHeroes.Count; i++)
        {
            float distance = Mathf.Abs(transform.position.x - GameManager.AllHeroes[i].transform.position.x);
            // Whenever any hero is within 40 on x, a random hero from the whole list is picked,
            // not necessarily the one that was in range.
            if (distance < 40)
            {
                _target = GameManager.AllHeroes[Random.Range(0, GameManager.AllHeroes.Count)];
            }
        }
    }

    public void get_hit()
    {
        hp -= 1;
        if (!isDeath)
        {
            Instantiate(effHit, transform.position + new Vector3(Random.Range(-0.2f,0.2f), Random.Range(0.5f, 0.8f), 0), Quaternion.identity);
        }
        // Die only follows when hp drops below 0, so type 0 dies on its 4th hit (3 to -1) and type
        // 1 on its 6th.
        if (hp < 0 && !isDeath) Die();
        if (type == 1 && !isHurt && !isDeath)
        {
            isHurt = true;
            if (skeletonSnowman.AnimationName != "hit")
            {
                skeletonSnowman.state.SetAnimation(0, "hit", false);
            }
        }
    }

    void Die()
    {        
        // Die can be reached from contact, a hit, the Invoke or Explode; the AnimationName check
        // keeps a repeat call from restarting "attack".
        CancelInvoke("Die");
        isDeath = true;
        GameManager.AllEnemies.Remove(gameObject);
        if(type == 1)
        {
            _PlayerIsSnow.GetComponent<PlayerController>().EndIce();
        }
        if (skeletonSnowman.AnimationName != "attack")
        {
            skeletonSnowman.state.SetAnimation(0, "attack", true);
        }
    }
    IEnumerator Explode()
    {
        yield return new WaitForSeconds(7f);
        Die();
    }
}
