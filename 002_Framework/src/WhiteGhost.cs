/*
 * A ghost that roams between random points and then dies. If GameManager.NextWave is set it dies
 * "happy" and drops a gem or soul; otherwise it dies "sad" after 20 s. Type 1 also hunts: it picks
 * a random entry from GameManager.AllEnemies, and after wandering 4 s it walks up and plays
 * "attack". That animation's "attack" event calls getHitWhiteGhost on the target. curTime is reset
 * when an attack finishes, so each attack is followed by another 4 s of wandering. Either death
 * animation destroys the object when it completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using DarkTonic.MasterAudio;

public class WhiteGhost : MonoBehaviour
{
    public SkeletonAnimation skeletonGhost;
    public Rigidbody2D rigi;
    public GameObject gem;
    public GameObject soul;
    public int type;
    float pointx;
    float pointy;
    public float speed = 2;
    float distance;
    /// <summary>
    /// Seconds since the last finished attack; type 1 only chases and attacks once this reaches 4.
    /// </summary>
    float curTime = 0;
    bool isDeath = false;
    /// <summary>
    /// True while heading to the current pointTarget; cleared on arrival or when the chase begins,
    /// so the next wander call picks a fresh point.
    /// </summary>
    private bool isMove = false;
    bool isAttacking = false;
    private GameObject _target;
    protected Vector3 pointTarget;
    void Start()
    {
        skeletonGhost.state.Complete += AnimationComplete;
        skeletonGhost.state.Event += ActiveSkill;
        StartCoroutine(AfterMoveSad());
    }

    private void AnimationComplete(Spine.TrackEntry entry)
    {
        if (entry.animation.name != "idle")
        {
            if (entry.animation.name == "attack")
            {
                // Resets the 4 s wandering phase after each attack.
                curTime = 0;               
            }
            else if(entry.animation.name == "dieHappy" || entry.animation.name == "dieSad")
            {
                Destroy(gameObject);
            }
            isAttacking = false;
        }
    }

    private void ActiveSkill(Spine.TrackEntry entry, Spine.Event e)
    {
        // The target may be gone (dead, a ghost or destroyed) by the time the attack event fires,
        // or be no enemy (a tree boss's cot).
        if (e.Data.name == "attack" && _target != null && _target.CompareTag("Enemy"))
        {
            _target.GetComponent<EnemyController>().getHitWhiteGhost(transform.position);            
        }
    }

    void Update()
    {
        if (!GameManager.NextWave)
        {
            if (!isDeath)
            {
                if (type != 1)
                {
                    MoveEveryWhere();
                }
                else
                {
                    curTime += Time.deltaTime;
                    if (_target == null)
                    {
                        FindEnemy();
                        MoveEveryWhere();
                    }
                    else
                    {                        
                        // Only the x gap is stored; the row match is checked separately against
                        // 0.2 on y.
                        distance = Mathf.Abs(transform.position.x - _target.transform.position.x);
                        if (curTime < 4)
                        {
                            MoveEveryWhere();
                        }
                        else
                        {
                            // Clearing isMove means wandering picks a new point when it resumes,
                            // not the old target.
                            isMove = false;
                            if (distance < 1 && _target != null && !isAttacking && Mathf.Abs(transform.position.y - _target.transform.position.y) <= 0.2f)
                            {
                                Attack();
                            }
                            else
                            {
                                if (!isAttacking)
                                {
                                    SetAnimGhost("idle", true);
                                    FlipGhost();
                                    // The ghost heads for 0.5 to the right of the target, which
                                    // falls inside the 1-unit x range that Attack needs.
                                    transform.position = Vector3.MoveTowards(transform.position, _target.transform.position + new Vector3(0.5f, 0, 0), speed * Time.deltaTime);
                                }
                            }
                        }
                        if (_target.CompareTag("Enemy"))
                        {
                            // A target that turned into a ghost or died is dropped, and FindEnemy
                            // runs on the next frame.
                            if (_target.GetComponent<EnemyController>().isGhost || _target.GetComponent<EnemyController>().isDeath)
                            {
                                _target = null;
                            }
                        }

                    }
                }
            }
        }
        else
        {
            DeathHappy();
        }           
    }
    IEnumerator AfterMoveSad()
    {
        yield return new WaitForSeconds(20);
        // Runs 20 s after Start; the isDeath guard in getHit makes this a no-op if the ghost
        // already died happy.
        getHit();
    }

    void MoveEveryWhere()
    {
        if (!isMove)
        {            
            isMove = true;            
            randomPoint();
        }
        else
        {
            MoveToPoint();
        }
    }

    void FlipGhost()
    {
        if ((transform.position.x < _target.transform.position.x))
        {
            skeletonGhost.skeleton.flipX = true;
        }
        else
        {
            skeletonGhost.skeleton.flipX = false;
        }
    }

    void Attack()
    {
        rigi.velocity = Vector2.zero;
        if (!isAttacking)
        {
            FlipGhost();
        }
        if(curTime >= 4)
        {
            isAttacking = true;            
            SetAnimGhost("attack", false);
        }
    }

    void FindEnemy()
    {
        _target = null;
        if (GameManager.AllEnemies.Count > 0)
        {
            // Only one random pick per call; an enemy that is a ghost or dead leaves _target null,
            // and the next frame tries again.
            int random = Random.Range(0, GameManager.AllEnemies.Count);
            if (GameManager.AllEnemies[random].CompareTag("Enemy"))
            {
                if (!GameManager.AllEnemies[random].GetComponent<EnemyController>().isGhost && !GameManager.AllEnemies[random].GetComponent<EnemyController>().isDeath)
                {
                    _target = GameManager.AllEnemies[random];
                }
            }
            else
            {
                _target = GameManager.AllEnemies[random];
            }
        }
    }

    void MoveToPoint()
    {
        float distance = Vector2.Distance(transform.position, pointTarget);
        // Arriving within 0.1 of the point clears isMove, so MoveEveryWhere picks a new point next
        // call.
        if (distance > 0.1f)
        {
            transform.position = Vector3.MoveTowards(transform.position, pointTarget, speed * Time.deltaTime);
            SetAnimGhost("idle", true);
            if (transform.position.x < pointTarget.x)
            {
                skeletonGhost.skeleton.flipX = true;
            }
            else
            {
                skeletonGhost.skeleton.flipX = false;
            }

        }
        else
        {
            isMove = false;
        }
    }

    protected void randomPoint()
    {
        checkPoint();
        // z is set equal to y, matching the depth convention that the drops also use.
        pointTarget = new Vector3(pointx, pointy, pointy);
    }

    void checkPoint()
    {
        bool goRight = (Random.value > 0.5f);
        if (goRight)
        {           
            // The integer Range excludes its maximum, so the step is 3 or 4; for example x 4 plus
            // 3 gives 7, which is clamped to 5.4.
            pointx = Mathf.Clamp((transform.position.x + Random.Range(3, 5)) , -5.4f, 5.4f);            
        }
        else
        {           
            pointx = Mathf.Clamp((transform.position.x + Random.Range(-3, -5)) , -5.4f, 5.4f);            
        }

        bool goUp = (Random.value > 0.5f);
        if (goUp)
        {
            // y moves 0.5 to 2 up or down and is clamped to the band from -4.3 to 1.5.
            pointy = Mathf.Clamp((transform.position.y + Random.Range(0.5f, 2.0f)), -4.3f, 1.5f);            
        }
        else
        {
            pointy = Mathf.Clamp((transform.position.y + Random.Range(-2.0f, -0.5f)) , -4.3f, 1.5f);            
        }
    }

    private void SetAnimGhost(string name, bool loop)
    {
        // Setting only when the name differs lets callers ask for "idle" every frame without
        // restarting the loop.
        if(skeletonGhost.AnimationName != name)
        {
            skeletonGhost.state.SetAnimation(0, name, loop);
        }
    }

    public void DeathHappy()
    {
        // isDeath makes the first death path win, so a ghost dies only once and drops loot only
        // when it dies happy.
        if (!isDeath)
        {
            isDeath = true;
            MasterAudio.FireCustomEvent("GhostHappy", transform, true);
            SetAnimGhost("dieHappy", false);
            GetComponent<BoxCollider2D>().enabled = false;
            InstanceGoldAndSoul();
        }
    }

    public void getHit()
    {       
        if (!isDeath)
        {
            isDeath = true;
            SetAnimGhost("dieSad", false);
            MasterAudio.FireCustomEvent("GhostDie", transform, true);
            GetComponent<BoxCollider2D>().enabled = false;         
        }
    }

    void InstanceGoldAndSoul()
    {
        GameObject drop;
        // Range(0, 100) gives 0 to 99, so 60 of 100 values drop a gem worth 2 and the rest a soul
        // worth 5.
        int ran = Random.Range(0, 100);
        if (ran < 60)
        {
            drop = Instantiate(gem);
            drop.GetComponent<AllDrop>().number = 2;
        }
        else
        {
            drop = Instantiate(soul);
            drop.GetComponent<AllDrop>().number = 5;
        }
        drop.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y);
        drop.GetComponent<AllDrop>().RunDoJump(transform.position, 0);
    }
}
