/*
 * Drives a boss that alternates a basic ranged attack with three skills on cooldowns, and it picks
 * its next move only when a non-looping Spine animation finishes. AnimationComplete clears the
 * action flags and calls CheckSkill, which sets typeAtk; Attack then starts that move, and
 * ActiveSkill spawns projectiles or deals damage when the animation raises its "attack" event.
 * After every third basic shot the boss holds still until that shot's projectile leaves the bounds
 * DonusBoss1 checks and calls MoveToCake. That call leads into the bomb sequence of skill3, runB
 * and boomB. HP lost builds toward a two-second flickering shield that blocks hits and pushes the
 * boss away.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Spine.Unity;
using Spine;
public class BossLight : EnemyController
{

    /// <summary>
    /// Only coolingSkill2 and coolingSkill4 start true; coolingSkill1 starts false, so the first
    /// CheckSkill picks skill 1.
    /// </summary>
    private bool isSkill1, isSkill2, coolingSkill1, coolingSkill2 = true, isSkill3, isShield, isSkill4, isbomb, coolingSkill4 = true;

    /// <summary>
    /// Counts basic shots. It starts at 1 and each skill2 shot adds one before its projectile
    /// copies the value, so the third shot carries 3, then 6 and 9, and those multiples of 3 start
    /// the cake run and the bomb.
    /// </summary>
    private int countAtkBoss = 1;


    private float countTimeSk1 = 5;
    private float countTimeSk2 = 10, countTimeSk4 = 35;

    /// <summary>
    /// A fifth of max HP. Once the HP lost since the last shield reaches this, the shield starts;
    /// with hpMaxEnemy 1000 it is 200.
    /// </summary>
    private int hpNeverDie;
    /// <summary>
    /// HP lost since the last shield, measured from the drop in curHpEnemy rather than from the raw
    /// damage argument.
    /// </summary>
    private int damageCongDon = 0;
    /// <summary>
    /// typeAtk as read by Attack: 0 basic attack, 1 skill1, 2 skill4_1, 4 skill4_2. randomSkill2
    /// picks which of the three skill2 animations the next basic attack plays.
    /// </summary>
    private int typeAtk, randomSkill2;
    /// <summary>
    /// 3 when skill3 comes from the cake run (BigBomb), 4 when it follows skill4_2.
    /// AnimationComplete uses it to choose between chasing in bomb mode and exploding at once.
    /// </summary>
    private int countSkill;
    /// <summary>
    /// curHpEnemy as of the previous accepted hit, kept for taking the difference.
    /// </summary>
    private float hpCur;
    public GameObject chesse;
    public GameObject chessePoison;

    public GameObject bullet, bullet2, bullet3;
    private GameObject bl;
    public override void Start()
    {

        base.Start();
        // Set above the 4-second threshold in AttackBoss1, so the first basic attack plays without
        // an idle wait.
        curTime = 10f;
        hpNeverDie = (int)(hpMaxEnemy / 5);
        hpCur = curHpEnemy;
    }


    /// <summary>
    /// Starts the move CheckSkill last chose, and nothing starts while isUltimate, isbomb or
    /// isSkill3 is set. Each skill sets its own flag first, so repeated calls before
    /// AnimationComplete clears it do not restart the animation, and each skill resets its cooldown
    /// timer.
    /// </summary>
    public override void Attack()
    {
        if (!isUltimate)
        {
            if (!isbomb && !isSkill3)
            {
                if (typeAtk == 0)
                {
                    // Within 4.5 units the boss stops and attacks. Farther away, isattack is
                    // released so Running can move it again; at exactly 4.5 neither branch runs.
                    if (distance < 4.5f && !isHurt && !isRun)
                    {
                        AttackBoss1();
                    }
                    else if (distance > 4.5f && !isAttacking)
                    {
                        isattack = false;

                    }


                }
                else if (typeAtk == 1)
                {
                    if (!isSkill1)
                    {
                        isSkill1 = true;
                        coolingSkill1 = true;
                        // Resetting the timer keeps coolingSkill1 true for 10 seconds, so
                        // CheckSkill skips this skill until it runs out.
                        countTimeSk1 = 10f;
                        SetAnimEnemy("skill1");

                    }
                }
                else if (typeAtk == 2)
                {
                    if (!isSkill2)
                    {
                        isSkill2 = true;
                        FlipEnemy();
                        rigi.velocity = Vector2.zero;
                        coolingSkill2 = true;
                        countTimeSk2 = 20f;
                        SetAnimEnemy("skill4_1");

                    }
                }
                else if (typeAtk == 4)
                {
                    if (!isSkill4)
                    {
                        isSkill4 = true;
                        // isUltimate also blocks Running and later Attack calls until the skill4_2
                        // animation completes.
                        isUltimate = true;
                        // Marks the skill3 that follows skill4_2 as the short form that goes
                        // straight to boomB.
                        countSkill = 4;

                        coolingSkill4 = true;
                        countTimeSk4 = 35f;
                        SetAnimEnemy("skill4_2");


                    }

                }
            }
        }
    }



    /// <summary>
    /// Expired timers keep falling below zero; only the skills' own branches in Attack reset them.
    /// </summary>
    public override void Update()
    {
        base.Update();

        countTimeSk1 -= Time.deltaTime;
        countTimeSk2 -= Time.deltaTime;
        countTimeSk4 -= Time.deltaTime;
        if (countTimeSk1 < 0)
        {
            coolingSkill1 = false;
        }
        if (countTimeSk2 < 0)
        {
            coolingSkill2 = false;
        }
        if (countTimeSk4 < 0)
        {
            coolingSkill4 = false;
        }
    }


    /// <summary>
    /// Normal walking needs every action flag clear. In bomb mode the boss keeps chasing under the
    /// runB animation set by AnimationComplete and stops only for isSkill3 or isRope.
    /// </summary>
    public override void Running()
    {
        if (!isbomb)
        {
            if (!isattack && !isAttacking && !isHurt && !isRun && !isSkill1 && !isSkill2 && !isSkill3 && !isSkill4 && !isRope && !isUltimate)
            {
                FlipEnemy();
                SetAnimEnemy("run", true);
                transform.position = Vector3.MoveTowards(transform.position, _target.transform.position, speed * Time.deltaTime);
            }
        }
        else
        {
            if (!isSkill3 && !isRope)
            {
                FlipEnemy();
                transform.position = Vector3.MoveTowards(transform.position, _target.transform.position, speed * Time.deltaTime);
            }

        }


    }


    /// <summary>
    /// Hits count only outside bomb mode, ghost state and shield. Otherwise the boss is pushed 2
    /// units away from the attacker over 0.5 s, with x clamped to [-5.5, 5.5]. The mission triggers
    /// run whenever isDeath is set after either branch.
    /// </summary>
    public override void get_hitPlayer(int damage, PlayerController _Object, int isSkill, bool isCrit, float critDmg, bool isPeneArmor, float peneArmor, bool isEff, int isAfter)
    {
        if (!isbomb && !isGhost && !isShield)
        {
            base.get_hitPlayer(damage, _Object, isSkill, isCrit, critDmg, isPeneArmor, peneArmor, isEff, isAfter);
            // Example: hpCur 800 and a hit that leaves curHpEnemy at 740 add 60.
            damageCongDon += (int)(hpCur - curHpEnemy);
            hpCur = curHpEnemy;
            // The counter resets instead of keeping the excess, so 250 lost against a 200
            // threshold starts the next count from zero.
            if (damageCongDon >= hpNeverDie)
            {
                damageCongDon = 0;
                StatusFlicker();
            }
        }
        else if (_Object != null)
        {
            // Attacker on the left pushes the boss right, and the reverse.
            if (_Object.transform.position.x < transform.position.x)
            {
                transform.DOMoveX(Mathf.Clamp(transform.position.x + 2, -5.5f, 5.5f), 0.5f).SetEase(Ease.Linear);
            }
            else
            {
                transform.DOMoveX(Mathf.Clamp(transform.position.x - 2, -5.5f, 5.5f), 0.5f).SetEase(Ease.Linear);
            }
        }
        if (isDeath)
        {

            // Mission 26 fires once, guarded by its receive flag; 1008 fires on every call made
            // while dead.
            if (DataController.ListMissionSystem[26].progress == 0 && DataController.ListMissionSystem[26].receive == 0)
            {
                EventManager.TriggerEvent("MissionSystem", 26, 1);
                DataController.ListMissionSystem[26].receive = 1;
            }
            EventManager.TriggerEvent("MissionSystem", 1008, 1);
            // Mission 27 needs exactly one occupied slot in heroesBattle.
            if (checkHero() == 1)
            {
                if (DataController.ListMissionSystem[27].progress == 0 && DataController.ListMissionSystem[27].receive == 0)
                {

                    EventManager.TriggerEvent("MissionSystem", 27, 1);
                    DataController.ListMissionSystem[27].receive = 1;

                }
            }

        }
    }

    /// <summary>
    /// Completions of the looping idle, run and runB are ignored. Every other animation runs its
    /// specific follow-up, then clears the attack and skill flags and calls CheckSkill, so the next
    /// Attack uses a fresh choice.
    /// </summary>
    public override void AnimationComplete(TrackEntry entry)
    {
        if (entry.animation.name != "idle" && entry.animation.name != "run" && entry.animation.name != "runB")
        {

            if (entry.animation.name == "skill2_1" || entry.animation.name == "skill2_2" || entry.animation.name == "skill2_3")
            {
                // The int overload excludes the top, so this gives 0, 1 or 2.
                randomSkill2 = Random.Range(0, 3);
                SetAnimEnemy("idle", true);
                // Restarts the wait, so the next basic attack idles until curTime is back at 4.
                curTime = 0f;
                // After the third, sixth and later shots, the boss holds until the projectile
                // calls MoveToCake, whose EndMove clears isUltimate.
                if (countAtkBoss % 3 == 0)
                {

                    isUltimate = true;
                }
            }
            else if (entry.animation.name == "die1" || entry.animation.name == "die2")
            {
                AfterDie();
            }
            else if (entry.animation.name == "skill3")
            {
                // From the cake run the boss enters bomb mode, chasing with runB until AfterBomb
                // plays boomB 10 seconds later. From skill4_2 it explodes straight away.
                if (countSkill == 3)
                {
                    isbomb = true;
                    SetAnimEnemy("runB", true);
                    isSkill3 = false;
                    isSpecial = false;
                    StartCoroutine(AfterBomb());
                }
                else
                {
                    SetAnimEnemy("boomB");
                }

            }
            else if (entry.animation.name == "skill4_2")
            {
                // skill4_2 chains into skill3, and isSkill3 keeps Attack and Running idle during
                // it.
                isUltimate = false;
                isSkill3 = true;
                SetAnimEnemy("skill3");

            }
            else if (entry.animation.name == "boomB")
            {
                // End of the bomb: normal behaviour resumes and the basic attack wait restarts
                // from zero.
                isbomb = false;
                isSkill3 = false;
                curTime = 0;
                SetAnimEnemy("idle", true);
            }




            isattack = false;
            isAttacking = false;
            isHurt = false;
            isSkill1 = false;
            isSkill2 = false;
            isSkill4 = false;
            CheckSkill();



        }
    }

    /// <summary>
    /// Ends the bomb-mode chase after 10 seconds by stopping the body and playing boomB; isSkill3
    /// halts Running while it plays.
    /// </summary>
    IEnumerator AfterBomb()
    {
        yield return new WaitForSeconds(10f);
        rigi.velocity = Vector2.zero;
        isSkill3 = true;
        SetAnimEnemy("boomB");
    }

    /// <summary>
    /// Acts only on the Spine event named "attack" and dispatches by the animation that raised it.
    /// Damage grows with (int)GameManager.key_EasyHardHelll; at 2, skill2_1 deals 50 + 200 = 250.
    /// </summary>
    public override void ActiveSkill(Spine.TrackEntry entry, Spine.Event e)
    {

        if (e.Data.name == "attack")
        {
            if (entry.animation.name == "skill2_1")
            {

                ShowBulletBoss(bullet2, 50 + 100 * (int)GameManager.key_EasyHardHelll);


            }
            else if (entry.animation.name == "skill2_2")
            {
                // Counted here, as in ShowBulletBoss, so the projectile's count matches the value
                // AnimationComplete tests.
                countAtkBoss++;
                if (!isRight)
                {
                    // targetDir is the boss minus an offset target point. Negating it pushes the
                    // projectile with force 200 toward that point.
                    Vector3 targetDir = transform.position - (_target.transform.position - new Vector3(-0.9f, 0.5f, 0));
                    bl = Instantiate(bullet, transform.position + new Vector3(-1.6f, 0.77f, 0), Quaternion.identity);
                    bl.transform.DORotate(new Vector3(0, 0, 359), 0.5f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
                    bl.GetComponent<Rigidbody2D>().AddForce(-(targetDir.normalized * 200));

                }
                else
                {
                    Vector3 targetDir = transform.position - (_target.transform.position - new Vector3(0.9f, 0.5f, 0));
                    bl = Instantiate(bullet, transform.position + new Vector3(1.6f, 0.77f, 0), Quaternion.identity);
                    bl.transform.DORotate(new Vector3(0, 0, -359), 0.5f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
                    bl.GetComponent<Rigidbody2D>().AddForce(-(targetDir.normalized * 200));

                }
                bl.GetComponent<DonusBoss1>()._Bosslight = gameObject;
                bl.GetComponent<DonusBoss1>().count = countAtkBoss;
                bl.GetComponent<BulletController>().damage = 50 + 200 * (int)GameManager.key_EasyHardHelll;



            }
            else if (entry.animation.name == "skill2_3")
            {
                ShowBulletBoss(bullet3, 100 + 150 * (int)GameManager.key_EasyHardHelll);


            }
            else if (entry.animation.name == "skill4_1")
            {
                // Pulls only heroes within 0.6 units vertically and on the side the boss faces,
                // moving them to its x over 0.6 s.
                for (int i = 0; i < GameManager.AllHeroes.Count; i++)
                {
                    if (Mathf.Abs(GameManager.AllHeroes[i].transform.position.y - transform.position.y) < 0.6f)
                    {
                        if (!isRight && GameManager.AllHeroes[i].transform.position.x <= transform.position.x || isRight && GameManager.AllHeroes[i].transform.position.x >= transform.position.x)
                        {
                            // Each pulled hero is hit once when its own pull ends.
                            GameObject _tar = GameManager.AllHeroes[i];
                            GameManager.AllHeroes[i].transform.DOMoveX(transform.position.x, 0.6f).SetEase(Ease.Linear).OnComplete(() => atkHr(_tar));
                        }
                    }
                }
            }
            else if (entry.animation.name == "skill4_2")
            {
                for (int i = 0; i < GameManager.AllHeroes.Count; i++)
                {
                    // Pulls every hero to the boss and hits each once when it arrives.
                    GameObject _tar = GameManager.AllHeroes[i];
                    GameManager.AllHeroes[i].transform.DOMove(transform.position, 1.5f).SetEase(Ease.Linear).OnComplete(() => atkHr(_tar));
                }
            }
            else if (entry.animation.name == "skill1")
            {
                GameObject chess1, chess2;
                // x uses Random.Range's int overload, so it lands on whole numbers from -5 to 4; y
                // is a float between -4.4 and 1.5.
                Vector2 posCheese = new Vector2(Random.Range(-5, 5), Random.Range(-4.4f, 1.5f));
                Vector2 posPoCheese = new Vector2(Random.Range(-5, 5), Random.Range(-4.4f, 1.5f));

                if (!isRight)
                {
                    chess1 = Instantiate(chesse, transform.position + new Vector3(-0.6f, 0.8f, 0), Quaternion.identity);
                    chess2 = Instantiate(chessePoison, transform.position + new Vector3(-0.6f, 0.8f, 0), Quaternion.identity);
                }
                else
                {
                    chess1 = Instantiate(chesse, transform.position + new Vector3(0.6f, 0.8f, 0), Quaternion.identity);
                    chess2 = Instantiate(chessePoison, transform.position + new Vector3(0.6f, 0.8f, 0), Quaternion.identity);
                }
                chess1.GetComponent<DonusBoss1>().RunDoJump(posCheese);
                chess2.GetComponent<DonusBoss1>().RunDoJump(posPoCheese);
                chess1.GetComponent<DonusBoss1>()._Bosslight = gameObject;
                chess2.GetComponent<DonusBoss1>()._Bosslight = gameObject;





            }
            else if (entry.animation.name == "boomB")
            {

                // Heroes within 2.2 units take 300 + 300 × key_EasyHardHelll. NoHitExplode is
                // raised when the hero matching slot 0 of heroesBattle is among them.
                for (int i = 0; i < GameManager.AllHeroes.Count; i++)
                {
                    float distaceEx;
                    distaceEx = Vector3.Distance(GameManager.AllHeroes[i].transform.position, transform.position);
                    if (distaceEx < 2.2f)
                    {
                        if (GameManager.AllHeroes[i].GetComponent<PlayerController>().idHr == GameManager.heroesBattle[0])
                        {
                            EventManager.TriggerEvent("NoHitExplode", 0, null);
                        }
                        GameManager.AllHeroes[i].GetComponent<PlayerController>().get_hit(300 + 300 * (int)GameManager.key_EasyHardHelll, gameObject, false, 1, true, false, true, false);
                    }
                }
                // Spawns the BlackCircle effect whether or not any hero was in range.
                Instantiate(Resources.Load("UIGP/BlackCircle"), transform.position, Quaternion.identity);
            }


        }
    }

    /// <summary>
    /// Damage at the end of a pull tween; the null check covers a hero destroyed during the tween.
    /// </summary>
    private void atkHr(GameObject _tar)
    {
        if (_tar != null)
        {
            _tar.GetComponent<PlayerController>().get_hit(150 + 250 * (int)GameManager.key_EasyHardHelll, gameObject, false, 1, false, false, false, false);

        }
    }
    /// <summary>
    /// Spawns a basic projectile 1.6 ahead and 0.77 up on the facing side and spins it endlessly.
    /// Its components are read with GetComponentInChildren, so they may sit below the spawned root;
    /// they receive the boss, shot count, facing and damage.
    /// </summary>
    private void ShowBulletBoss(GameObject _prefab, int dmg)
    {
        countAtkBoss++;
        if (!isRight)
        {
            bl = Instantiate(_prefab, transform.position + new Vector3(-1.6f, 0.77f, 0), Quaternion.identity);
            bl.transform.DORotate(new Vector3(0, 0, 359), 0.5f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);

        }
        else
        {
            bl = Instantiate(_prefab, transform.position + new Vector3(1.6f, 0.77f, 0), Quaternion.identity);
            bl.transform.DORotate(new Vector3(0, 0, -359), 0.5f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
        }
        bl.GetComponentInChildren<DonusBoss1>()._Bosslight = gameObject;
        bl.GetComponentInChildren<DonusBoss1>().count = countAtkBoss;
        bl.GetComponentInChildren<DonusBoss1>().isRight = isRight;
        bl.GetComponentInChildren<BulletController>().isSkill = 1;
        bl.GetComponentInChildren<BulletController>().damage = dmg;
    }
    /// <summary>
    /// Priority is skill1, then skill 2 (skill4_1), then skill 4 (skill4_2). It falls back to the
    /// basic attack only when all three are cooling.
    /// </summary>
    protected void CheckSkill()
    {
        if (!coolingSkill1)
        {
            typeAtk = 1;
        }
        else if (!coolingSkill2)
        {
            typeAtk = 2;

        }
        else if (!coolingSkill4)
        {
            typeAtk = 4;

        }
        else
        {
            typeAtk = 0;
        }

    }
    /// <summary>
    /// isAttacking stays set until AnimationComplete, so facing updates only before a shot starts.
    /// </summary>
    private void AttackBoss1()
    {
        isattack = true;
        rigi.velocity = Vector2.zero;
        if (!isAttacking)
            FlipEnemy();
        if (curTime >= 4f)
        {
            isAttacking = true;
            {
                if (randomSkill2 == 0)
                {
                    SetAnimEnemy("skill2_1");
                }
                else if (randomSkill2 == 1)
                {
                    SetAnimEnemy("skill2_2");
                }
                else
                {
                    SetAnimEnemy("skill2_3");
                }


            }
        }
        else if (curTime < 4f)
        {
            SetAnimEnemy("idle", true);
        }
    }
    /// <summary>
    /// Called by a projectile whose count is a multiple of 3. SetSpeedBased makes 1.2 a speed in
    /// units per second rather than a duration, and on arrival EndMove clears isUltimate and starts
    /// BigBomb.
    /// </summary>
    public void MoveToCake(Vector3 pos)
    {
        if (transform.position.x < pos.x)
        {
            skeletonEnemy.skeleton.flipX = true;
        }
        else
        {
            skeletonEnemy.skeleton.flipX = false;
        }
        SetAnimEnemy("run", true);
        transform.DOMove(pos, 1.2f).SetSpeedBased(true).SetEase(Ease.Linear).OnComplete(EndMove);

    }
    private void EndMove()
    {
        isSkill3 = true;
        isUltimate = false;
        BigBomb();

    }
    /// <summary>
    /// countSkill 3 marks this skill3 as the one that enters bomb mode when it completes.
    /// </summary>
    private void BigBomb()
    {
        countSkill = 3;
        isSpecial = true;
        SetAnimEnemy("skill3");


    }

    /// <summary>
    /// Counts the filled slots among the first three of heroesBattle, where -1 means empty.
    /// </summary>
    private int checkHero()
    {
        int count = 0;
        for (int i = 0; i <= 2; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Blocks hits for 2 seconds while the boss blinks.
    /// </summary>
    public void StatusFlicker()
    {

        isShield = true;
        Flicker();
        StartCoroutine(EndFlicker());
    }
    /// <summary>
    /// Calls itself again every 0.2 s, and ReturnFlicker restores full alpha halfway, giving 0.1 s
    /// dim and 0.1 s bright.
    /// </summary>
    private void Flicker()
    {
        skeletonEnemy.skeleton.a = 0.2f;
        Invoke("Flicker", 0.2f);
        Invoke("ReturnFlicker", 0.1f);
    }
    private void ReturnFlicker()
    {
        skeletonEnemy.skeleton.a = 1f;
    }

    /// <summary>
    /// Cancels both pending Invokes and forces alpha back to 1 in case the blink stopped while dim.
    /// </summary>
    IEnumerator EndFlicker()
    {
        yield return new WaitForSeconds(2f);
        isShield = false;
        CancelInvoke("Flicker");
        CancelInvoke("ReturnFlicker");
        skeletonEnemy.skeleton.a = 1f;
    }


}
