/*
 * Controls an archer hero. It decides each frame whether to approach, back away or shoot, based on
 * the horizontal distance and vertical alignment to _target, and spawns arrow projectiles when
 * Spine animation events fire. ShowAttackCom and Running choose between movement and
 * SetBowComAttack, which maps typeAtk to AttackEnemy or UseSkill1-3; those methods only set flags
 * and start animations. ActiveSkill then reacts to the "attack" event of whichever animation is
 * playing by spawning the matching projectile through ShowArrowAttack or ShowArrowRope.
 * AnimationComplete rerolls doubleShotRoll after each shot, so AttackEnemy's next choice uses a
 * fresh roll. The per-level tables are indexed by _InfoHr.lvlSk entries, and slot 0 holds level 0.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using DG.Tweening;
using DarkTonic.MasterAudio;

public class BowHero : PlayerController
{
    /// <summary>
    /// arrow is fired by attack1, attack3 and any other animation raising an "attack" event;
    /// arrowSkill1 is the rope arrow, and arrowSkill2 and arrowSkill3 belong to skill2 and skill3.
    /// </summary>
    public GameObject arrow, arrowSkill1, arrowSkill2, arrowSkill3;
    /// <summary>
    /// Starts at 0, so at passive level 1 or higher the first normal attack is attack3 (0 &lt;
    /// percentDouble). At level 0 the table gives 0, so 0 &gt;= 0 always picks attack1.
    /// </summary>
    private float doubleShotRoll;
    /// <summary>
    /// Skill2 damage in percent of attack, indexed by lvlSk[1]; attack 200 at level 1 gives
    /// (int)(200 * 155.72 / 100) = 311, truncated.
    /// </summary>
    float[] percentSk2 = new float[] { 0, 155.72f, 161.29f, 172.42f, 183.27f, 195.99f, 210.79f,222.87f, 235.99f, 258.79f, 275.87f };
    /// <summary>
    /// Skill3 damage percent by lvlSk[2]; level 10 multiplies attack by 3.1124 before truncating to
    /// int.
    /// </summary>
    float[] percentSk3 = new float[] { 0, 121f, 145.2f, 159.72f, 175.69f, 193.26f, 212.58f, 233.84f, 257.23f, 282.95f, 311.24f };

    /// <summary>
    /// _timeRope and _maxRope are both indexed by lvlSk[0] and passed together to the rope arrow's
    /// InfoRope.
    /// </summary>
    float[] _timeRope = new float[] {0, 4f, 4.15f, 4.3f, 4.45f, 4.6f, 4.75f, 4.9f, 5.05f, 5.2f, 5.35f};
    int[] _maxRope = new int[] { 0, 3, 3, 3, 3, 4, 4, 4, 4, 5, 5 };
    /// <summary>
    /// Armor reduction given to normal arrows through InfoDesArmor, indexed by the passive level
    /// lvlSk[5].
    /// </summary>
    int[] desArmor = new int[] { 0, 15, 17, 19, 21, 23, 25, 27, 30, 32, 35 };
    /// <summary>
    /// Chance in percent for the double-shot attack3, by passive level; compared with doubleShotRoll
    /// rolled from 0 to 100.
    /// </summary>
    float[] percentDouble = new float[] { 0, 20, 25, 30, 35, 40, 45,50, 55, 60, 65 };
    /// <summary>
    /// Sign of the stage-35 raycast: +1 when isright, -1 otherwise.
    /// </summary>
    float direction = 1f;
    /// <summary>
    /// Shoots directly when the target is 2.4 to 4 units away. Closer than 2.4, it runs sideways
    /// until curTime reaches 1 (AnimationComplete resets curTime to 0 after each shot), then
    /// shoots. Alignment compares the hero's y with the target's y minus a quarter of its collider
    /// height, within 0.2: a target at y 1 with box height 2 aims at 0.5, so a hero y from 0.3 to
    /// 0.7 counts.
    /// </summary>
    public override void ShowAttackCom()
    {
        if (!isHowling) {
            if (distance < 4f && distance > 2.4f) {
                if (_target != null && Mathf.Abs(transform.position.y - (_target.transform.position.y - _target.GetComponent<BoxCollider2D>().size.y / 4)) <= 0.2f
                    && !isHurt && !isRun && !isSock && !isIce) {
                    SetBowComAttack();
                }
            }
            if (distance < 2.4f) {
                if (_target != null && Mathf.Abs(transform.position.y - (_target.transform.position.y - _target.GetComponent<BoxCollider2D>().size.y / 4)) <= 0.2f
                    && isComplete && !isHurt && !isAttacking && !isRope && !isSock && !isIce) {
                    if (curTime < 1) {
                        isRun = true;
                        // Past ±5.5 the run direction flips, so the hero bounces between the edges
                        // instead of leaving the field.
                        if (transform.position.x > 5.5f) {
                            typeMove = 0;
                        }
                        if (transform.position.x < -5.5f) {
                            typeMove = 1;
                        }
                        RunTwoDirection();
                        SetAnim("run", true, BaseSpeed() / speed * tscaleS);
                    } else {
                        isRun = false;
                        SetBowComAttack();
                    }
                }
            }
            // This check uses the raw target y, not the aim point, and it leaves the flags alone
            // while a shot is playing (isAttacking), so the animation can finish.
            if (_target != null) {
                if (distance > 2.6f || Mathf.Abs(transform.position.y - _target.transform.position.y) > 0.2f) {
                    if (!isAttacking) {
                        isRun = false;
                        isAttack = false;
                        isAttacking = false;
                    }
                }
            }
        } else {
            // While howling the hero never runs away; any aligned target under 4 units is
            // attacked, without the hurt or isComplete checks.
            isRun = false;
            if (distance < 4f) {
                if (_target != null && Mathf.Abs(transform.position.y - (_target.transform.position.y - _target.GetComponent<BoxCollider2D>().size.y / 4)) <= 0.2f
                    && !isRun && !isSock && !isIce) {
                    SetBowComAttack();
                }
            }
        }
    }
    /// <summary>
    /// typeMove 0 moves left with FlipX false, and typeMove 1 moves right with FlipX true, both at
    /// BaseSpeed().
    /// </summary>
    void RunTwoDirection()
    {
        if (typeMove == 0) {
           rigi.velocity = new Vector2(-BaseSpeed(), 0);
            skeletonPlayer.skeleton.FlipX = false;
        } else {
            rigi.velocity = new Vector2(BaseSpeed(), 0);
            skeletonPlayer.skeleton.FlipX = true;
        }
    }
    public override void Update()
    {
        base.Update();
        // Ghosting follows isBlink every frame, so the trail lasts exactly as long as the blink
        // flag.
        if (isBlink) {
            GetComponent<Spine.Unity.Modules.SkeletonGhost>().ghostingEnabled = true;
        } else {
            GetComponent<Spine.Unity.Modules.SkeletonGhost>().ghostingEnabled = false;
        }
        // Only on stage 35: a 5-unit ray starts 0.8 above the hero, points the way it faces and
        // hits only the BossSwamp layer. dAtkSpeed is 0.3 while that boss has isAura and 1
        // otherwise; other stages leave dAtkSpeed unchanged here.
        if (GameManager.stage == 35) {
            if (isright) {
                direction = 1;
            } else {
                direction = -1;
            }
            RaycastHit2D hit = Physics2D.Raycast(transform.position + new Vector3(0, 0.8f, 0), Vector2.right * direction, 5, 1 << LayerMask.NameToLayer("BossSwamp"));
            if (hit.collider != null) {
                if (hit.collider.gameObject.GetComponent<BossSwamp>().isAura) {
                    dAtkSpeed = 0.3f;
                } else {
                    dAtkSpeed = 1;
                }
            } else {
                dAtkSpeed = 1;
            }

        }
    }
    public override void ShowAttackNormal()
    {
        isAttack = true;
        rigi.velocity = Vector2.zero;
        FlipHeroes();
        isAttacking = true;
        AttackEnemy();
    }
    /// <summary>
    /// Looping idle and run completions are ignored except for CheckSkill. Every other animation
    /// calls CheckFinish, after a new 0–100 roll for attack1/attack3, or after destroying the hero
    /// when "die" ends.
    /// </summary>
    public override void AnimationComplete(TrackEntry entry)
    {
        if (entry.animation.name != "idle" && entry.animation.name != "run") {
            if (entry.animation.name == "attack1" || entry.animation.name == "attack3") {
                doubleShotRoll = Random.Range(0f, 100f);
                curTime = 0;
            } else if (entry.animation.name == "die") {
                Destroy(gameObject);
            }
            CheckFinish();
        }
        CheckSkill();
    }
    public override void ActiveSkill(TrackEntry entry, Spine.Event e)
    {
        // Only events named "attack" spawn anything, and the name of the playing animation selects
        // which arrow.
        base.ActiveSkill(entry, e);
        if (e.Data.Name == "attack") {
            if (entry.animation.name == "attack3") {
                MasterAudio.FireCustomEvent("Archer_attack", transform);
                ShowArrowAttack(arrow, new Vector3(0.3f, 0.55f, 0), 500f, 0, _StatHr.attack);
            } else if (entry.animation.name == "skill1") {
                ShowArrowRope(new Vector3(0.2f, 0.5f, 0));
            } else if (entry.animation.name == "skill2") {
                MasterAudio.FireCustomEvent("Archer_Skill2", transform);
                ShowArrowAttack(arrowSkill2, new Vector3(0.3f, 0.6f, 0), 500f, 2, (int)(_StatHr.attack * percentSk2[_InfoHr.lvlSk[1]] / 100));
            } else if (entry.animation.name == "skill3") {
                MasterAudio.FireCustomEvent("Archer_Skill3", transform);
                ShowArrowAttack(arrowSkill3, new Vector3(0.3f, 0.6f, 0), 800f, 3, (int)(_StatHr.attack * percentSk3[_InfoHr.lvlSk[2]] / 100));
            }else if (entry.animation.name == "blink") {
                if (isright) {
                    // SetSpeedBased makes 8.5 a speed in units per second, not a duration. From x
                    // 4 facing right the target 7 clamps to 5.5, so the move takes about 0.18 s; y
                    // is clamped to -4.5..1.4.
                    transform.DOMove(new Vector3(Mathf.Clamp(transform.position.x + 3, -5.5f, 5.5f), Mathf.Clamp(transform.position.y + UpandDown, -4.5f, 1.4f)), 8.5f).SetEase(Ease.Linear).SetSpeedBased();
                } else {
                    transform.DOMove(new Vector3(Mathf.Clamp(transform.position.x - 3, -5.5f, 5.5f), Mathf.Clamp(transform.position.y + UpandDown, -4.5f, 1.4f)), 8.5f).SetEase(Ease.Linear).SetSpeedBased();
                }
            }else {
                MasterAudio.FireCustomEvent("Archer_attack", transform);
                ShowArrowAttack(arrow, new Vector3(0.3f, 0.6f, 0), 500f, 0, _StatHr.attack);
            }
        }
    }

    /// <summary>
    /// The spawn offset is mirrored by facing, and the rope arrow is pushed with 400 force. Its
    /// damage is four fifths of attack in integer arithmetic, so 103 gives 82.
    /// </summary>
    private void ShowArrowRope(Vector3 pos)
    {
        GameObject arRope;
        if (isright) {
            arRope = Instantiate(arrowSkill1, transform.position + new Vector3(pos.x, pos.y, 0), Quaternion.identity);
            arRope.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 400f);
            arRope.transform.localScale = new Vector3(-1, 1, 1);
        } else {
            arRope = Instantiate(arrowSkill1, transform.position + new Vector3(-pos.x, pos.y, 0), Quaternion.identity);
            arRope.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 400f);
        }
        arRope.GetComponent<BulletController>().InfoRope(_maxRope[_InfoHr.lvlSk[0]], _timeRope[_InfoHr.lvlSk[0]]);
        arRope.GetComponent<BulletController>()._object = gameObject;
        arRope.GetComponent<BulletController>().damage = _StatHr.attack * 4/5;
    }
    /// <summary>
    /// isSk is 0 for normal shots, 2 for skill2 and 3 for skill3. The skill3 prefab gets -1 x scale
    /// when facing right and every other prefab when facing left, so each sprite points along its
    /// flight.
    /// </summary>
    private void ShowArrowAttack(GameObject prefab, Vector3 pos, float _force, int isSk, int _damage)
    {
        GameObject arAttack;
        if (isright) {
            arAttack = Instantiate(prefab, transform.position + new Vector3(pos.x, pos.y, 0), Quaternion.identity);
            arAttack.GetComponent<Rigidbody2D>().AddForce(Vector2.right * _force);
            if (isSk == 3) {
                arAttack.transform.localScale = new Vector3(-1, 1, 1);
            }           
        } else {
            arAttack = Instantiate(prefab, transform.position + new Vector3(-pos.x, pos.y, 0), Quaternion.identity);
            arAttack.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * _force);
            if (isSk != 3) {
                arAttack.transform.localScale = new Vector3(-1, 1, 1);
            }
        }
        // The first normal arrow after a skill cast (UseSkill1-3 reset countAtkAfterSkill to 0)
        // gets 30% extra per talent level: 100 damage at talent level 2 becomes 100 + 100*30*2/100
        // = 160. Later normal arrows use _damage*HsAtk/2, and skill arrows keep _damage.
        if (countAtkAfterSkill == 0 && isSk == 0) {
            countAtkAfterSkill++;
            arAttack.GetComponent<BulletController>().damage = _damage + _damage * 30 * GameManager.levelTalentAtkFake[13] / 100;
        } else if (isSk == 0) {
            arAttack.GetComponent<BulletController>().damage = _damage * HsAtk / 2;
        } else {
            arAttack.GetComponent<BulletController>().damage = _damage;
        }
        arAttack.GetComponent<BulletController>()._object = gameObject;
        arAttack.GetComponent<BulletController>().isRight = isright;
        arAttack.GetComponent<BulletController>().Crittical = checkCrit(isSk);
        arAttack.GetComponent<BulletController>().isPeneArmor = checkPene(isSk);
        // Armor reduction applies only to normal arrows, and only when passive lvlSk[5] is above 0
        // and isChallengeSkillPassive is off.
        if (isSk == 0 && _InfoHr.lvlSk[5] > 0 && !isChallengeSkillPassive) {
            arAttack.GetComponent<BulletController>().InfoDesArmor(desArmor[_InfoHr.lvlSk[5]]);
        }
    }

    /// <summary>
    /// Reaching an edge sets isRun, and RunTwoDirection keeps it going until ShowAttackCom clears
    /// the flag. Otherwise the hero approaches on the target's side, type 0 meaning the target is
    /// to the right.
    /// </summary>
    public override void Running()
    {
        if (transform.position.x > 5.5f) {
            isRun = true;
            typeMove = 0;
        } else if (transform.position.x < -5.5f) {
            isRun = true;
            typeMove = 1;
        }
        if (!isAttack && !isAttacking && !isRope && !isHurt && !isSock && !isIce) {
            if (!isRun) {
                if (transform.position.x < _target.transform.position.x) {
                    checkUpdownPLayerCom(0);
                } else {
                    checkUpdownPLayerCom(1);
                }
            } else {
                RunTwoDirection();
            }
            // The run animation speed scales with BaseSpeed()/speed, so slowed movement also slows
            // the legs.
            SetAnim("run", true, BaseSpeed() / speed * tscaleS);
        }
    }
    
    void checkUpdownPLayerCom(int type) {
        float tmpSpeed;
        int side;
        if (type == 0) {
            tmpSpeed = BaseSpeed();
            side = 1;
            skeletonPlayer.skeleton.FlipX = true;
        } else {
            tmpSpeed = -BaseSpeed();
            side = -1;
            skeletonPlayer.skeleton.FlipX = false;
        }
        // Vertical correction kicks in only when more than 0.2 off the aim point; inside that band
        // the hero moves purely horizontally toward the target.
        if (transform.position.y < _target.transform.position.y - _target.GetComponent<BoxCollider2D>().size.y / 4
            && Mathf.Abs(transform.position.y - (_target.transform.position.y - _target.GetComponent<BoxCollider2D>().size.y / 4)) > 0.2f) {
            checkConditionMove(0.6f, tmpSpeed, side);
        } else if (transform.position.y > _target.transform.position.y - _target.GetComponent<BoxCollider2D>().size.y / 4
            && Mathf.Abs(transform.position.y - (_target.transform.position.y - _target.GetComponent<BoxCollider2D>().size.y / 4)) > 0.2f) {
            checkConditionMove(-0.6f, tmpSpeed, side);
        } else {
            rigi.velocity = Vector2.right * tmpSpeed;
        }
    }
    /// <summary>
    /// tmpSpeed and side carry the same sign, so y always moves toward the aim point while x backs
    /// off under 2.4 and closes in beyond 4. With BaseSpeed 2, target to the right and above,
    /// distance 5: (0.6, 0.6)*2 = (1.2, 1.2). Between 2.4 and 4 it moves vertically only, at speed
    /// rather than BaseSpeed.
    /// </summary>
    void checkConditionMove(float numberY, float spd, int side) {
        if (distance < 4f && distance > 2.4f) {
            rigi.velocity = new Vector2(0, numberY * speed);
        } else if (distance <= 2.4f) {
            rigi.velocity = new Vector2(-0.6f, numberY * side) * spd;
        } else {
            rigi.velocity = new Vector2(0.6f, numberY * side) * spd;
        }
    }
    private void SetBowComAttack()
    {
        isAttack = true;
        rigi.velocity = Vector2.zero;
        // checkDirection runs only when no attack is already in progress, so repeated calls during
        // a shot don't turn the hero.
        if (!isAttacking) {
            checkDirection();
        }
        isAttacking = true;
        // When silenced, every skill choice falls back to a normal attack. A typeAtk outside 0..3
        // sets the attack flags but starts no animation.
        if (typeAtk == 0) {
            AttackEnemy();
        }
        else if (typeAtk == 1) {
            if (!isSilent) {
                UseSkill1();
            } else {
                AttackEnemy();
            }
        }
        else if (typeAtk == 2) {
            if (!isSilent) {
                UseSkill2();
            } else {
                AttackEnemy();
            }
        }
        else if (typeAtk == 3) {
            if (!isSilent) {
                UseSkill3();
            } else {
                AttackEnemy();
            }
        }
    }
    void AttackEnemy()
    {
        // At passive level 3 the chance is 30: a roll of 25.4 plays attack3 unless
        // isChallengeSkillPassive forces attack1.
        if (doubleShotRoll >= percentDouble[_InfoHr.lvlSk[4]]) {
            SetAnim("attack1", false, BaseAtkSpeed());
        } else if (!isChallengeSkillPassive) {
            SetAnim("attack3", false, BaseAtkSpeed());
        } else {
            SetAnim("attack1", false, BaseAtkSpeed());
        }
    }

    public override void UseSkill1()
    {
        // Skills exclude each other and any crowd-control state; coolingSkill set true marks the
        // skill as on cooldown.
        if (!isSkill2 && !isSkill3 && !coolingSkill1 && !isSock && !isIce && !isSilent && !isControl && !isBlink && !isHurt && !isHowling) {
            rigi.velocity = Vector2.zero;
            isSkill1 = true;
            isSkill11 = true;
            coolingSkill1 = true;
            // Resetting this counter makes the next normal arrow in ShowArrowAttack get the talent
            // bonus.
            countAtkAfterSkill = 0;
            SetAnim("skill1", false, 1f);
            // Skill1's sound plays at cast; skill2 and skill3 play theirs from ActiveSkill when
            // the arrow spawns.
            MasterAudio.FireCustomEvent("Archer_Skill1", transform);
            checkLeaderUseSkill();
            _UIGamePlay.SetNumberCoolDown(0, idHr,idPos);
        }
    }
    public override void UseSkill2()
    {
        if (!isSkill1 && !isSkill3 && !coolingSkill2 && !isSock && !isIce && !isSilent && !isControl && !isBlink && !isHurt && !isHowling) {
            rigi.velocity = Vector2.zero;
            isSkill2 = true;
            coolingSkill2 = true;
            countAtkAfterSkill = 0;
            // SetNumberCoolDown uses slot 0, 1 and 2 for skills 1, 2 and 3.
            SetAnim("skill2", false, 1.1f);
            checkLeaderUseSkill();
            _UIGamePlay.SetNumberCoolDown(1, idHr,idPos);
        }
    }
    public override void UseSkill3()
    {
        if (!isSkill1 && !isSkill2 && !coolingSkill3 && !isSock && !isSilent && !isIce && !isControl && !isBlink && !isHurt && !isHowling) {
            rigi.velocity = Vector2.zero;
            isSkill3 = true;
            coolingSkill3 = true;
            countAtkAfterSkill = 0;
            SetAnim("skill3", false, 1.1f);
            checkLeaderUseSkill();
            _UIGamePlay.SetNumberCoolDown(2, idHr,idPos);
        }
    }
}
