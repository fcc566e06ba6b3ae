/*
 * Runs a melee poison enemy with two alternating special skills that trigger when curTime reaches
 * 10. Before that, it hits heroes within 1.6 units on its row whenever current_timeA passes 3.
 * Skill alternates by typeSkill parity between a chase into "skill1" and a standing "skill2",
 * whose "up" event puts it beside the hero. 1.5 after skill1, JumpAnyWhere plays "jump" then "up",
 * moving it to pointTarget, and isJump blocks Attack and Running until "up" finishes. Each hit in
 * ActiveSkill also tries PoisonTarget, and rope, shock or death cancels a pending jump.
 */
using UnityEngine;
using Spine;
using DG.Tweening;
public class MonsterSwamp2 : EnemyController
{
    /// <summary>
    /// Time accumulated while Attack runs; it gates the ordinary attack at over 3 and is reset
    /// after attack and skill clips.
    /// </summary>
    float current_timeA = 0;
    /// <summary>
    /// Parity picks the skill (even for skill1, odd for skill2); it goes up by one after either
    /// finishes.
    /// </summary>
    int typeSkill = 0;
    /// <summary>
    /// Set once FindPlayer has run for the current cycle, so the search is not repeated every
    /// frame.
    /// </summary>
    bool isFind = false;
    /// <summary>
    /// True from JumpAnyWhere until the "up" clip completes, or until Rope or Sock clears it.
    /// </summary>
    private bool isJump = false;
    public override void Start()
    {
        base.Start();
        // Random.Range with ints excludes the max, so the starting curTime is 0 to 9 and these
        // enemies reach their first skill at staggered times.
        curTime = Random.Range(0, 10);
    }
    public override void Attack()
    {
        current_timeA += Time.deltaTime;
        if (!isJump)
        {
            // The skill takes priority over the ordinary attack whenever curTime is 10 or more, at
            // any distance.
            if (curTime >= 10f)
            {
                isattack = true;
                Skill();
            }
            else if (distance < 1.6f)
            {
                if (_target != null && Mathf.Abs((transform.position.y - _target.transform.position.y)) <= 0.2f)
                    if (!isHurt)
                    {
                        isattack = true;
                        rigi.velocity = Vector2.zero;
                        if (!isAttacking)
                        {
                            FlipEnemy();
                        }

                        // Uses current_timeA, not curTime, so ordinary attacks keep their own
                        // rhythm while curTime keeps counting toward the skill.
                        if (current_timeA > 3f)
                        {
                            isAttacking = true;
                            SetAnimEnemy("attack", false);
                        }
                        else
                        {
                            SetAnimEnemy("idle", true);
                        }
                    }
            }
        }
    }
    public override void Running()
    {
        if (!isJump)
        {
            base.Running();
        }
    }
    public override void checkEventDeathByLeader()
    {
        EventManager.TriggerEvent("MissionSystem", 11, 1);
        EventManager.TriggerEvent("MissionSystem", 1001, 1);
    }
    public override void checkDropWhenDie()
    {
        // Cancels a scheduled jump before the base drop handling.
        CancelInvoke("JumpAnyWhere");
        base.checkDropWhenDie();
    }
    public override void Rope(float _time)
    {
        if (!isDeath)
        {
            if (!isRope)
            {
                isRope = true;
                SetAnimEnemy("idle", true);
                rigi.velocity = Vector2.zero;
                speed = 0;
                Invoke("EndRope", _time);
                isJump = false;
                // Besides freezing it, Rope drops any pending jump; EndRope is invoked after
                // _time.
                CancelInvoke("JumpAnyWhere");
            }
        }
    }
    public override void Sock(float _time)
    {
        if (!isDeath && !isSock && !isBoss)
        {
            isSock = true;
            Idle();
            GameObject sk = Instantiate((GameObject)Resources.Load("EffGP/EffSock"));
            sk.transform.SetParent(this.transform);
            sk.transform.localPosition = new Vector3(0, 1.2f, -0.3f);
            Destroy(sk, _time);
            speed = 0;
            Invoke("Endsock", _time);
            EventManager.TriggerEvent("DisableEnemy", null, null);
            // Sock clears the jump, the attack flags, isFind and the target, so after the shock it
            // starts a fresh search.
            isJump = false;
            CancelInvoke("JumpAnyWhere");
            isattack = false;
            isAttacking = false;
            isFind = false;
            _target = null;
        }
    }
    void Skill()
    {
        // Even typeSkill: skill1 needs the hero within 1.6 units and on its row; until then it
        // chases.
        if (typeSkill % 2 == 0)
        {
            if (!isFind)
            {
                FindPlayer();
                isFind = true;
            }
            if (distance < 1.6f && _target != null && Mathf.Abs((transform.position.y - _target.transform.position.y)) <= 0.2f && !isHurt)
            {
                rigi.velocity = Vector2.zero;
                if (!isAttacking)
                {
                    FlipEnemy();
                }
                isAttacking = true;
                SetAnimEnemy("skill1", false);
            }
            else
            {
                if (!isAttacking)
                {
                    if (_target != null)
                    {
                        // Chases by moving the transform directly at 5 units per second rather
                        // than through rigi.velocity.
                        transform.position = Vector2.MoveTowards(transform.position, _target.transform.position, 5f * Time.deltaTime);
                        SetAnimEnemy("run2", true);
                    }
                    else
                    {
                        // With no target, clearing isFind makes the next call run FindPlayer
                        // again.
                        isFind = false;
                    }
                }
            }
        }
        else
        {
            if (!isFind)
            {
                FindPlayer();
                isFind = true;
            }
            // Odd typeSkill: skill2 plays in place with no range check; the repositioning happens
            // in its "up" event.
            rigi.velocity = Vector2.zero;
            isAttacking = true;
            SetAnimEnemy("skill2", false);

        }
    }
    public override void AnimationComplete(TrackEntry entry)
    {
        // run2 is a looping chase clip, so like idle and run it does not end a cycle.
        if (entry.animation.name != "idle" && entry.animation.name != "run" && entry.animation.name != "run2")
        {
            if (entry.animation.name == "attack" || entry.animation.name == "skill1" || entry.animation.name == "skill2")
            {
                if (entry.animation.name == "attack")
                {
                    if (!isHowling)
                    {
                        randomPoint();
                        isMove = true;
                    }
                }
                else
                {
                    // Only skill1 is followed by a jump, 1.5 after it completes, to the random
                    // point picked here.
                    if (entry.animation.name == "skill1")
                    {
                        randomPoint();
                        Invoke("JumpAnyWhere", 1.5f);
                    }
                    // Skills advance typeSkill and restart curTime; ordinary attacks leave curTime
                    // counting.
                    typeSkill++;
                    curTime = 0;
                }

                current_timeA = 0;
                isFind = false;
            }
            else if (entry.animation.name == "die1" || entry.animation.name == "die2")
            {
                AfterDie();
            }
            else if (entry.animation.name == "jump")
            {
                // jump flows into up: the "up" event sets the position, and completing the up clip
                // ends the jump.
                SetAnimEnemy("up", false);
            }
            else if (entry.animation.name == "up")
            {
                isJump = false;
                SetAnimEnemy("idle", true);
            }
            isattack = false;
            isAttacking = false;
            isHurt = false;
        }
    }
    public override void ActiveSkill(TrackEntry entry, Event e)
    {
        if (e.Data.Name == "attack")
        {
            // Skill hits pass true to attackPlayer, and ordinary hits pass false; each then tries
            // to poison.
            if (entry.animation.name == "attack")
            {
                attackPlayer(false);
                PoisonTarget();
            }
            else if (entry.animation.name == "skill1")
            {
                attackPlayer(true);
                PoisonTarget();
            }
            else if (entry.animation.name == "skill2")
            {
                attackPlayer(true);
                PoisonTarget();
            }
        }
        else if (e.Data.Name == "up")
        {
            // During skill2 it lands 0.8 units behind the target, on the side opposite the way the
            // hero faces; with no target left (frozen or dead) it stays where it is.
            if (entry.animation.name == "skill2")
            {
                if (_target == null)
                {
                    return;
                }
                if (_target.GetComponent<PlayerController>().isright)
                {
                    transform.position = _target.transform.position - new Vector3(0.8f, 0f, 0f);
                }
                else
                {
                    transform.position = _target.transform.position + new Vector3(0.8f, 0f, 0f);
                }
                FlipEnemy();

            }
            else
            {
                // Outside skill2, the "up" event lands it on pointTarget, the random point chosen
                // after skill1.
                transform.position = pointTarget;
            }
        }
    }
    void JumpAnyWhere()
    {
        isJump = true;
        SetAnimEnemy("jump", false);
    }
    void PoisonTarget()
    {
        if (_target != null)
        {
            // Poison reaches distanceAttack + 0.3 and 0.4 vertically, and only a hero on the side
            // it faces.
            if (distance < distanceAttack + 0.3f)
            {
                if (Mathf.Abs((transform.position.y - _target.transform.position.y)) <= 0.4f)
                {
                    // A hero to the left needs isRight false; a hero at or right of its x needs
                    // isRight true.
                    if ((_target.transform.position.x < transform.position.x && !isRight) || (_target.transform.position.x >= transform.position.x && isRight))
                    {
                        _target.GetComponent<PlayerController>().Poison(4f, 8);
                    }
                }
            }
        }
    }
}
