/*
 * Drives a boss enemy with three behaviours on top of the EnemyController base: a close-range
 * attack that throws a spinning projectile, a timed dash across the arena, and a one-time retreat
 * once its health drops below a quarter. Update only runs the dash timer. Attack and Running act
 * on typeAtk and the state flags, and the Spine callbacks AnimationComplete and ActiveSkill clear
 * those flags and pick the next attack through CheckSkill. get_hitPlayer filters incoming damage
 * through isGhost and isShield, and while the boss dashes, OnTriggerEnter2D damages any hero it
 * touches.
 */
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using DG.Tweening;
using UnityEngine;
using Spine.Unity;

public class BossSwamp : EnemyController {

    // WORM BOSS
    private bool isShield = false;
    /// <summary>
    /// Cleared when the retreat starts and set back by EndUltimate; this class only writes it.
    /// </summary>
    public bool isAura = true;

    /// <summary>
    /// False means the dash is ready; Attack sets it true again when a dash starts.
    /// </summary>
    private bool coolingSkill1 = true;
    private bool coolingSkill2 = true;

    /// <summary>
    /// Seconds left before the dash becomes ready. It starts at 8, so the first dash comes about
    /// eight seconds in, and Attack resets it to 8.
    /// </summary>
    private float countTimeSk1 = 8f;
    private float countTimeSk2 = 20f;

    private bool isSkill1 = false;
    private bool isSkill2 = false;

    /// <summary>
    /// Damage total, one fifth of max HP, that triggers StatusFlicker. For example, hpMaxEnemy
    /// 10000 gives 2000.
    /// </summary>
    private int hpNeverDie;
    /// <summary>
    /// Health lost since the last flicker, built from hpCur snapshots rather than the damage
    /// argument, so it counts only what the base call actually removed.
    /// </summary>
    private int damageCongDon = 0;
    /// <summary>
    /// 0 means the normal attack and 1 the dash; only CheckSkill writes it.
    /// </summary>
    private int typeAtk = 0;

    /// <summary>
    /// Becomes 1 when the retreat starts, so the retreat runs only once per boss.
    /// </summary>
    private int countUltimate = 0;

    private float hpCur;

    public GameObject bulletBanChai;
    public GameObject bulletPoison;
    // Use this for initialization
    public override void Start() {
        base.Start();
        isAura = true;
        // Starts at 10 so the first AttackBoss3 call can swing at once, since a swing needs
        // curTime of at least 4.
        curTime = 10f;
        hpNeverDie = (int)(hpMaxEnemy / 5f);
        // Baseline for damageCongDon: each accepted hit adds the drop from this value.
        hpCur = curHpEnemy;
    }

    

    // Update is called once per frame
    public override void Update() {
        base.Update();

        countTimeSk1 -= Time.deltaTime;
        countTimeSk2 -= Time.deltaTime;

        if(countTimeSk1 < 0f) {
            // When the timer runs out the flag is cleared, and that is what starts a dash.
            // CheckSkill turns it into typeAtk 1.
            coolingSkill1 = false;
        }

        if(countTimeSk2 < 0f) {
            coolingSkill2 = false;
        }

    }

    public override void Attack() {
        if(!isUltimate) {
            if(typeAtk == 0) //chem thuong
            {
                // A distance of exactly 4.5 matches neither branch, so nothing changes that frame.
                if(distance < 4.5f && !isHurt && !isRun) {
                    AttackBoss3();
                }
                else if(distance > 4.5f && !isAttacking) {
                    // Clearing isattack lets Running chase the target again.
                    isattack = false;
                }
            }
            else if(typeAtk == 1 && !isSkill1) // dash
            {
                isSkill1 = true;
                // The boss faces the arena centre: left of x 0 it looks right, so the dash crosses
                // to the far side.
                if(transform.position.x < 0f) {
                    isRight = true;
                    skeletonEnemy.skeleton.flipX = true;
                }
                else {
                    isRight = false;
                    skeletonEnemy.skeleton.flipX = false;
                }
                coolingSkill1 = true;
                countTimeSk1 = 8f; //reset lai thoi gian
                // The dash movement itself begins only when attack2's Spine "attack" event reaches
                // ActiveSkill.
                SetAnimEnemy("attack2", false);
            }
        }
    }

