/*
 * Drives an enemy that alternates a three-hit basic combo with three timed skills. Update counts
 * each skill timer down and clears its cooling flag once the timer passes zero. Every animation
 * completion resets the action flags and lets CheckSkill pick typeAtk, so the choice only changes
 * between animations. Attack sends typeAtk 1 straight into Skill1 and every other value through
 * the range checks into SetAssassinComAttack. Spine events reach ActiveSkill, which applies each
 * skill's effect: skill1 starts a speed and ghost buff that EndGhost undoes, and skill3 teleports
 * along a chain of heroes built on its first footstep event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AssassinEnemy : EnemyController
{
    /// <summary>
    /// Index into chainTargets of the hero skill3 is currently on.
    /// </summary>
    private int idEnemy;
    /// <summary>
    /// Zero after skill2's attack event; AssassinKillEnemy raises it to 1, so the buff applies once
    /// per skill2 cast.
    /// </summary>
    private int countSkill2;
    /// <summary>
    /// Footstep events handled in the current skill3 run. Every animation completion resets it to
    /// 0, and it is held at 3 once it gets there.
    /// </summary>
    private int countSkill3;
    /// <summary>
    /// Number of eligible heroes found at the start of skill3, capped at 3. skill3 replays while
    /// countSkill3 is below it.
    /// </summary>
    private int maxEnemyAssassin;
    /// <summary>
    /// Set by CheckSkill: 0 is the basic combo and 1 to 3 is the matching skill. It starts at 0, so
    /// the first actions are basic attacks.
    /// </summary>
    private int typeAtk;
    /// <summary>
    /// Picks which of attack1 to attack3 plays next. It advances 0, 1, 2, 0 as each of those
    /// animations completes.
    /// </summary>
    private int countAttack;

    /// <summary>
    /// Read every frame by Update to switch ghosting on or off. It is true from skill1's attack
    /// event until EndGhost runs.
    /// </summary>
    private bool isShowSkill1;
    private bool isSkill1;
    /// <summary>
    /// isSkill2 and isSkill3 start true, so Skill2 and Skill3 do nothing until the first animation
    /// completion clears them.
    /// </summary>
    private bool isSkill2 = true;
    private bool isSkill3 = true;
    private bool coolingSkill1;
    /// <summary>
    /// Skills 2 and 3 start on cooldown and skill 1 starts ready. Update clears each flag once its
    /// timer below drops under zero.
    /// </summary>
    private bool coolingSkill2 = true;
    private bool coolingSkill3 = true;

    /// <summary>
    /// Seconds left on each cooldown. Skills 2 and 3 first become available after 10 and 15
    /// seconds; each cast then sets its timer to 25, 15 or 35.
    /// </summary>
    private float countTimeSk1 = 5f;
    private float countTimeSk2 = 10f;
    private float countTimeSk3 = 15f;

    /// <summary>
    /// Current skill3 chain target, hit by each skill3 attack event.
    /// </summary>
    private GameObject tarAssassin;

    /// <summary>
    /// Eligible heroes in GameManager.AllHeroes order. visited holds the indexes already jumped to
    /// during this cast.
    /// </summary>
    private List<GameObject> chainTargets = new List<GameObject>();
    private List<int> visited = new List<int>();
    /// <summary>
    /// typeAtk 1 skips the distance, height and hurt checks, so only isSock blocks skill1 and it
    /// fires from any range. Other types need the target within distanceAttack, within 0.3
    /// vertically, and no hurt, sock or rope state.
    /// </summary>
    public override void Attack()
    {
        if (typeAtk != 1)
        {
            if (distance < distanceAttack)
            {
                if (_target != null)
                {
                    if (Mathf.Abs(transform.position.y - _target.transform.position.y) <= 0.3f)
                    {
                        if (!isHurt)
                        {
                            if (!isSock)
                            {
                                if (!isRope)
                                {
                                    SetAssassinComAttack();                                    
                                }
                            }
                        }
                    }
                }
            }            
        }
        else
        {
            if (!isSock)
            {
                isattack = true;
                rigi.velocity = Vector2.zero;
                if (!isAttacking)
                {
                    // It turns to face the target only on the frame an attack starts; later frames
                    // leave the facing alone.
                    FlipEnemy();
                }
                isAttacking = true;
                Skill1();                
            }
        }
    }

    /// <summary>
    /// Ghosting follows isShowSkill1 every frame. The timers keep falling below zero, and a cooling
    /// flag only turns true again when its skill is cast.
    /// </summary>
    public override void Update()
    {
        base.Update();
        if (isShowSkill1)
        {
            GetComponent<Spine.Unity.Modules.SkeletonGhost>().ghostingEnabled = true;
        }
        else
        {
            GetComponent<Spine.Unity.Modules.SkeletonGhost>().ghostingEnabled = false;
        }
        countTimeSk1 -= Time.deltaTime;
        countTimeSk2 -= Time.deltaTime;
        countTimeSk3 -= Time.deltaTime;
        if (countTimeSk1 < 0)
        {
            coolingSkill1 = false;
        }
        if (countTimeSk2 < 0)
        {
            coolingSkill2 = false;
        }
        if (countTimeSk3 < 0)
        {
            coolingSkill3 = false;
        }
    }

    /// <summary>
    /// This runs for every animation, including idle and run, because the flag resets, the
    /// countSkill3 reset and CheckSkill sit outside the name checks. The skill choice is therefore
    /// refreshed whenever any animation completes.
    /// </summary>
    public override void AnimationComplete(Spine.TrackEntry entry)
    {
        if(entry.animation.name != "idle")
        {
            if (entry.animation.name != "run")
            {
                if (entry.animation.name == "attack1" ||
                    entry.animation.name == "attack2" ||
                    entry.animation.name == "attack3")
                {
                    // Example: attack3 completes with countAttack at 2, so it wraps to 0 and the
                    // next combo starts with attack1.
                    if (countAttack < 2)
                    {
                        countAttack++;
                    }
                    else
                    {
                        countAttack = 0;
                    }
                }
                else if (entry.animation.name == "die")
                {
                    AfterDie();
                }
            }
        }
        isattack = false;
        isAttacking = false;
        isHurt = false;
        isSkill1 = false;
        isSkill2 = false;
        isSkill3 = false;
        // Clearing this makes the next skill3 cast build a fresh chain on its first footstep.
        countSkill3 = 0;
        CheckSkill();
    }

    /// <summary>
    /// isSkill1 stops the animation from restarting while it plays, and completion clears it.
    /// coolingSkill1 makes CheckSkill skip skill1 until Update has counted down the 25 seconds.
    /// </summary>
    private void Skill1()
    {
        if (!isSkill1)
        {
            isSkill1 = true;
            coolingSkill1 = true;
            countTimeSk1 = 25f;
            SetAnimEnemy("skill1", false);
        }
    }
    private void Skill2()
    {
        if (!isSkill2)
        {
            isSkill2 = true;
            coolingSkill2 = true;
            countTimeSk2 = 15f;
            SetAnimEnemy("skill2", false);
        }
    }

    /// <summary>
    /// Same pattern as Skill1 and Skill2, with a 35-second cooldown.
    /// </summary>
    private void Skill3()
    {
        if (!isSkill3)
        {
            isSkill3 = true;
            coolingSkill3 = true;
            countTimeSk3 = 35f;
            SetAnimEnemy("skill3", false);            
        }
    }

    /// <summary>
    /// Priority runs skill1, then skill2, then skill3, then basic attacks. Example: skill1 cooling
    /// and skill2 ready gives typeAtk 2 even when skill3 is also ready.
    /// </summary>
    private void CheckSkill()
    {
        if (!coolingSkill1)
        {
            typeAtk = 1;
        }
        else if (!coolingSkill2)
        {
            typeAtk = 2;
        }
        else if (!coolingSkill3)
        {
            typeAtk = 3;
        }
        else
        {
            typeAtk = 0;
        }
    }

    /// <summary>
    /// The attack event applies the effect of whichever animation is playing. The footstep event
    /// moves the skill3 chain.
    /// </summary>
    public override void ActiveSkill(Spine.TrackEntry entry, Spine.Event e)
    {
        base.ActiveSkill(entry, e);
        if (e.Data.name == "attack")
        {
            if (entry.animation.name == "skill1")
            {
                isShowSkill1 = true;
                speed = 2.4f;
                // The raised speed, the timeScale and the translucent tint last until EndGhost
                // runs six seconds later.
                skeletonEnemy.timeScale = 1.3f;
                skeletonEnemy.skeleton.r = 0.2f;
                skeletonEnemy.skeleton.g = 1f;
                skeletonEnemy.skeleton.b = 0.8f;
                skeletonEnemy.Skeleton.a = 0.6f;
                StartCoroutine(EndGhost());
            }
            else if (entry.animation.name == "skill2")
            {
                // Re-arms AssassinKillEnemy for one more buff.
                countSkill2 = 0;
            }
            else if (entry.animation.name == "skill3")
            {
                if (tarAssassin != null)
                {
                    // Deals triple damage to the current chain target.
                    tarAssassin.GetComponent<PlayerController>().get_hit(damageEnemy*3, gameObject, false, 3, false, false, true, false);
                }
                // Replays skill3 while fewer footsteps than targets have been handled. Example
                // with two eligible heroes, if the footstep comes before the attack event: the
                // first footstep jumps to hero 0 and sets countSkill3 to 1, and 1 < 2 replays; the
                // second jumps to hero 1 and sets it to 2, so there is no replay.
                if (countSkill3 < maxEnemyAssassin)
                {
                    skeletonEnemy.state.SetAnimation(0, "skill3", false);
                }
            }
            else
            {
                attackPlayer(false);
            }
        }
        else if(e.Data.name == "footstep")
        {
            if (countSkill3 < 3)
            {
                if (countSkill3 == 0)
                {
                    // On the first footstep of a cast, the chain is rebuilt from heroes tagged
                    // Player that are not isSnow, and the enemy jumps onto the first of them.
                    chainTargets.Clear();
                    visited.Clear();
                    maxEnemyAssassin = 0;
                    for (int i = 0; i < GameManager.AllHeroes.Count; i++)
                    {
                        if (GameManager.AllHeroes[i].CompareTag("Player"))
                        {
                            if (!GameManager.AllHeroes[i].GetComponent<PlayerController>().isSnow)
                            {
                                chainTargets.Add(GameManager.AllHeroes[i]);
                                maxEnemyAssassin++;
                            }
                        }
                    }
                    // Example: five eligible heroes cap this at 3, although chainTargets still
                    // holds all five.
                    if (maxEnemyAssassin > 3)
                    {
                        maxEnemyAssassin = 3;
                    }
                    if (chainTargets.Count > 0)
                    {
                        idEnemy = 0;
                        tarAssassin = chainTargets[idEnemy];
                        transform.position = tarAssassin.transform.position;
                        visited.Add(idEnemy);
                    }               
                }
                else
                {
                    // Later footsteps jump to the next unvisited hero; if every hero is already
                    // visited, the position stays.
                    CheckMoveToEnemy();
                }
                countSkill3++;
            }
            else
            {
                // Keeps the counter at 3 for any further footsteps.
                countSkill3 = 3;
            }
        }
    }

    /// <summary>
    /// Returns true on the first index not yet visited; the inner loop never runs when visited is
    /// empty.
    /// </summary>
    private bool JumpIfNotVisited(int i)
    {
        for (int j = 0; j < visited.Count; j++)
        {
            if (!visited.Contains(i))
            {
                idEnemy = i;
                // A null entry still returns true, without moving or marking it, so the search
                // stops for this footstep.
                if(chainTargets[idEnemy] != null)
                {
                    tarAssassin = chainTargets[idEnemy];
                    transform.position = tarAssassin.transform.position;
                    visited.Add(idEnemy);
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Tries indexes in order and stops at the first one that JumpIfNotVisited accepts.
    /// </summary>
    private void CheckMoveToEnemy()
    {
        for(int i=0;i < chainTargets.Count; i++)
        {
            if (JumpIfNotVisited(i))
            {
                break;
            }
        }
    }

    /// <summary>
    /// After six seconds it sets timeScale 1.2, speed 2 and an untinted, opaque colour, regardless
    /// of the values that were in place before skill1.
    /// </summary>
    IEnumerator EndGhost()
    {
        yield return new WaitForSeconds(6f);
        isShowSkill1 = false;
        skeletonEnemy.timeScale = 1.2f;
        speed = 2f;
        skeletonEnemy.skeleton.r = 1f;
        skeletonEnemy.skeleton.g = 1f;
        skeletonEnemy.skeleton.b = 1f;
        skeletonEnemy.Skeleton.a = 1f;
    }

    /// <summary>
    /// Only 0, 2 and 3 are checked here, because Attack handles typeAtk 1 itself.
    /// </summary>
    private void SetAssassinComAttack()
    {
        isattack = true;
        rigi.velocity = Vector2.zero;
        if (!isAttacking)
        {
            FlipEnemy();
        }
        isAttacking = true;
        if(typeAtk == 0)
        {
            AttackHeroes();
        }
        else if(typeAtk == 2)
        {
            Skill2();
        }
        else if(typeAtk == 3)
        {
            Skill3();
        }
    }

    /// <summary>
    /// countAttack picks the combo step; AnimationComplete advances it.
    /// </summary>
    private void AttackHeroes()
    {
        if(countAttack == 0)
        {
            SetAnimEnemy("attack1", false);
        }
        else if(countAttack == 1)
        {
            SetAnimEnemy("attack2", false);
        }
        else if(countAttack == 2)
        {
            SetAnimEnemy("attack3", false);
        }
    }

    /// <summary>
    /// Public hook. The buff runs at most once per skill2 cast, because countSkill2 stays at 1
    /// until the next skill2 attack event.
    /// </summary>
    public void AssassinKillEnemy()
    {
        if (countSkill2 == 0)
        {
            countSkill2++;
            IncreaseHpAndDamage();
        }
    }

    /// <summary>
    /// Only writes a log message; HP and damage are not changed here.
    /// </summary>
    private void IncreaseHpAndDamage()
    {
        Debug.Log("Tăng Máu && Tăng Damage");
    }
}
