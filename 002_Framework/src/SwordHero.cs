/*
 * Controls a sword hero built on PlayerController, covering its per-frame checks, incoming damage,
 * animation callbacks and skill entry points. An attack or skill only starts an animation through
 * SetAnim. Damage lands later, when Spine fires an "attack" event into ActiveSkill, which picks
 * the effect by animation name and reads skill levels from _InfoHr.lvlSk to index the per-level
 * tables. AnimationComplete then replays the skill1 spin or hands control back through CheckFinish
 * and CheckSkill. While the spin runs, isSpinning blocks Rope and blink, and curTimeCrit times the
 * passive empowered normal hit.
 */
using UnityEngine;
using Spine;
using DarkTonic.MasterAudio;
using UnityEngine.UI;
using Spine.Unity.Modules;
using UnityEngine.Purchasing;
using DG.Tweening;
using System;

public class SwordHero : PlayerController
{
    public GameObject BulletSword;
    private float curTimeCrit;
    private int countSkill1;
    private bool isSpinning;
    /// <summary>
    /// Percent of attack dealt per skill1 hit, indexed by lvlSk[0] (0 to 10); index 0 gives no
    /// damage.
    /// </summary>
    private float[] percentSk1 = new float[] { 0, 56.4f, 60.84f, 71.02f, 81.92f, 93.82f, 106.8f, 111.98f, 125.48f, 136.43f, 150.97f };
    /// <summary>
    /// Sock durations in seconds that checkAfterSock passes to enemies, indexed by lvlSk[3].
    /// </summary>
    private float[] timeSock = new float[] { 0f, 0.25f, 0.35f, 0.45f, 0.55f, 0.65f, 0.75f, 0.85f, 0.95f, 1.05f, 1.15f };
    /// <summary>
    /// Sign of the tutorial raycast direction: 1 when facing right, -1 when facing left.
    /// </summary>
    private float direction = 1;
    public override void Update()
    {
        base.Update();
        // Seconds since the last empowered normal hit; ActiveSkill compares this with the passive
        // interval and resets it to 0 when the strong hit fires.
        curTimeCrit += Time.deltaTime;
        // The ghost trail is switched every frame to follow isBlink, so it turns off as soon as
        // the blink flag clears.
        if (isBlink)
            GetComponent<SkeletonGhost>().ghostingEnabled = true;
        else
            GetComponent<SkeletonGhost>().ghostingEnabled = false;
        // Tutorial only: a 1.7-unit ray, cast from 0.5 above the hero in the facing direction,
        // tests only the BossSwamp layer. A boss with isAura in that range drops dAtkSpeed to 0.3.
        // Any other result sets it back to 1 each frame, so the slow lasts only while the boss is
        // in range.
        if (GameManager.stage == StageType.Tutorial)
        {
            if (isright)
                direction = 1;
            else
                direction = -1;
            RaycastHit2D ray = Physics2D.Raycast(transform.position + new Vector3(0, 0.5f, 0), Vector2.right * direction, 1.7f, 1 << LayerMask.NameToLayer("BossSwamp"));
            if (ray.collider != null)
            {
                if (ray.collider.gameObject.GetComponent<BossSwamp>().isAura)
                    dAtkSpeed = 0.3f;
                else
                    dAtkSpeed = 1f;
            }
            else
                dAtkSpeed = 1f;
        }
    }
    public override void Hurt(GameObject Object)
    {
        MasterAudio.FireCustomEvent("Hit_Knight", transform, true);
        base.Hurt(Object);
    }

