/*
 * A boss that cycles between a basic attack, two skills on cooldown timers and a single ultimate
 * phase, all driven by Spine animation callbacks. Attack acts on typeAtk. Update counts the skill
 * timers down, and AnimationComplete clears the action flags and calls CheckSkill to pick the next
 * typeAtk. ActiveSkill reacts to the "attack" event inside each animation by spawning pillars
 * (CotController), warning markers or area damage. Incoming damage is blocked while isGhost or
 * isShield is set, and enough built-up damage raises a short blinking shield. Pillars call back
 * through Teleport and BuffHp.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UtilityAI;
using DG.Tweening;
using Spine;
using C5;
using Spine.Unity.Modules;

public class BossTree : EnemyController
{
    /// <summary>
    /// isSkill1 and isSkill2 stop a skill from restarting while its animation plays. isTeleport and
    /// isShield block movement and damage during the teleport chain and the blink.
    /// </summary>
    bool isSkill1, isSkill2, isTeleport, isShield;
    private bool coolingSkill1 = true;
    private bool coolingSkill2 = true;
    /// <summary>
    /// Which action Attack performs: 0 is the basic attack, 1 is skill 1 ("attack2") and 2 is skill
    /// 2 ("skill2"). Only CheckSkill assigns it.
    /// </summary>
    int typeAtk;
    /// <summary>
    /// Skill cooldowns count down in Update; once one goes below zero, the matching coolingSkill
    /// flag turns false, and CheckSkill reads false as "skill ready".
    /// </summary>
    float countTimeSk1 = 15;
    /// <summary>
    /// Skill 2 is first ready after 20 s, but Attack resets it to 30 s after each use.
    /// </summary>
    float countTimeSk2 = 20;
    /// <summary>
    /// The ultimate only triggers while this is 0, and it is incremented when it triggers, so it
    /// happens at most once per boss.
    /// </summary>
    int countUltimate;
    /// <summary>
    /// Heal applied per BuffHp call: one two-hundredth of max HP, truncated. For example, 10000 max
    /// gives 50.
    /// </summary>
    int hpBuff;
    /// <summary>
    /// Built-up damage that triggers the blinking shield: one fifth of max HP. For example, 10000
    /// max gives 2000.
    /// </summary>
    int hpNeverDie;
    /// <summary>
    /// Damage taken since the last blink, measured from HP drops in get_hitPlayer.
    /// </summary>
    int damageCongDon;
    /// <summary>
    /// HP as it stood after the last counted hit, so the next hit's damage is the difference.
    /// </summary>
    float hpCur;
    public GameObject bullet, cot, Shield;
    /// <summary>
    /// Five fixed spawn points for the ultimate pillars, indexed 0 to 4 by InstanceCotUltimate's
    /// loop.
    /// </summary>
    private Vector3[] posCotUltimate = new Vector3[]
    {
        new Vector3(0, 1, 0),
        new Vector3(-3, -0.5f, 0),
        new Vector3(3, -0.5f, 0),
        new Vector3(-1.5f, -2f, 0),
        new Vector3(1.5f, -2f, 0)
    };
    /// <summary>
    /// Reads hpMaxEnemy and curHpEnemy after base.Start. isGhost starts true so hits are ignored
    /// until DestroyShield, and curTime = 10 lets the first AttackBoss2 play an attack at once.
    /// </summary>
    public override void Start()
    {
        base.Start();
        isGhost = true;
        curTime = 10;
        hpNeverDie = (int)(hpMaxEnemy / 5f);
        hpCur = curHpEnemy;
        hpBuff = (int)(hpMaxEnemy / 200f);
    }

    /// <summary>
    /// Does nothing during the ultimate. For type 0, it attacks unless hurt or running, and
    /// otherwise clears isattack when no swing is in progress so Running can resume. For types 1
    /// and 2, it starts the skill once, restarts its timer and sets its cooling flag so CheckSkill
    /// won't choose it again until the timer runs out.
    /// </summary>
    public override void Attack()
    {
        if (isUltimate == false)
        {
            if (typeAtk == 0)
            {
                if (isHurt == false && isRun == false)
                {
                    AttackBoss2();
                }
                else if (isAttacking == false)
                {
                    isattack = false;
                }
            }
            else if (typeAtk == 1)
            {
                if (isSkill1 == false)
                {
                    isSkill1 = true;
                    coolingSkill1 = true;
                    countTimeSk1 = 15;
                    if (isCrazy == false)
                    {
                        SetAnimEnemy("attack2", false);
                    }
                    else
                    {
                        SetAnimEnemy("attack2agry", false);
                    }
                }
            }
            else if (typeAtk == 2)
            {
                if (isSkill2 == false)
                {
                    isSkill2 = true;
                    coolingSkill2 = true;
                    countTimeSk2 = 30;
                    if (isCrazy == false)
                    {
                        SetAnimEnemy("skill2", false);
                    }
                    else
                    {
                        SetAnimEnemy("skill2agry", false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The timers keep falling below zero with no clamp. Only Attack resets them, so a skill stays
    /// ready until it is used.
    /// </summary>
    public override void Update()
    {
        base.Update();
        countTimeSk1 -= Time.deltaTime;
        countTimeSk2 -= Time.deltaTime;
        if (countTimeSk1 < 0)
        {
            coolingSkill1 = false;
        }
        if (countTimeSk2 < 0)
        {
            coolingSkill2 = false;
        }
    }
    /// <summary>
    /// Moves straight toward _target at speed units per second, but only when every action flag is
    /// clear.
    /// </summary>
    public override void Running()
    {
        if (isattack == false && isAttacking == false && isHurt == false && isRun == false && isSkill1 == false && isSkill2 == false && isUltimate == false
            && isTeleport == false)
        {
            FlipEnemy();
            if (isCrazy == false)
            {
                SetAnimEnemy("run", true);
            }
            else
            {
                SetAnimEnemy("runagry", true);
            }
            transform.position = Vector2.MoveTowards(transform.position, _target.transform.position, speed * Time.deltaTime);
        }
    }

    /// <summary>
    /// Called by a normal pillar when it is destroyed. pos is stored even when the guard rejects
    /// the call, and AnimationComplete moves the boss there when "upagry" ends. Setting isUltimate
    /// holds Attack and Running until "skill1agry" finishes.
    /// </summary>
    public void Teleport(Vector3 posCot)
    {
        pos = posCot;
        if (isTeleport == false && isUltimate == false)
        {
            isMove = false;
            isattack = false;
            isTeleport = true;
            isUltimate = true;
            SetAnimEnemy("upagry", false);
            DestroyShield();
        }
    }
    /// <summary>
    /// Looping idle and run animations are ignored. The chains are "upagry", then a jump to pos and
    /// "skill1agry", then idleagry with the ultimate flag cleared; and "up", then the arena centre,
    /// then "skill3", then a looping "skill3agry". Every other completion falls through to the flag
    /// reset.
    /// </summary>
    public override void AnimationComplete(TrackEntry entry)
    {
        if (entry.animation.name != "idle" && entry.animation.name != "run" && entry.animation.name != "idleagry" && entry.animation.name != "runagry")
        {
            if (entry.animation.name == "attack" || entry.animation.name == "attackagry" || entry.animation.name == "attack2" || entry.animation.name == "attack2agry")
            {
                // Zeroing curTime makes AttackBoss2 idle until curTime reaches 10 again.
                isMove = true;
                randomPoint();
                curTime = 0;
            }
            else if (entry.animation.name == "die1" || entry.animation.name == "die2")
            {
                AfterDie();
            }
            else if (entry.animation.name == "upagry")
            {
                transform.position = pos;
                SetAnimEnemy("skill1agry", false);
            }
            else if (entry.animation.name == "up")
            {
                transform.position = new Vector3(0, -0.5f, 0);
                SetAnimEnemy("skill3", false);
            }
            else if (entry.animation.name == "skill1agry")
            {
                isUltimate = false;
                SetAnimEnemy("idleagry", true);
            }
            else if (entry.animation.name == "skill3")
            {
                SetAnimEnemy("skill3agry", true);
            }
            // Every non-looping completion, including death animations, clears all action flags
            // and chooses the next action.
            isattack = false;
            isAttacking = false;
            isHurt = false;
            isSkill1 = false;
            isSkill2 = false;
            isTeleport = false;
            CheckSkill();
        }
    }
    /// <summary>
    /// Damage is applied only when neither ghost nor shielded, and is measured as the HP drop. For
    /// example, hpCur 8000 falling to 7400 adds 600. Once the total reaches hpNeverDie it resets to
    /// 0 and the boss blinks, immune, for 2 s. The ultimate and death checks run even when the hit
    /// was blocked.
    /// </summary>
    public override void get_hitPlayer(int damage, PlayerController _Object, int isSkill, bool isCrit, float critDmg, bool isPeneArmor, float peneArmor, bool isEff, int isAfter)
    {
        if (isGhost == false && isShield == false)
        {
            base.get_hitPlayer(damage, _Object, isSkill, isCrit, critDmg, isPeneArmor, peneArmor, isEff, isAfter);
            damageCongDon += (int)(hpCur - curHpEnemy);
            hpCur = curHpEnemy;
            if (damageCongDon >= hpNeverDie)
            {
                damageCongDon = 0;
                StatusFlicker();
            }
        }
        // A quarter of max HP: with 10000 max, this triggers below 2500. isGhost keeps the boss
        // immune through the "up" and "skill3" sequence.
        if (curHpEnemy < hpMaxEnemy / 4f && isDeath == false && countUltimate == 0)
        {
            isMove = false;
            isattack = false;
            isUltimate = true;
            isGhost = true;
            countUltimate++;
            SetAnimEnemy("up", false);
        }
        if (isDeath == true)
        {
            // The receive flag makes mission 26 fire only once. Mission 27 additionally needs
            // exactly one occupied hero slot.
            if (DataController.ListMissionSystem[26].progress == 1 && DataController.ListMissionSystem[26].receive == 0)
            {
                EventManager.TriggerEvent("MissionSystem", 26, 1);
                DataController.ListMissionSystem[26].receive = 1;
            }
            EventManager.TriggerEvent("MissionSystem", 1008, 1);
            if (checkHero() == 1)
            {
                if (DataController.ListMissionSystem[27].progress == 1 && DataController.ListMissionSystem[27].receive == 0)
                {
                    EventManager.TriggerEvent("MissionSystem", 27, 1);
                    DataController.ListMissionSystem[27].receive = 1;
                }
            }
        }
    }
    /// <summary>
    /// isShield blocks damage while Flicker repeats every 0.2 s, dimming alpha to 0.2 and restoring
    /// it 0.1 s later to make a blink. EndFlicker stops both after 2 s.
    /// </summary>
    public void StatusFlicker()
    {
        isShield = true;
        Flicker();
        StartCoroutine(EndFlicker());
    }
    void Flicker()
    {
        skeletonEnemy.skeleton.a = 0.2f;
        Invoke("Flicker", 0.2f);
        Invoke("ReturnFlicker", 0.1f);
    }
    void ReturnFlicker()
    {
        skeletonEnemy.skeleton.a = 1;
    }
    IEnumerator EndFlicker()
    {
        yield return new WaitForSeconds(2f);
        isShield = false;
        CancelInvoke("Flicker");
        CancelInvoke("ReturnFlicker");
        skeletonEnemy.skeleton.a = 1;
    }
    /// <summary>
    /// Counts occupied slots among the first three heroesBattle entries, with -1 marking an empty
    /// slot.
    /// </summary>
    int checkHero()
    {
        int count = 0;
        for (int i = 0; i < 3; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                count++;
            }
        }
        return count;
    }
    /// <summary>
    /// Ultimate pillars heal the boss every second and expire after 15.5 s. Their damage is 300 +
    /// 300 × difficulty, so difficulty 2 gives 900. They are added to AllEnemies so they can be
    /// targeted.
    /// </summary>
    void InstanceCotUltimate()
    {
        for (int i = 0; i < 5; i++)
        {
            GameObject pillar = Instantiate(cot, posCotUltimate[i], Quaternion.identity);
            pillar.GetComponent<CotController>().isUltimate = true;
            pillar.GetComponent<CotController>().Boss2 = this.gameObject;
            pillar.GetComponent<CotController>().damage = 300 + 300 * (int)GameManager.key_EasyHardHelll;
            GameManager.AllEnemies.Add(pillar);
        }
    }
    /// <summary>
    /// Hits every hero closer than disCanAtk to the boss for 200 + 300 × difficulty. Type 1 also
    /// calls Slow(3) on each one hit.
    /// </summary>
    private void HitPLayer2Dir(float disCanAtk, int type)
    {
        for (int i = 0; i < GameManager.AllHeroes.Count; i++)
        {
            float dis = Vector2.Distance(GameManager.AllHeroes[i].transform.position, this.transform.position);
            if (dis < disCanAtk)
            {
                GameManager.AllHeroes[i].GetComponent<PlayerController>().get_hit(200 + 300 * (int)GameManager.key_EasyHardHelll, this.gameObject, false, 1, true, false, true, false);
                if (type == 1)
                {
                    GameManager.AllHeroes[i].GetComponent<PlayerController>().Slow(3);
                }
            }
        }
    }
    /// <summary>
    /// Ends the ultimate 15 s after "skill3" fires, close to the ultimate pillars' 15.5 s lifetime.
    /// </summary>
    IEnumerator AfterUltimate()
    {
        yield return new WaitForSeconds(15f);
        isUltimate = false;
    }
    /// <summary>
    /// Spawns at posInstace, which ActiveSkill sets just before each call.
    /// </summary>
    void InstanceCot()
    {
        GameObject pillar = Instantiate(cot, posInstace, Quaternion.identity);
        pillar.GetComponent<CotController>().Boss2 = this.gameObject;
        pillar.GetComponent<CotController>().damage = 300 + 300 * (int)GameManager.key_EasyHardHelll;
        GameManager.AllEnemies.Add(pillar);
    }
    /// <summary>
    /// Makes the boss hittable, hides the shield and points every hero at the boss. CancelInvoke
    /// first makes a repeated teleport restart the 15 s window rather than stacking restores.
    /// </summary>
    void DestroyShield()
    {
        isGhost = false;
        Shield.SetActive(false);
        for (int i = 0; i < GameManager.AllHeroes.Count; i++)
        {
            GameManager.AllHeroes[i].GetComponent<PlayerController>()._target = this.gameObject;
        }
        CancelInvoke("AfterShield");
        Invoke("AfterShield", 15f);
    }
    void AfterShield()
    {
        Shield.SetActive(true);
        isGhost = true;
    }
    /// <summary>
    /// Priority order: skill 1 if ready, then skill 2, then the basic attack.
    /// </summary>
    protected void CheckSkill()
    {
        if (coolingSkill1 == false)
        {
            typeAtk = 1;
        }
        else
        {
            if (coolingSkill2 == false)
            {
                typeAtk = 2;
            }
            else
            {
                typeAtk = 0;
            }
        }
    }
    /// <summary>
    /// Stops the body. It turns to face the target only when not mid-swing, and plays the attack
    /// once curTime is at least 10, otherwise idling.
    /// </summary>
    void AttackBoss2()
    {
        isattack = true;
        rigi.velocity = Vector2.zero;
        if (isAttacking == false)
        {
            FlipEnemy();
        }
        if (curTime >= 10)
        {
            isAttacking = true;
            if (isCrazy == false)
            {
                SetAnimEnemy("attack", false);
            }
            else
            {
                SetAnimEnemy("attackagry", false);
            }
        }
        else if (curTime < 10)
        {
            if (isCrazy == false)
            {
                SetAnimEnemy("idle", true);
            }
            else
            {
                SetAnimEnemy("idleagry", true);
            }
        }
    }
    /// <summary>
    /// Runs on each Spine "attack" event, and the effect depends on which animation fired it.
    /// </summary>
    public override void ActiveSkill(TrackEntry entry, Spine.Event e)
    {
        if (e.Data.name == "attack")
        {
            if (entry.animation.name == "attack" || entry.animation.name == "attackagry")
            {
                // Three pillars, one per horizontal band: left x −4.5 to −1.8, middle −1.5 to 1.5,
                // right 1.8 to 4.5, each with y from −4.2 to 1.4.
                for (int i = 0; i < 3; i++)
                {
                    if (i == 0)
                    {
                        posInstace = new Vector3(UnityEngine.Random.Range(-4.5f, -1.8f), UnityEngine.Random.Range(-4.2f, 1.4f), 0f);
                    }
                    else if (i == 1)
                    {
                        posInstace = new Vector3(UnityEngine.Random.Range(-1.5f, 1.5f), UnityEngine.Random.Range(-4.2f, 1.4f), 0f);
                    }
                    else
                    {
                        posInstace = new Vector3(UnityEngine.Random.Range(1.8f, 4.5f), UnityEngine.Random.Range(-4.2f, 1.4f), 0f);
                    }
                    InstanceCot();
                }
            }
            else if (entry.animation.name == "skill1agry")
            {
                HitPLayer2Dir(2f, 0);
            }
            else if (entry.animation.name == "skill2agry" || entry.animation.name == "skill2")
            {
                HitPLayer2Dir(2.5f, 1);
            }
            else if (entry.animation.name == "attack2" || entry.animation.name == "attack2agry")
            {
                // Ten warning markers: the first ones sit on each hero, up to ten, and the rest
                // fall at random points. Each marker gets the boss through obj.
                GameObject warning;
                for (int i = 0; i < 10; i++)
                {
                    if (i < GameManager.AllHeroes.Count)
                    {
                        warning = Instantiate(Resources.Load("UIGP/Warning"), GameManager.AllHeroes[i].transform.position, Quaternion.identity) as GameObject;
                    }
                    else
                    {
                        warning = Instantiate(Resources.Load("UIGP/Warning"), new Vector3(UnityEngine.Random.Range(-5f, 5f), UnityEngine.Random.Range(-4f, 1.4f), 0), Quaternion.identity) as GameObject;
                    }
                    warning.GetComponent<WarningBoss2>().obj = this.gameObject;
                }
            }
            else if (entry.animation.name == "skill3")
            {
                // Spawns the five ultimate pillars and starts the 15 s timer that ends the
                // ultimate.
                isMove = false;
                InstanceCotUltimate();
                StartCoroutine(AfterUltimate());
            }
        }
    }
    /// <summary>
    /// Called once a second by each living ultimate pillar. The bar fill is curHpEnemy /
    /// hpMaxEnemy.
    /// </summary>
    public void BuffHp()
    {
        curHpEnemy += hpBuff;
        if (clipHpBig != null)
        {
            clipHpBig.fillAmount = curHpEnemy / hpMaxEnemy;
        }
    }
    /// <summary>
    /// Teleport destination, applied when "upagry" completes.
    /// </summary>
    private Vector3 pos;
    /// <summary>
    /// Spawn point for the next InstanceCot call.
    /// </summary>
    private Vector3 posInstace;
}
