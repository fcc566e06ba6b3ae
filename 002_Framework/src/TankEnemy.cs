/*
 * A melee tank enemy with a three-step combo and three timed skills. Update counts the skill
 * timers down, and after each animation CheckSkill picks the first ready skill. Attack starts a
 * combo hit or skill 1 or 2 when the target is close and on the same row, but skill 3 starts at
 * any range. Skill effects fire at the animation's "attack1" event: skill1 slows and hits heroes
 * in front, skill2 draws nearby heroes' aggro and doubles armor for 3 s, and skill3 enrages the
 * tank for 10 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;

public class TankEnemy : EnemyController
{
    /// <summary>
    /// Combo step 0, 1 or 2, choosing which attack animation plays next.
    /// </summary>
    private int countAttack;
    private int typeAtk;
    private int atkBeforeCrazy;
    /// <summary>
    /// Armor saved before skill 2 doubles it, and put back by EndIncreaseArmor.
    /// </summary>
    private float armorBeforeTaunt;
    bool isSkill1;
    /// <summary>
    /// Starts set, so skill 1 waits for its first 5 s countdown.
    /// </summary>
    bool coolingSkill1 = true;
    /// <summary>
    /// Starts at 0, so on the first Update it goes below 0 and skill 2 is ready at once; the first
    /// CheckSkill picks skill 2 unless skill 1's 5 s are already up.
    /// </summary>
    float countTimeSk2;
    /// <summary>
    /// Starting true stops skills 2 and 3 from beginning before the first AnimationComplete clears
    /// the flags.
    /// </summary>
    bool isSkill2 = true;
    bool isSkill3 = true;
    bool coolingSkill2 = true;
    bool coolingSkill3 = true;
    float countTimeSk1 = 5;
    float countTimeSk3 = 15;
    public override void Attack()
    {
        // typeAtk 3 skips the distance and row checks, so the enrage starts wherever the target
        // is.
        if (typeAtk != 3)
        {
            if (distance < 2 && _target != null)
            {
                if(Mathf.Abs(transform.position.y - _target.transform.position.y)<=0.3f && !isHurt && !isSock) SetTankComAttack();                                               
            }
        }
        else if (!isSock)
        {
            isattack = true;
            rigi.velocity = Vector2.zero;
            if (!isAttacking)
            {
                FlipEnemy();
            }
            isAttacking = true;
            Skill3();

        }

    }

    public override void Update()
    {
        base.Update();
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

    private void Skill1()
    {
        if (!isSkill1)
        {
            isSkill1 = true;
            coolingSkill1 = true;
            countTimeSk1 = 25;
            // While enraged, the skill uses its "agry" animation variant.
            if (!isCrazy)
            {
                SetAnimEnemy("skill1", false);
            }
            else
            {
                SetAnimEnemy("skillagry1", false);
            }
        }
    }
    private void Skill2()
    {
        if (!isSkill2)
        {
            isSkill2 = true;
            coolingSkill2 = true;
            countTimeSk2 = 15;
            if (!isCrazy)
            {
                SetAnimEnemy("skill2", false);
            }
            else
            {
                SetAnimEnemy("skillagry2", false);
            }
        }
    }
    private void Skill3()
    {
        if (!isSkill3)
        {
            isSkill3 = true;
            coolingSkill3 = true;
            countTimeSk3 = 35;
            SetAnimEnemy("skill3", false);
        }
    }

    public override void AnimationComplete(Spine.TrackEntry entry)
    {
        if (entry.animation.name != "idle" && entry.animation.name != "run" && entry.animation.name != "idleagry" && entry.animation.name != "runagry")
        {
            // Each completed combo hit, normal or enraged, moves the step on in the cycle 0, 1, 2,
            // 0, so the combo goes on across an enrage.
            if (entry.animation.name == "attack1" || entry.animation.name == "attack2" || entry.animation.name == "attack3" || entry.animation.name == "attackagry1" || entry.animation.name == "attackagry2" || entry.animation.name == "attackagry3")
            {
                if (countAttack < 2)
                {
                    countAttack += 1;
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
        // Any completed animation, looping idle and run included, clears the attack and skill
        // flags before typeAtk is picked again.
        isattack = false;
        isAttacking = false;
        isHurt = false;
        isSkill1 = false;
        isSkill2 = false;
        isSkill3 = false;
        CheckSkill();
    }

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

    public override void ActiveSkill(Spine.TrackEntry entry, Spine.Event e)
    {
        base.ActiveSkill(entry, e);
        // The "attack" event deals plain melee damage, while "attack1" carries the skill effects,
        // chosen by the animation that raised it.
        if (e.Data.name == "attack")
        {
            attackPlayer(false);
        }
        else if (e.Data.name == "attack1")
        {
            if (entry.animation.name == "skill1")
            {                
                SlowHeroes();
            }
            else if(entry.animation.name == "skill2")
            {
                for (int i = 0; i < GameManager.AllHeroes.Count; i++)
                {
                    float heroDistance = Vector2.Distance(transform.position, GameManager.AllHeroes[i].transform.position);
                    // Only objects tagged "Player" within 4 units of straight-line distance are
                    // told to target the tank.
                    if(heroDistance < 4 && GameManager.AllHeroes[i].CompareTag("Player"))
                    {
                        GameManager.AllHeroes[i].GetComponent<PlayerController>().ChangeTarget(gameObject);
                    }
                }
                // Skill 2's 15 s cooldown is longer than the 3 s armor boost, so the saved armor
                // is never a value that is already doubled.
                IncreaseArmorA();
            }
            else if (entry.animation.name == "skill3")
            {
                isCrazy = true;
                speed = speed * 1.2f;
                skeletonEnemy.timeScale = 1.6f;
                atkBeforeCrazy = damageEnemy;
                // The bonus grows as health falls. With hpMaxEnemy 1000, 15 × 1000 / 500 gives 30
                // at half health, so damage rises by 50; at full health it rises by 35. The
                // pre-enrage damage is saved first so EndCrazy can restore it.
                damageEnemy += 20 + (int)(15 * hpMaxEnemy / curHpEnemy);
                StartCoroutine(EndCrazy());
            }
        }
    }

    private void IncreaseArmorA()
    {     
            armorBeforeTaunt = curArmor;
            curArmor = curArmor * 2;       
            StartCoroutine(EndIncreaseArmor());        
    }
    IEnumerator EndIncreaseArmor()
    {
        yield return new WaitForSeconds(3f);
        curArmor = armorBeforeTaunt;        
    }
    private void SlowHeroes()
    {
        for(int i = 0; i < GameManager.AllHeroes.Count; i++)
        {
            // A hero is hit only if it is within 2.5 on x, on the side the tank faces (x equal
            // counts as the right), within 0.8 on y and tagged "Player".
            float disHero = Mathf.Abs(transform.position.x - GameManager.AllHeroes[i].transform.position.x);                  
            if(disHero < 2.5f)
            {
                if((GameManager.AllHeroes[i].transform.position.x < transform.position.x && !isRight )||
                   (GameManager.AllHeroes[i].transform.position.x >= transform.position.x && isRight))
                {
                    if (Mathf.Abs(GameManager.AllHeroes[i].transform.position.y - transform.position.y) <= 0.8f && GameManager.AllHeroes[i].CompareTag("Player"))
                    {                                               
                            GameManager.AllHeroes[i].GetComponent<PlayerController>().get_hit(damageEnemy, gameObject, checkCrit(), 1, false, true, true, false);
                            // Movement and attack speed are each slowed with the value 4.
                            GameManager.AllHeroes[i].GetComponent<PlayerController>().Slow(4f);
                            GameManager.AllHeroes[i].GetComponent<PlayerController>().SlowAtkSpeed(4f);                                                                         
                    }
                }                
            }           
        }
    }

    /// <summary>
    /// After 10 s it restores the saved damage and baseSpeed, and sets the animation speed to 1.2
    /// rather than the value it had before.
    /// </summary>
    IEnumerator EndCrazy()
    {
        yield return new WaitForSeconds(10f);
        isCrazy = false;
        skeletonEnemy.timeScale = 1.2f;
        damageEnemy = atkBeforeCrazy;
        speed = baseSpeed;        
    }
    private void SetTankComAttack()
    {
        isattack = true;
        rigi.velocity = Vector2.zero;
        if (!isAttacking)
        {
            FlipEnemy();
        }
        isAttacking = true;
        // typeAtk 3 is never handled here because Attack routes it to Skill3 directly.
        if(typeAtk == 0)
        {
            AttackHeroes();
        }
        else if(typeAtk == 1)
        {
            Skill1();
        }
        else if(typeAtk == 2)
        {
            Skill2();
        }
    }
    private void AttackHeroes()
    {
        // countAttack is always 0, 1 or 2, so exactly one of these animations is chosen.
        if (!isCrazy)
        {
            if (countAttack == 0)
            {
                SetAnimEnemy("attack1", false);
            }
            else if (countAttack == 1)
            {
                SetAnimEnemy("attack2", false);
            }
            else if (countAttack == 2)
            {
                SetAnimEnemy("attack3", false);
            }
        }
        else
        {
            if (countAttack == 0)
            {
                SetAnimEnemy("attackagry1", false);
            }
            else if (countAttack == 1)
            {
                SetAnimEnemy("attackagry2", false);
            }
            else if (countAttack == 2)
            {
                SetAnimEnemy("attackagry3", false);
            }
        }                
    }
}