    void AttackBoss3() {
        isattack = true;
        rigi.velocity = Vector2.zero;

        // Turns only between swings, so an attack in progress keeps its facing.
        if(!isAttacking) {
            FlipEnemy();
        }

        // curTime gates swings: AnimationComplete sets it to 0 after each attack, and the boss
        // idles while it is under 4.
        if(curTime >= 4f) {
            isAttacking = true;
            SetAnimEnemy("attack", false);
        }
        else if(curTime < 4f) {
            SetAnimEnemy("idle", true);
        }
    }


    public override void Running() {
        // Walks only when every action flag is clear, so movement never cuts into a skill, hit or
        // retreat.
        if(!isattack && !isAttacking && !isHurt && !isRun && !isSkill1 && !isSkill2 && !isUltimate) {
            FlipEnemy();
            SetAnimEnemy("run", true);
            transform.position = Vector2.MoveTowards(transform.position, _target.transform.position, speed * Time.deltaTime);

        }
    }

    protected void CheckSkill() {
        if(!coolingSkill1) {
            typeAtk = 1;
        }
        else {
            typeAtk = 0;
        }
    }

    public override void AnimationComplete(Spine.TrackEntry entry) {

        if(entry.Animation.Name != "idle" && entry.Animation.Name != "run" && entry.Animation.Name != "runskill") {
            if(entry.Animation.Name == "attack") {
                isMove = true;
                randomPoint();
                // Restarts the wait before the next swing.
                curTime = 0f;
            }
            else if(entry.Animation.Name == "die1") {
                AfterDie();
            }
            else if(entry.Animation.Name == "up") {
                // The retreat ends here: the shield drops and the boss sleeps and can be hurt.
                // EndUltimate restores isAura and isUltimate twenty seconds later.
                isShield = false;
                SetAnimEnemy("sleep", true);
                StartCoroutine(EndUltimate());
            }
            else if(entry.Animation.Name == "down") {
                // After burrowing down, the boss reappears at the fixed spot (0, -0.5) and plays
                // "up".
                transform.position = new Vector3(0, -0.5f, 0f);
                SetAnimEnemy("up", false);
            }
            isattack = false;
            isAttacking = false;
            isHurt = false;
            isSkill1 = false; //dash
            isSkill2 = false;
            // Runs after every non-looping animation, so a ready dash is chosen as soon as the
            // current action finishes.
            CheckSkill();
        }
    }

    public override void ActiveSkill(Spine.TrackEntry entry, Spine.Event e) {

        // Driven by the Spine event named "attack", which fires inside both the normal attack and
        // the dash animation.
        if(e.Data.Name == "attack") {
            if(entry.Animation.Name == "attack") {
                GameObject _object = Instantiate(bulletBanChai);
                if(isRight) {
                    // The projectile leaves 0.5 ahead of and 0.6 above the boss, is pushed with
                    // force 300, and spins a full turn each second in an endless tween.
                    _object.transform.position = transform.position + new Vector3(0.5f, 0.6f, 0f);
                    _object.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 300f);
                    _object.transform.DORotate(new Vector3(0, 0, -359), 1f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
                }
                else {
                    _object.transform.position = transform.position + new Vector3(-0.5f, 0.6f, 0f);
                    _object.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 300f);
                    _object.transform.DORotate(new Vector3(0, 0, 359), 1f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
                }
                // Overrides whatever damage the projectile prefab carries.
                _object.GetComponent<BulletController>().damage = 400;
            }
            else if(entry.Animation.Name == "attack2") {
                // isGhost makes the boss ignore hits and lets OnTriggerEnter2D damage heroes it
                // touches.
                isGhost = true;
                SetAnimEnemy("runskill", true);

                if(isRight) {
                    // SetSpeedBased makes 6 a speed in units per second, so a dash from x -5 to
                    // 5.5 takes 1.75 s.
                    transform.DOMoveX(5.5f, 6f).SetEase(Ease.Linear).SetSpeedBased(true).OnComplete(EndMove);
                }
                else {
                    transform.DOMoveX(-5.5f, 6f).SetEase(Ease.Linear).SetSpeedBased(true).OnComplete(EndMove);
                }
            }
        }

    }

