/*
 * Controls a melee swamp enemy that mixes ordinary attacks with a leaping strike. countAtkA counts
 * finished attack and jump clips, and whenever it is a multiple of 3, Attack switches to Jump.
 * Jump chases the hero until it is close, then plays "jump". That clip's "jump" event tweens the
 * enemy onto the hero in 0.3, and its "attack" event deals a hit without a facing check. A hero
 * that hits it while it is alive is slowed and poisoned in return.
 */
using UnityEngine;
using Spine;
using DG.Tweening;
public class MonsterSwamp3 : EnemyController
{
    public int countAtkA = 0;
    private bool isFind = false;
    public override void Start()
    {
        // Starts at 0, 1 or 2. From 1 it makes two ordinary attacks (at 1 and 2) before leaping at
        // 3; from 0 it leaps first.
        countAtkA = Random.Range(0, 3);
        base.Start();
    }
    public override void Attack()
    {
        // On a multiple of 3 the leap runs at any distance; Jump handles the approach.
        if (countAtkA % 3 == 0)
        {
            isattack = true;
            Jump();
        }
        else
        {
            if (distance < 1.6f)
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
                        // Ordinary attacks wait until curTime exceeds 4; every finished attack or
                        // leap resets curTime.
                        if (curTime > 4.0f)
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
    void Jump()
    {
        if (!isFind)
        {
            FindPlayer();
            isFind = true;
        }
        // The leap starts from under 1.8 units and allows 1.0 vertically, looser than the 1.6 and
        // 0.2 of the ordinary attack.
        if (distance < 1.8f && _target != null && Mathf.Abs((transform.position.y - _target.transform.position.y)) <= 1.0f && !isHurt)
        {
            rigi.velocity = Vector2.zero;
            if (!isAttacking)
            {
                FlipEnemy();
            }
            isAttacking = true;
            SetAnimEnemy("jump", false);
        }
        else
        {
            if (!isAttacking)
            {
                if (_target != null)
                {
                    FlipEnemy();
                    // Approaches at 3 units per second by moving the transform directly, turning
                    // toward the hero every frame.
                    transform.position = Vector2.MoveTowards(transform.position, _target.transform.position, 3f * Time.deltaTime);
                    SetAnimEnemy("run2", true);
                }
                else
                {
                    isFind = false;
                }
            }
        }
    }
    public override void checkEventDeathByLeader()
    {
        EventManager.TriggerEvent("MissionSystem", 12, 1);
        EventManager.TriggerEvent("MissionSystem", 1001, 1);
    }
    public override void get_hitPlayer(int damage, PlayerController _Object, int isSkill, bool isCrit, float critDmg, bool isPeneArmor, float peneArmor, bool isEff, int isAfter)
    {
        // Checked before the base call, so the hit that kills it still slows and poisons the
        // attacker; a null attacker gets nothing.
        if (!isDeath)
        {
            if(_Object != null)
            {
                _Object.SlowAtkSpeed(4f);
                _Object.Poison(4f, 12);
            }
        }
        base.get_hitPlayer(damage, _Object, isSkill, isCrit, critDmg, isPeneArmor, peneArmor, isEff, isAfter);
    }
    public override void AnimationComplete(TrackEntry entry)
    {
        if (entry.animation.name != "idle" && entry.animation.name != "run" && entry.animation.name != "run2")
        {
            if (entry.animation.name == "attack" || entry.animation.name == "skill1" || entry.animation.name == "jump")
            {
                if(entry.animation.name == "attack")
                {
                    if (!isHowling)
                    {
                        randomPoint();
                        isMove = true;
                    }
                }
                curTime = 0;
                isFind = false;
                // Attack and jump completions both count, moving toward the next multiple of 3.
                countAtkA++;
            }
            else if (entry.animation.name == "die1" || entry.animation.name == "die2")
            {
                AfterDie();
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
            if (entry.animation.name == "attack")
            {
                attackPlayer(false);
            }else if (entry.animation.name == "jump")
            {
                attackPlayer2Direction();
            }
        }else if(e.Data.Name == "jump" && _target != null)
        {
            // DOMove heads for where the hero is when the event fires, not where the hero moves
            // during the 0.3.
            transform.DOMove(_target.transform.position,0.3f).SetEase(Ease.Linear);
        }
    }
    void attackPlayer2Direction()
    {
        // The leap hit reaches a target within distanceAttack + 0.3 and 0.5 vertically, and does
        // not check which way the enemy faces.
        if (_target != null && distance < (distanceAttack + 0.3f))
        {
            if (Mathf.Abs((transform.position.y - _target.transform.position.y)) <= 0.5f)
            {
                _target.GetComponent<PlayerController>().get_hit(damageEnemy, this.gameObject, false,0,false,true, true, false);
            }
        }
    }
}