    /// <summary>
    /// When typeAtk is 2 and the hero isn't silenced, skill2 is tried at once with no range check.
    /// Otherwise an attack starts only when a target exists within distance 1.5, the vertical gap
    /// is at most 0.3, and the hero isn't hurt.
    /// </summary>
    public override void ShowAttackCom()
    {
        if (typeAtk != 2 || isSilent)
        {
            if (distance < 1.5f && _target != null)
            {
                if (Mathf.Abs(transform.position.y - _target.transform.position.y) <= 0.3f && !isHurt)
                    SetSwordComAttack();
            }
        }
        else
            UseSkill2();
    }
    public override void get_hit(int damage, GameObject _Object, bool isCrit, int isSk, bool bigSk, bool isMelee, bool _isHurt, bool isEff)
    {
        // Passive: extra armour scales with remaining health in whole tenths. Example: at 75%
        // health healthTenths = 7; with 200 base armour and level 1 (1.5%) armorPerTenth = 3, so armour
        // becomes 200 + 21 = 221.
        if (_InfoHr.lvlSk[5] > 0 && !isChallengeSkillPassive)
        {
            // This table has 12 entries (index 0 to 11), one more than the other level tables.
            float[] percent = new float[] { 0, 1.5f, 1.6f, 1.7f, 1.8f, 1.9f, 2f, 2.1f, 2.2f, 2.3f, 2.4f, 2.5f };
            // At zero health armour keeps whatever value it already had.
            if (curHealth > 0)
            {
                // The value is truncated, so 79% health counts as 7 tenths and anything under 10%
                // counts as 0, which adds no bonus.
                int healthTenths = (int)(curHealth / _StatHr.hp * 10);
                float armorPerTenth = (int)(_StatHr.armor * percent[(_InfoHr.lvlSk[5])] / 100);
                armor = _StatHr.armor + (int)(armorPerTenth * healthTenths);
            }
        }
        // Armour is recomputed before the base handling runs, so it reflects health from before
        // this hit.
        base.get_hit(damage, _Object, isCrit, isSk, bigSk, isMelee, _isHurt, isEff);
    }
    /// <summary>
    /// Skill1 loops by replaying itself on completion; 11 replays after the first gives 12 spins
    /// before countSkill1 resets and isSpinning clears.
    /// </summary>
    public override void AnimationComplete(TrackEntry entry)
    {
        // Completions of idle and run are ignored apart from the countAttack reset at the end.
        if (entry.animation.name != "idle" && entry.animation.name != "run")
        {
            if (entry.animation.name == "skill1")
            {
                // If the hero died during a spin, the die animation plays instead, and its
                // completion destroys the object below.
                if (!isDeath)
                {
                    if (countSkill1 < 11)
                    {
                        // Replaying creates a new track entry, so this callback fires again when
                        // that spin ends.
                        skeletonPlayer.state.SetAnimation(0, "skill1", false);
                        countSkill1 += 1;
                    }
                    else
                    {
                        countSkill1 = 0;
                        isSpinning = false;
                        CheckFinish();
                        CheckSkill();
                    }
                }
                else
                    SetAnim("die", false, _StatHr.atkSpeed);
            }
            else if (entry.animation.name == "die")
                Destroy(gameObject);
            else
            {
                CheckFinish();
                CheckSkill();
            }
        }
        // Runs after every completion, idle and run included, so AttackEnemy's countAttack == 0
        // branch is the starting point unless countAttack is changed elsewhere first.
        countAttack = 0;
    }
    public override void ActiveSkill(TrackEntry entry, Spine.Event e)
    {
        // The base handler runs first. This override then acts only on "attack" and "move" events.
        base.ActiveSkill(entry, e);
        if (e.Data.name == "attack")
        {
            if (entry.animation.name == "skill1")
            {
                // Truncated to int. Example: attack 1000 at level 1 gives 564, applied once in
                // front and once behind on each spin event.
                float skDamage = (int)(_StatHr.attack * percentSk1[_InfoHr.lvlSk[0]] / 100);
                HitEnemyBefore((int)skDamage, 1.5f, 0.6f, 1);
                HitEnemyBehind((int)skDamage, 1.5f, 0.6f, 1);
            }
            else if (entry.animation.name == "skill2")
            {
                // Indexed by lvlSk[1]. Each hero in AllHeroes within 2 units gets
                // IncreaseArmorKnight with a fifth of this hero's max hp and the level's percent.
                int[] percentSkill2 = new int[] { 0, 10, 11, 12, 13, 14, 15, 17, 19, 22, 25 };
                for (int i = 0; i < GameManager.AllHeroes.Count; i++)
                {
                    float distance = Vector3.Distance(transform.position, GameManager.AllHeroes[i].transform.position);
                    if (distance < 2f)
                        GameManager.AllHeroes[i].GetComponent<PlayerController>().IncreaseArmorKnight(_StatHr.hp / 5, percentSkill2[_InfoHr.lvlSk[1]]);
                }
            }
            else if (entry.animation.name == "skill3")
            {
                // Percent of attack carried by the thrown sword, indexed by lvlSk[2]. Example:
                // attack 1000 at level 1 gives 1120.
                float[] percentSkill3 = new float[] { 0.0f, 112.0f, 123.2f, 135.5f, 149.0f, 163.9f, 180.3f, 198.4f, 218.2f, 240.0f, 264.1f };
                GameObject sword;
                if (!isright)
                {
                    // The sword spawns 0.5 ahead and 0.6 up and is pushed with force 300 in the
                    // facing direction; the right-facing copy is mirrored by a negative x scale.
                    sword = Instantiate(BulletSword, transform.position - new Vector3(0.5f, -0.6f, 0), Quaternion.identity);
                    sword.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 300);
                }
                else
                {
                    sword = Instantiate(BulletSword, transform.position + new Vector3(0.5f, 0.6f, 0), Quaternion.identity);
                    sword.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 300);
                    sword.transform.localScale = new Vector3(-1, 1, 1);
                }
                sword.GetComponent<BulletController>().damage = (int)(_StatHr.attack * percentSkill3[_InfoHr.lvlSk[2]] / 100);
                sword.GetComponent<BulletController>().peneArmor = _StatHr.armorPene;
                sword.GetComponent<BulletController>()._object = gameObject;
                sword.GetComponent<BulletController>().isSkill = 3;
                // The projectile is destroyed 0.75 s after spawning whether or not it hit
                // anything.
                Destroy(sword, 0.75f);

            }
            else if (entry.animation.name == "blink")
            {
                // Blink tweens at a speed of 8 units per second toward a point 3 units ahead, x
                // clamped to [-5.5, 5.5] and y shifted by UpandDown then clamped to [-4.5, 1.4].
                // Example: facing right at x 4, the target x of 7 clamps to 5.5.
                if (isright)
                    transform.DOMove(new Vector3(Mathf.Clamp(transform.position.x + 3f, -5.5f, 5.5f), Mathf.Clamp(transform.position.y + UpandDown, -4.5f, 1.4f)), 8).SetSpeedBased(true).SetEase(Ease.Linear);
                else transform.DOMove(new Vector3(Mathf.Clamp(transform.position.x - 3f, -5.5f, 5.5f), Mathf.Clamp(transform.position.y + UpandDown, -4.5f, 1.4f)), 8).SetSpeedBased(true).SetEase(Ease.Linear);
            }
            else
            {
                // Normal attacks: with passive lvlSk[4] learned, the first hit after the level's
                // interval has passed (_timeskill5 seconds, e.g. 30 at level 1) deals attack*5/2
                // in integer math and restarts the timer. Example: 1001 gives 2502.
                if (_InfoHr.lvlSk[4] > 0 && !isChallengeSkillPassive)
                {
                    float[] _timeskill5 = new float[] { 0, 30, 28.5f, 27f, 25.5f, 24f, 22.5f, 21f, 19.5f, 18f, 17.5f };
                    if (curTimeCrit <= _timeskill5[_InfoHr.lvlSk[4]])
                        HitEnemyBefore(_StatHr.attack, 1.5f, 0.4f, 0);
                    else
                    {
                        HitEnemyBefore((_StatHr.attack * 5) / 2, 1.5f, 0.4f, 0);
                        curTimeCrit = 0;
                    }
                }
                else HitEnemyBefore(_StatHr.attack, 1.5f, 0.4f, 0);
                // The camera shakes only on the third combo hit and only when isManager is set.
                if (entry.animation.name == "attack3" && isManager)
                {
                    _UIGamePlay.ShakeCamera(1);
                }
            }
        }
        else if (e.Data.name == "move" && entry.animation.name == "C3")
        {
            // The "move" event in C3 pushes the rigidbody with force 300 in the facing direction.
            if (isright)
                rigi.AddForce(Vector2.right * 300);
            else rigi.AddForce(-Vector2.right * 300);
        }
    }
    public override void ShowAttackNormal()
    {
        SetSwordComAttack();
    }
    /// <summary>
    /// Stops movement first. A hero without isPlayerCom always uses a normal attack. Otherwise
    /// typeAtk 0 to 3 picks a normal attack or skill 1 to 3, and a silenced hero falls back to the
    /// normal attack; any other typeAtk only stops movement.
    /// </summary>
    private void SetSwordComAttack()
    {
        rigi.velocity = Vector2.zero;
        if (!isPlayerCom)
            AttackEnemy();
        else
        {
            if (typeAtk == 0)
                AttackEnemy();
            else if (typeAtk == 1)
            {
                if (!isSilent)
                {
                    UseSkill1();
                }
                else
                    AttackEnemy();
            }
            else if (typeAtk == 2)
            {
                if (!isSilent)
                {
                    UseSkill2();
                }
                else
                    AttackEnemy();
            }
            else if (typeAtk == 3)
            {
                if (!isSilent)
                {
                    UseSkill3();
                }
                else
                    AttackEnemy();
            }
        }
    }
    /// <summary>
    /// The combo stage follows countAttack and chuyen. Stage 1 needs chuyen false; stages 2 and 3
    /// need chuyen true and also need isComplete false unless isPlayerCom is set. Each sound plays
    /// only when that animation isn't already current. isAttacking is set even when no stage
    /// matched.
    /// </summary>
    private void AttackEnemy()
    {
        isAttack = true;
        FlipHeroes();
        if (countAttack == 0 && !chuyen)
        {
            if (skeletonPlayer.AnimationName != "attack1")
            {
                MasterAudio.PlaySound("CharacterSound", 1f, null, 0f, "Knight_attack_1");
            }
            SetAnim("attack1", false, BaseAtkSpeed());
            isComplete = true;
        }
        else if (countAttack == 1 && chuyen)
        {
            if (!isComplete || isPlayerCom)
            {
                if (skeletonPlayer.AnimationName != "attack2")
                {
                    MasterAudio.PlaySound("CharacterSound", 1f, null, 0f, "Knight_attack_2");
                }
                SetAnim("attack2", false, BaseAtkSpeed());
                isComplete = true;
            }
        }
        else if (countAttack == 2 && chuyen)
        {
            if (!isComplete || isPlayerCom)
            {
                if (skeletonPlayer.AnimationName != "attack3")
                {
                    MasterAudio.PlaySound("CharacterSound", 1f, null, 0f, "Knight_attack_3");
                }
                SetAnim("attack3", false, BaseAtkSpeed());
                isComplete = true;
            }
        }
        isAttacking = true;
    }
    /// <summary>
    /// Rope pulls are ignored during the skill1 spin.
    /// </summary>
    public override void Rope(float _time, int type)
    {
        if (!isSpinning)
            base.Rope(_time, type);
    }
    /// <summary>
    /// Blink is ignored during the skill1 spin.
    /// </summary>
    public override void OnclickBlink()
    {
        if (!isSpinning)
            base.OnclickBlink();
    }
    public override void UseSkill1()
    {
        // Each skill is blocked while another skill runs, while its own cooling flag is set, or
        // under any crowd control or hurt state.
        if (!isSkill2 && !isSkill3 && !coolingSkill1 && !isSock && !isIce && !isSilent && !isControl && !isBlink && !isHurt)
        {
            // Once the gate passes, the skill marks itself active and cooling, resets
            // countAtkAfterSkill, starts its animation at speed 1.1 and starts cooldown slot 0 in
            // the UI. Skill1 also sets isSpinning, which AnimationComplete clears after the last
            // spin.
            MasterAudio.PlaySound("CharacterSound", 1f, null, 0f, "Knight_Skill1");
            rigi.velocity = Vector2.zero;
            isSkill1 = true;
            isSpinning = true;
            coolingSkill1 = true;
            countAtkAfterSkill = 0;
            SetAnim("skill1", false, 1.1f);
            checkAfterSock();
            checkLeaderUseSkill();
            _UIGamePlay.SetNumberCoolDown(0, idHr, idPos);
        }
    }
    /// <summary>
    /// Skill2 follows the same gating and start-up as skill1 and uses cooldown slot 1; its effect
    /// lands on the skill2 "attack" event.
    /// </summary>
    public override void UseSkill2()
    {
        if (!isSkill1 && !isSkill3 && !coolingSkill2 && !isSock && !isIce && !isSilent && !isControl && !isBlink && !isHurt)
        {
            MasterAudio.PlaySound("CharacterSound", 1f, null, 0f, "Knight_Skill2");
            rigi.velocity = Vector2.zero;
            isSkill2 = true;
            countAtkAfterSkill = 0;
            coolingSkill2 = true;
            SetAnim("skill2", false, 1.1f);
            checkAfterSock();
            checkLeaderUseSkill();
            _UIGamePlay.SetNumberCoolDown(1, idHr, idPos);
        }
    }
    /// <summary>
    /// Skill3 follows the same gating and start-up and uses cooldown slot 2; the sword is thrown on
    /// the skill3 "attack" event.
    /// </summary>
    public override void UseSkill3()
    {
        if (!isSkill1 && !isSkill2 && !coolingSkill3 && !isSock && !isIce && !isSilent && !isControl && !isBlink && !isHurt)
        {
            MasterAudio.PlaySound("CharacterSound", 1f, null, 0f, "Knight_Skill3");
            rigi.velocity = Vector2.zero;
            isSkill3 = true;
            coolingSkill3 = true;
            countAtkAfterSkill = 0;

            SetAnim("skill3", false, 1.1f);
            checkAfterSock();
            checkLeaderUseSkill();
            _UIGamePlay.SetNumberCoolDown(2, idHr, idPos);
        }
    }
    /// <summary>
    /// Runs at the start of each skill. With lvlSk[3] learned, each AllEnemies entry tagged Enemy
    /// within 1.5 units gets Sock for timeSock[level] seconds, e.g. 0.35 at level 2.
    /// </summary>
    private void checkAfterSock()
    {
        if (_InfoHr.lvlSk[3] > 0 && !isChallengeSkillPassive)
        {
            for (int i = 0; i < GameManager.AllEnemies.Count; i++)
            {
                float distance = Vector3.Distance(transform.position, GameManager.AllEnemies[i].transform.position);
                if (distance < 1.5f && GameManager.AllEnemies[i].CompareTag("Enemy"))
                    GameManager.AllEnemies[i].GetComponent<EnemyController>().Sock(timeSock[_InfoHr.lvlSk[3]]);
            }
        }
    }
}