    void EndMove() {
        if(isRight) {
            // Settles 0.7 units back from the dash end. When the "hit" animation completes,
            // AnimationComplete clears isSkill1.
            transform.DOMoveX(4.8f, 0.25f).SetEase(Ease.OutCirc);
        }
        else {
            transform.DOMoveX(-4.8f, 0.25f).SetEase(Ease.OutCirc);
        }

        SetAnimEnemy("hit", false);
        isGhost = false;
    }

    IEnumerator EndUltimate() {
        // Aura and ultimate return 20 s after the boss wakes, and until then Running stays blocked
        // by isUltimate.
        yield return new WaitForSeconds(20f);
        isAura = true;
        isUltimate = false;
    }

    public override void get_hitPlayer(int damage, PlayerController _Object, int isSkill, bool isCrit, float critDmg, bool isPeneArmor, float peneArmor, bool isEff, int isAfter) {
        // Hits are dropped entirely while the boss is dashing or shielded.
        if(!isGhost && !isShield) {
            base.get_hitPlayer(damage, _Object, isSkill, isCrit, critDmg, isPeneArmor, peneArmor, isEff, isAfter);
            // Example: with hpCur at 8000 and health at 7600 after the base call, this adds 400.
            damageCongDon += (int)(hpCur - curHpEnemy);

            hpCur = curHpEnemy;

            // Any excess over the threshold is discarded when the counter resets.
            if(damageCongDon >= hpNeverDie) {
                damageCongDon = 0;
                StatusFlicker();
            }
        }
        //ultimate
        if(curHpEnemy < hpMaxEnemy / 4f && !isDeath && countUltimate == 0) {
            countUltimate = 1;
            isMove = false;
            isattack = false;
            //delete aura
            isAura = false;
            isGhost = false;
            // status on
            isShield = true;
            isUltimate = true;
            SetAnimEnemy("down", false);

        }
        if(isDeath) {
            // 6.6 wormbossmission
            if(DataController.ListMissionSystem[26].progress == 2f && DataController.ListMissionSystem[26].receive == 0) {
                EventManager.TriggerEvent("MissionSystem", 26, 1);
                DataController.ListMissionSystem[26].receive = 1;
            }
            EventManager.TriggerEvent("MissionSystem", 1008, 1);
            // Mission 27 needs exactly one hero in the battle slots.
            if(checkHero() == 1) {
                //7.6
                if(DataController.ListMissionSystem[27].progress == 2f && DataController.ListMissionSystem[27].receive == 0) {
                    EventManager.TriggerEvent("MissionSystem", 27, 1);
                    DataController.ListMissionSystem[27].receive = 1;
                }
            }
        }
    }

    /// <summary>
    /// Counts filled entries among the first three battle slots, where -1 marks an empty slot.
    /// </summary>
    int checkHero() {
        int _count = 0;
        for(int _i = 0; _i < 3; _i++) {
            if(GameManager.heroesBattle[_i] != -1) {
                _count++;
            }
        }
        return _count;
    }

    public void StatusFlicker() //status skill 2 boss wormswamp
    {
        // Gives two seconds of invulnerability shown as blinking. Flicker dims the skeleton and
        // reschedules itself, and EndFlicker stops both invokes and restores full alpha.
        isShield = true;
        Flicker();
        StartCoroutine(EndFlicker());
    }

    void Flicker() {
        skeletonEnemy.skeleton.A = 0.2f;
        // Each 0.2 s cycle shows 0.1 s at alpha 0.2, then 0.1 s at full alpha through
        // ReturnFlicker.
        Invoke("Flicker", 0.2f);
        Invoke("ReturnFlicker", 0.1f);
    }

    void ReturnFlicker() {
        skeletonEnemy.skeleton.A = 1;
    }

    IEnumerator EndFlicker() {
        yield return new WaitForSeconds(2f);
        isShield = false;
        CancelInvoke("Flicker");
        CancelInvoke("ReturnFlicker");
        skeletonEnemy.skeleton.A = 1;
    }

    //khi dash den player
    void OnTriggerEnter2D(Collider2D other) {
        // Works only while dashing: contact deals 400 and raises the NoSkillBoss3 event.
        if(isGhost && other.gameObject.CompareTag("Player")) {
            other.gameObject.GetComponent<PlayerController>().get_hit(400, gameObject, false, 1, true, false, true, false);
            EventManager.TriggerEvent("NoSkillBoss3", 0);
        }
    }
}
