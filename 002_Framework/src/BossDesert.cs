/*
 * Runs a boss enemy on top of EnemyController. It chooses between a close-range throw, two timed
 * skills on cooldowns and a low-health push, and adds a two-second shield during which hits are
 * not passed to the base handler. Control runs in a loop. Attack starts the animation that typeAtk
 * selects. Spine "attack" events reach ActiveSkill, which spawns projectiles or pushes heroes.
 * AnimationComplete clears the busy flags and calls CheckSkill, which picks the next typeAtk from
 * the cooldown flags that Update counts down. get_hitPlayer tracks accumulated damage and health
 * thresholds to start the shield, unlock skill6 or force typeAtk 3.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BossDesert : EnemyController
{
    public override void Start()
    {
        base.Start();
        // Starting at 10, which is at least the 4 that AttackBoss5 checks, lets the first
        // close-range attack go straight to skill1 instead of idling.
        this.curTime = 10f;
        // Sets the shield trigger to a fifth of max HP, so 1000 gives 200. The int cast truncates,
        // so 1004 also gives 200.
        this.hpNeverDie = (int)(this.hpMaxEnemy / 5f);
        // The HP snapshot is taken after base.Start, so the first hit's damage is measured from
        // the HP the boss actually starts the fight with.
        this.hpCur = this.curHpEnemy;
    }

    public override void Attack()
    {
        // While isUltimate, isSkill3 or isSkill6 is set, Attack does nothing. AnimationComplete
        // clears them: isUltimate when "down" completes, and isSkill6 after skill6 or the idle2
        // loop.
        if (!this.isUltimate && !this.isSkill3 && !this.isSkill6)
        {
            if (this.typeAtk == 0)
            {
                // At exactly 4.5 units neither branch runs and the current state is kept.
                if (this.distance < 4.5f && !this.isHurt && !this.isRun)
                {
                    this.AttackBoss5();
                }
                else if (this.distance > 4.5f && !this.isAttacking)
                {
                    // Clearing isattack is what lets Running move the boss toward the target
                    // again.
                    this.isattack = false;
                }
            }
            else if (this.typeAtk == 1)
            {
                // The guard keeps repeated Attack calls during the animation from restarting
                // skill2. The 15 s countdown keeps CheckSkill from choosing it again before then.
                if (!this.isSkill2)
                {
                    this.isSkill2 = true;
                    this.coolingSkill2 = true;
                    this.countTimeSk2 = 15f;
                    this.SetAnimEnemy("skill2", false);
                }
            }
            else if (this.typeAtk == 2)
            {
                if (!this.isSkill3)
                {
                    this.isSkill3 = true;
                    this.isUltimate = true;
                    // Zeroing velocity keeps the boss from drifting while it casts and teleports.
                    this.rigi.velocity = Vector2.zero;
                    this.coolingSkill3 = true;
                    this.countTimeSk3 = 30f;
                    this.SetAnimEnemy("skill3", false);
                }
            }
            else if (this.typeAtk == 3 && !this.isSkill5)
            {
                this.isSkill5 = true;
                this.isAttacking = true;
                this.rigi.velocity = Vector2.zero;
                this.coolingSkill5 = true;
                this.countTimeSk5 = 10f;
                this.SetAnimEnemy("skill7", false);
            }
        }
    }

    public override void Update()
    {
        base.Update();
        // The timers keep falling below zero while a skill waits. Only its use in Attack resets
        // them.
        this.countTimeSk2 -= Time.deltaTime;
        this.countTimeSk3 -= Time.deltaTime;
        if (this.countTimeSk2 < 0f)
        {
            this.coolingSkill2 = false;
        }
        if (this.countTimeSk3 < 0f)
        {
            this.coolingSkill3 = false;
        }
        if (this.countTimeSk5 < 0f)
        {
            this.coolingSkill5 = false;
        }
    }

    public override void Running()
    {
        // The boss walks only when every busy flag is clear. MoveTowards moves at most speed *
        // deltaTime per frame, so it stops on the target rather than overshooting.
        if (!this.isattack && !this.isAttacking && !this.isHurt && !this.isRun && !this.isSkill2 && !this.isSkill3 && !this.isSkill4 && !this.isSkill5 && !this.isSkill6 && !this.isRope && !this.isUltimate)
        {
            this.FlipEnemy();
            this.SetAnimEnemy("run", true);
            base.transform.position = Vector3.MoveTowards(base.transform.position, this._target.transform.position, this.speed * Time.deltaTime);
        }
    }

    public override void get_hitPlayer(int damage, PlayerController _Object, int isSkill, bool isCrit, float critDmg, bool isPeneArmor, float peneArmor, bool isEff, int isAfter)
    {
        // While shielded, the base handler never sees the hit and the damage tally is not updated.
        // The HP threshold checks below still run.
        if (!this.isGhost && !this.isShield)
        {
            base.get_hitPlayer(damage, _Object, isSkill, isCrit, critDmg, isPeneArmor, peneArmor, isEff, isAfter);
            // The tally adds the HP lost since the last snapshot. With hpNeverDie 200, hits of 120
            // and then 90 reach 210, which resets it to 0 and starts the shield. The extra 10 is
            // not carried over.
            this.damageCongDon += (int)(this.hpCur - this.curHpEnemy);
            this.hpCur = this.curHpEnemy;
            if (this.damageCongDon >= this.hpNeverDie)
            {
                this.damageCongDon = 0;
                this.StatusFlicker();
            }
        }
        // canUseSkill6 is only ever set to true, so after the boss drops below 80% (800 of 1000)
        // it stays on. It is read when "down" completes.
        if (this.curHpEnemy < this.hpMaxEnemy * 8f / 10f)
        {
            this.canUseSkill6 = true;
        }
        // Below 30% of max HP (under 300 of 1000), every hit sets typeAtk to 3, and a hit that
        // lands starts the 2 s flicker shield. CheckSkill overwrites typeAtk after animations, so
        // it is the next hit that restores it.
        if (this.curHpEnemy < this.hpMaxEnemy * 3f / 10f)
        {
            this.typeAtk = 3;
            // If the damage tally above has just started the shield, isShield is already true
            // here, so a second EndFlicker coroutine is not started.
            if (!this.isShield)
            {
                this.StatusFlicker();
            }
        }
        if (this.isDeath)
        {
            // Setting receive to 1 makes this mission event fire at most once.
            if (DataController.ListMissionSystem[26].progress == 4 && DataController.ListMissionSystem[26].receive == 0)
            {
                EventManager.TriggerEvent("MissionSystem", new object[]
                {
                26,
                1
                });
                DataController.ListMissionSystem[26].receive = 1;
            }
            EventManager.TriggerEvent("MissionSystem", new object[]
            {
            1008,
            1
            });
            // checkHero() == 1 requires exactly one of the three battle slots to be filled.
            if (this.checkHero() == 1 && DataController.ListMissionSystem[27].progress == 4 && DataController.ListMissionSystem[27].receive == 0)
            {
                EventManager.TriggerEvent("MissionSystem", new object[]
                {
                27,
                1
                });
                DataController.ListMissionSystem[27].receive = 1;
            }
        }
    }

    /// <summary>
    /// Counts the entries among the first three heroesBattle slots that are not -1.
    /// </summary>
    private int checkHero()
    {
        int num = 0;
        for (int i = 0; i < 3; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                num++;
            }
        }
        return num;
    }

    /// <summary>
    /// Sets isShield and starts the blinking. EndFlicker clears both 2 s later.
    /// </summary>
    public void StatusFlicker()
    {
        this.isShield = true;
        this.Flicker();
        base.StartCoroutine(this.EndFlicker());
    }

    /// <summary>
    /// Dims to alpha 0.2, restores it after 0.1 s through ReturnFlicker and calls itself again
    /// after 0.2 s. This gives about ten blinks in the 2 s shield, and only the CancelInvoke calls
    /// in EndFlicker stop the loop.
    /// </summary>
    private void Flicker()
    {
        this.skeletonEnemy.skeleton.a = 0.2f;
        base.Invoke("Flicker", 0.2f);
        base.Invoke("ReturnFlicker", 0.1f);
    }

    private void ReturnFlicker()
    {
        this.skeletonEnemy.skeleton.a = 1f;
    }

    private IEnumerator EndFlicker()
    {
        yield return new WaitForSeconds(2f);
        this.isShield = false;
        base.CancelInvoke("Flicker");
        base.CancelInvoke("ReturnFlicker");
        // Alpha is reset here as well, because the cancel can land while the sprite is dimmed.
        this.skeletonEnemy.skeleton.a = 1f;
        yield break;
    }

    public override void AnimationComplete(Spine.TrackEntry entry)
    {
        // Completions of idle, run and runB are ignored, so looping animations never clear flags
        // or recompute typeAtk.
        if (entry.animation.name != "idle" && entry.animation.name != "run" && entry.animation.name != "runB")
        {
            if (entry.animation.name == "skill1" || entry.animation.name == "skill2" || entry.animation.name == "skill3" || entry.animation.name == "skill4" || entry.animation.name == "skill5" || entry.animation.name == "skill6")
            {
                if (entry.animation.name == "skill1")
                {
                    this.isMove = true;
                    this.randomPoint();
                }
                else if (entry.animation.name == "skill3")
                {
                    // skill3 chains into "down". isUltimate stays set until "down" completes, even
                    // though the reset below clears isSkill3.
                    this.SetAnimEnemy("down", false);
                }
                else if (entry.animation.name == "skill6")
                {
                    this.isSkill6 = false;
                }
                // Zeroing curTime makes AttackBoss5 show idle until curTime is at least 4 again.
                this.curTime = 0f;
            }
            else if (entry.animation.name == "down")
            {
                this.isUltimate = false;
                // Once canUseSkill6 is set, "down" leads to the skill6 throw. Before that, it
                // leads to the idle2 loop. Either way isSkill6 holds off Attack and Running
                // meanwhile.
                if (this.canUseSkill6)
                {
                    if (!this.isSkill6)
                    {
                        this.isSkill6 = true;
                        this.rigi.velocity = Vector2.zero;
                        this.SetAnimEnemy("skill6", false);
                    }
                }
                else if (!this.isSkill6)
                {
                    this.isSkill6 = true;
                    this.countSmile = 0;
                    this.rigi.velocity = Vector2.zero;
                    this.SetAnimEnemy("idle2", false);
                }
            }
            else if (entry.animation.name == "idle2")
            {
                this.countSmile++;
                // countSmile goes from 1 to 6 across completions, so idle2 plays six times before
                // isSkill6 is cleared.
                if (this.countSmile > 5)
                {
                    this.isSkill6 = false;
                }
                else
                {
                    this.skeletonEnemy.state.SetAnimation(0, "idle2", false);
                }
            }
            else if (entry.animation.name == "die1" || entry.animation.name == "die2")
            {
                this.AfterDie();
            }
            // The reset runs after every handled completion, including down, idle2, die and
            // skill7. isSkill6 and isUltimate are not part of it.
            this.isattack = false;
            this.isAttacking = false;
            this.isHurt = false;
            this.isSkill2 = false;
            this.isSkill3 = false;
            this.isSkill4 = false;
            this.isSkill5 = false;
            // CheckSkill runs after the reset, so the next Attack call uses the newly chosen
            // typeAtk.
            this.CheckSkill();
        }
    }

    public override void ActiveSkill(Spine.TrackEntry entry, Spine.Event e)
    {
        // Projectiles and pushes happen only on the Spine event named "attack", not when the
        // animation starts.
        if (e.Data.Name == "attack")
        {
            if (entry.animation.name == "skill1")
            {
                if (!this.isRight)
                {
                    // The integer Random.Range(2, 4) gives 2 or 3. Facing left from x = -4, the
                    // target x is -6 or -7, and both clamp to -5. The target y is random between
                    // -4.2 and 1.
                    Vector2 leftTarget1 = new Vector2(Mathf.Clamp(base.transform.position.x - UnityEngine.Random.Range(2, 4), -5f, 4.5f), UnityEngine.Random.Range(-4.2f, 1f));
                    GameObject leftBag1 = UnityEngine.Object.Instantiate<GameObject>(this.bag1, base.transform.position + new Vector3(0.55f, 1.5f, 0f), Quaternion.identity);
                    Vector2 leftTarget2 = new Vector2(Mathf.Clamp(base.transform.position.x - UnityEngine.Random.Range(2, 4), -5f, 4.5f), UnityEngine.Random.Range(-4.2f, 1f));
                    GameObject leftBag2 = UnityEngine.Object.Instantiate<GameObject>(this.bag1, base.transform.position + new Vector3(0.55f, 1.5f, 0f), Quaternion.identity);
                    leftBag1.GetComponent<TrapController>().RunDoJump(leftTarget1, this.isRight);
                    leftBag2.GetComponent<TrapController>().RunDoJump(leftTarget2, this.isRight);
                    return;
                }
                // Facing right from x = 3 gives 5 or 6, and both clamp to 5.
                Vector2 rightTarget1 = new Vector2(Mathf.Clamp(base.transform.position.x + UnityEngine.Random.Range(2, 4), -4.5f, 5f), UnityEngine.Random.Range(-4.2f, 1f));
                GameObject rightBag1 = UnityEngine.Object.Instantiate<GameObject>(this.bag1, base.transform.position + new Vector3(-0.55f, 1.5f, 0f), Quaternion.identity);
                Vector2 rightTarget2 = new Vector2(Mathf.Clamp(base.transform.position.x + UnityEngine.Random.Range(2, 4), -4.5f, 5f), UnityEngine.Random.Range(-4.2f, 1f));
                GameObject rightBag2 = UnityEngine.Object.Instantiate<GameObject>(this.bag1, base.transform.position + new Vector3(-0.55f, 1.5f, 0f), Quaternion.identity);
                rightBag1.GetComponent<TrapController>().RunDoJump(rightTarget1, this.isRight);
                rightBag2.GetComponent<TrapController>().RunDoJump(rightTarget2, this.isRight);
                return;
            }
            else
            {
                if (entry.animation.name == "skill2")
                {
                    GameObject bag;
                    if (!this.isRight)
                    {
                        bag = UnityEngine.Object.Instantiate<GameObject>(this.bag2, base.transform.position + new Vector3(-0.55f, 1.2f, 0f), Quaternion.identity);
                    }
                    else
                    {
                        bag = UnityEngine.Object.Instantiate<GameObject>(this.bag2, base.transform.position + new Vector3(0.55f, 1.2f, 0f), Quaternion.identity);
                        bag.transform.localScale = new Vector3(-1f, 1f, 1f);
                    }
                    // The bag2 instance gets the bag1 and bag3 prefabs and is thrown toward the
                    // target's current position.
                    bag.GetComponent<Bag2>().Bag = this.bag1;
                    bag.GetComponent<Bag2>().Bag3 = this.bag3;
                    bag.GetComponent<Bag2>().RunDoJump(this._target.transform.position);
                    return;
                }
                if (entry.animation.name == "skill3")
                {
                    // Two bag3 instances are left at the old spot before the boss teleports.
                    UnityEngine.Object.Instantiate<GameObject>(this.bag3, base.transform.position, Quaternion.identity);
                    UnityEngine.Object.Instantiate<GameObject>(this.bag3, base.transform.position, Quaternion.identity);
                    // The integer Random.Range(-5, 5) gives whole x values from -5 to 4. y is a
                    // float between -4.2 and 1.5.
                    Vector2 jumpTo = new Vector2(UnityEngine.Random.Range(-5, 5), UnityEngine.Random.Range(-4.2f, 1.5f));
                    base.transform.position = jumpTo;
                    return;
                }
                if (entry.animation.name == "skill5")
                {
                    for (int i = 0; i < GameManager.AllHeroes.Count; i++)
                    {
                        Vector3 away = GameManager.AllHeroes[i].transform.position - base.transform.position;
                        float heroDistance = Vector2.Distance(GameManager.AllHeroes[i].transform.position, base.transform.position);
                        // Dividing by the distance gives a unit direction away from the boss, so
                        // each hero is pushed 4 units. With the boss at (0,0), a hero at (1,0)
                        // lands at (5,0), and a hero at (3,0) lands at (7,0), which clamps to 5.5.
                        Vector2 pushedTo = GameManager.AllHeroes[i].transform.position + away / heroDistance * 4f;
                        // The move is tweened linearly over 0.5 s, not applied at once.
                        GameManager.AllHeroes[i].transform.DOMove(new Vector3(Mathf.Clamp(pushedTo.x, -5.5f, 5.5f), Mathf.Clamp(pushedTo.y, -4.5f, 1.5f), 0f), 0.5f, false).SetEase(Ease.Linear);
                    }
                    return;
                }
                if (entry.animation.name == "skill7")
                {
                    for (int j = 0; j < GameManager.AllHeroes.Count; j++)
                    {
                        Vector3 away = GameManager.AllHeroes[j].transform.position - base.transform.position;
                        float heroDistance = Vector2.Distance(GameManager.AllHeroes[j].transform.position, base.transform.position);
                        Vector2 pushedTo = GameManager.AllHeroes[j].transform.position + away / heroDistance * 4f;
                        GameManager.AllHeroes[j].transform.DOMove(new Vector3(Mathf.Clamp(pushedTo.x, -5.5f, 5.5f), Mathf.Clamp(pushedTo.y, -4.5f, 1.5f), 0f), 0.5f, false).SetEase(Ease.Linear);
                        // Besides the push, skill7 calls get_hit on each hero's PlayerController,
                        // passing 5000 and the boss object.
                        GameManager.AllHeroes[j].GetComponent<PlayerController>().get_hit(5000, base.gameObject, false, 1, true, false, true, false);
                    }
                    return;
                }
                if (entry.animation.name == "skill6")
                {
                    GameObject bag;
                    if (!this.isRight)
                    {
                        bag = UnityEngine.Object.Instantiate<GameObject>(this.bag4, base.transform.position + new Vector3(-0.5f, 0f, 0f), Quaternion.identity);
                        // The throw force of 1600 goes in the facing direction. The right-facing
                        // copy is also mirrored through its scale.
                        bag.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 1600f);
                    }
                    else
                    {
                        bag = UnityEngine.Object.Instantiate<GameObject>(this.bag4, base.transform.position + new Vector3(0.5f, 0f, 0f), Quaternion.identity);
                        bag.transform.localScale = new Vector3(-1f, 1f, 1f);
                        bag.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 1600f);
                    }
                    // The bag4 instance is given a reference to the boss object.
                    bag.GetComponent<Bag5>()._Boss5 = base.gameObject;
                }
            }
        }
    }

    protected void CheckSkill()
    {
        // The coolingSkill flags are set on use and only cleared by the Update countdowns. A
        // cleared flag means the skill is due. With the field defaults skill2 becomes due after 5s
        // and skill3 after 20s, then after 15s and 30s between uses.
        if (!this.coolingSkill2)
        {
            // The checks run in order, so if both skills are due, skill2 is chosen and skill3
            // waits for a later completion.
            this.typeAtk = 1;
            return;
        }
        if (!this.coolingSkill3)
        {
            this.typeAtk = 2;
            return;
        }
        this.typeAtk = 0;
    }

    private void AttackBoss5()
    {
        this.isattack = true;
        this.rigi.velocity = Vector2.zero;
        // The boss is not turned while isAttacking is set, so it keeps its facing during a skill1
        // throw.
        if (!this.isAttacking)
        {
            this.FlipEnemy();
        }
        // Below 4, AttackBoss5 only loops idle while staying in melee range.
        if (this.curTime >= 4f)
        {
            this.isAttacking = true;
            this.SetAnimEnemy("skill1", false);
            return;
        }
        if (this.curTime < 4f)
        {
            this.SetAnimEnemy("idle", true);
        }
    }

    private bool isSkill2;

    private bool isSkill3;

    private bool isSkill4;

    private bool isSkill5;

    private bool isSkill6;

    /// <summary>
    /// Starting at true, together with the countdowns below, keeps both timed skills locked at the
    /// start of the fight.
    /// </summary>
    private bool coolingSkill2 = true;

    private bool coolingSkill3 = true;

    private bool coolingSkill5 = true;

    private bool canUseSkill6;

    private bool isShield;

    /// <summary>
    /// Selects the Attack branch: 0 is close range, 1 is skill2, 2 is skill3 and 3 is the "skill7"
    /// push.
    /// </summary>
    private int typeAtk;

    private float countTimeSk2 = 5f;

    private float countTimeSk3 = 20f;

    private float countTimeSk5 = 15f;

    /// <summary>
    /// Counts idle2 completions in the loop that follows "down".
    /// </summary>
    private int countSmile;

    public GameObject bag1;

    public GameObject bag2;

    public GameObject bag3;

    public GameObject bag4;

    private GameObject bl;

    /// <summary>
    /// The accumulated damage that triggers the shield, set in Start.
    /// </summary>
    private int hpNeverDie;

    /// <summary>
    /// Damage summed since the last shield started.
    /// </summary>
    private int damageCongDon;

    /// <summary>
    /// The HP after the previous hit, used to measure each hit's damage.
    /// </summary>
    private float hpCur;
}
