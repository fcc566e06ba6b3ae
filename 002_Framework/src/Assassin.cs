/*
 * Drives the assassin hero's combat on top of PlayerController: it picks a combo attack or a
 * skill, reacts to Spine animation events and times its buffs. Most effects fire from ActiveSkill
 * when an animation raises an "attack" or "footstep" event, and AnimationComplete advances the
 * three-step combo and resets the skill3 jump counter. Skill3 builds a list of eligible enemies,
 * teleports onto the marked one first, walks the others in list order and ends back on the mark,
 * with isShield set during the chain. Update marks a random enemy every 15 seconds and, on stage
 * 35, sets dAtkSpeed from a raycast at the BossSwamp layer. Kills reported through
 * AssassinKillEnemy grant a timed speed buff.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity.Modules;

public class Assassin : PlayerController {

    /// <summary>
    /// idEnemy is the current jump target's index in chainTargets (RandomMarkEnemy also reuses it
    /// as a candidate index); idEnemyMark is the marked enemy's index in chainTargets.
    /// </summary>
    private int idEnemy, idEnemyMark;
    /// <summary>
    /// countSkill3 counts footstep jumps in the current skill3 chain and maxEnemyAssassin is that
    /// chain's length, capped at 6; countSkill2 keeps the post-skill2 kill bonus to one grant.
    /// </summary>
    private int countSkill2, countSkill3, maxEnemyAssassin;
    /// <summary>
    /// Seconds since the last random mark was placed.
    /// </summary>
    private float countTrack;
    /// <summary>
    /// chainTargets is rebuilt when each chain starts; visited holds the chainTargets indices
    /// already jumped to in that chain.
    /// </summary>
    List<GameObject> chainTargets = new List<GameObject>();
    List<int> visited = new List<int>();
    private float direction; // hướng qway

    /// <summary>
    /// The current chain target, which the skill3 attack event hits.
    /// </summary>
    private GameObject tarAssassin;

    /// <summary>
    /// Set by the skill2 attack event so that the next kill grants the one-time bonus in
    /// AssassinKillEnemy.
    /// </summary>
    private bool skill2Armed;

    public override void ShowAttackNormal() {
        SetAssassinComAttack();
    }

    /// <summary>
    /// With typeAtk 1 and no silence, skill1 is used at any range; otherwise a normal attack starts
    /// only when distance is under 1.2 and the target is within 0.3 vertically, so a target 0.5
    /// higher is ignored.
    /// </summary>
    public override void ShowAttackCom() {
        if (typeAtk == 1 && !isSilent) {
            isAttack = true;
            rigi.velocity = Vector2.zero;
            if (!isAttacking) {
                checkDirection();
            }
            isAttacking = true;
            UseSkill1();
        }
        else {
            if (distance < 1.2f) {
                if (_target != null) {
                    if (Mathf.Abs(transform.position.y - _target.transform.position.y) <= 0.3f) {
                        SetAssassinComAttack();
                    }
                }
            }
        }
    }

    public override void Update() {
        countTrack += Time.deltaTime;
        // countTrack resets only when a mark is placed, so after 15 seconds the check repeats
        // every frame until an on-screen enemy or a com target exists.
        if (countTrack >= 15) {
            if (countEnemyInList() > 0 || (isPlayerCom && _target != null)) {
                RandomMarkEnemy();
                countTrack = 0;
            }
        }
        base.Update();
        // The ghost trail follows isGhost every frame, so EndGhost clearing isGhost also stops the
        // trail.
        if (isGhost) {
            GetComponent<SkeletonGhost>().ghostingEnabled = true;
        }
        else {
            GetComponent<SkeletonGhost>().ghostingEnabled = false;
        }

        // Hiệu ứng cạnh vào boss
        if (GameManager.stage == 35) {
            if (isright) {
                direction = 1;
            } else {
                direction = -1;
            }

            // Casts 1.4 units ahead in the facing direction from 0.5 above the pivot, against the
            // BossSwamp layer only; dAtkSpeed is 0.3 only while a boss with isAura is in that
            // range, and 1 otherwise.
            RaycastHit2D ray = Physics2D.Raycast(transform.position + new Vector3(0, 0.5f, 0), Vector2.right * direction, 1.4f, 1 << LayerMask.NameToLayer("BossSwamp"));
            if (ray.collider != null) {
                if (ray.collider.gameObject.GetComponent<BossSwamp>().isAura) {
                    dAtkSpeed = 0.3f;
                }
                else {
                    dAtkSpeed = 1;
                }
            }
            else {
                dAtkSpeed = 1;
            }
        }
    }

    public override void AnimationComplete(Spine.TrackEntry entry) {
        base.AnimationComplete(entry);
        // Any completed animation resets the jump counter, so the next non-blink footstep event
        // begins a new chain from scratch.
        countSkill3 = 0;
        CheckSkill();
        if (entry.animation.name == "attack1" || entry.animation.name == "attack2" || entry.animation.name == "attack3") {
            // Cycles countAttack 0→1→2→0 so that AttackEnemy plays attack1, attack2 and attack3 in
            // turn.
            if (countAttack < 2) {
                countAttack++;
            }
            else {
                countAttack = 0;
            }
        }
    }

    public override void ActiveSkill(Spine.TrackEntry entry, Spine.Event e) {
        base.ActiveSkill(entry,e);
        if(e.Data.name == "attack") {
            if(entry.animation.name == "skill1") {
                // Skill1's hit event turns on ghosting, raises iSpeed and tints the skeleton;
                // EndGhost restores all of them after its delay.
                isGhost = true;
                iSpeed = 1.2f;
                
                skeletonPlayer.skeleton.r = 0.2f;
                skeletonPlayer.skeleton.g = 1f;
                skeletonPlayer.skeleton.b = 0.8f;
                skeletonPlayer.Skeleton.a = 0.6f;
                StartCoroutine(EndGhost());
            }else if(entry.animation.name == "skill2") {
                countSkill2 = 0;
                skill2Armed = true;
            }else if(entry.animation.name == "skill3") {
                // Hits the current chain target with 100 through EnemyController when it is tagged
                // Enemy, and with 50 through CotController otherwise.
                if (tarAssassin != null) {
                    if (tarAssassin.CompareTag("Enemy")) {
                        tarAssassin.GetComponent<EnemyController>().get_hitPlayer(100, GetComponent<PlayerController>(), 3, false, _dataHr.critDamage, false, _StatHr.armorPene, false, (int)_dataHr.percentAtkAfter);
                    }else {
                        tarAssassin.GetComponent<CotController>().getHit(50);
                    }
                }
                // Replays skill3 while jumps remain, so each jump gets its own hit event.
                if(countSkill3 < maxEnemyAssassin) {
                    skeletonPlayer.state.SetAnimation(0, "skill3", false);
                }
            }else if(entry.animation.name == "blink") {
            }
            else {
                HitEnemyBefore(_StatHr.attack, 1.2f, 0.4f, 0);
            }
        }else if(e.Data.name == "footstep") {
            if(entry.animation.name == "blink") {
                if (isright) {
                    // Blink moves 3 units in the facing direction, clamped to the play area; at x
                    // 4 facing right, x becomes 7 and is clamped to 5.5.
                    transform.position = new Vector3(Mathf.Clamp(transform.position.x + 3, -5.5f, 5.5f), Mathf.Clamp(transform.position.y + UpandDown, -4f, 1.4f));
                }else {
                    transform.position = new Vector3(Mathf.Clamp(transform.position.x - 3, -5.5f, 5.5f), Mathf.Clamp(transform.position.y + UpandDown, -4f, 1.4f));
                }
            }
            else {
                // Jumps are capped at 6; past that the shield drops and the counter stays at 6.
                if (countSkill3 < 6) {
                    if (countSkill3 == 0) {
                        isShield = true;
                        chainTargets.Clear();
                        visited.Clear();

                        idEnemy = 0;
                        idEnemyMark = 0;
                        maxEnemyAssassin = 0;
                        // Only non-ghost Enemy-tagged objects enter the chain; isMark is read
                        // after the add, so idEnemyMark holds the list position plus one.
                        for (int i = 0; i < GameManager.AllEnemies.Count; i++) {
                            if (GameManager.AllEnemies[i].CompareTag("Enemy")) {
                                if (!GameManager.AllEnemies[i].GetComponent<EnemyController>().isGhost) {
                                    chainTargets.Add(GameManager.AllEnemies[i]);
                                    maxEnemyAssassin++;
                                }

                                if (GameManager.AllEnemies[i].GetComponent<EnemyController>().isMark && !GameManager.AllEnemies[i].GetComponent<EnemyController>().isGhost) {
                                    idEnemyMark = chainTargets.Count;
                                }
                            }
                        }

                        // The cap limits the number of jumps, not the list, so chainTargets can
                        // still hold more than 6 enemies and CheckMoveToEnemy may pick any of
                        // them.
                        if (maxEnemyAssassin > 6) {
                            maxEnemyAssassin = 6;
                        }

                        // idEnemyMark becomes the marked enemy's position in chainTargets (the last
                        // marked one), or 0 when none is marked.
                        if (idEnemyMark <= 0) {
                            idEnemyMark = 0;
                        }else {
                            idEnemyMark -= 1;
                        }

                        // The first jump lands on the marked enemy, or on index 0 when none is
                        // marked.
                        if (chainTargets.Count > 0) {
                            idEnemy = idEnemyMark;
                            tarAssassin = chainTargets[idEnemy];
                            transform.position = tarAssassin.transform.position;
                            visited.Add(idEnemy);
                        }
                        // With one target or none the first jump is also the last.
                        if (maxEnemyAssassin <= 1) {
                            isShield = false;
                        }
                    }
                    else if (countSkill3 == maxEnemyAssassin - 1) {
                        // The last jump goes back to the marked enemy while it is still marked
                        // and alive.
                        if (chainTargets[idEnemyMark] != null && chainTargets[idEnemyMark].GetComponent<EnemyController>().isMark == true && !chainTargets[idEnemyMark].GetComponent<EnemyController>().isDeath) {
                            idEnemy = idEnemyMark;
                            tarAssassin = chainTargets[idEnemy];
                            if (tarAssassin != null) {
                                transform.position = tarAssassin.transform.position;
                            }
                        }else {
                            // A mark that is gone, dead or no longer marked sends the last jump to
                            // the next unvisited index instead.
                            CheckMoveToEnemy();
                        }
                        isShield = false;
                    }
                    else {
                        // Middle jumps take the lowest unvisited index. With 3 targets and the
                        // mark at index 1, jump 0 lands on 1, jump 1 lands on 0 and jump 2 lands
                        // back on 1.
                        CheckMoveToEnemy();
                    }
                    countSkill3++;
                }else {
                    isShield = false;
                    countSkill3 = 6;
                }
            }
        }
    }

    /// <summary>
    /// Moves to chainTargets[i] and records it in visited when it is not there yet. The loop
    /// runs only while visited has entries, so with visited empty it always returns false.
    /// </summary>
    bool JumpIfNotVisited(int i) {
        for (int j = 0; j < visited.Count; j++) {
            if (!visited.Contains(i)) {
                idEnemy = i;
                if (chainTargets[idEnemy] != null) {
                    tarAssassin = chainTargets[idEnemy];
                    transform.position = tarAssassin.transform.position;
                    visited.Add(idEnemy);
                }
                // Returns true even when chainTargets[i] is null, which ends CheckMoveToEnemy's search
                // without a move.
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Scans in list order and stops at the first index that JumpIfNotVisited accepts; when every
    /// index is visited, no move happens.
    /// </summary>
    void CheckMoveToEnemy() {
        for (int i = 0; i < chainTargets.Count; i++) {
            if (JumpIfNotVisited(i)) {
                break;
            } 
        }
    }

    IEnumerator EndGhost() {
        // Lasts 5 seconds plus twice levelTalentSupportFake[6]; a value of 2 gives 9 seconds.
        yield return new WaitForSeconds(5 + (GameManager.levelTalentSupportFake[6] * 2));
        isGhost = false;
        // Sets iSpeed to 1 unconditionally, which also ends a kill buff that is still running.
        iSpeed = 1;
        skeletonPlayer.skeleton.r = 1f;
        skeletonPlayer.skeleton.g = 1f;
        skeletonPlayer.skeleton.b = 1f;
        skeletonPlayer.Skeleton.a = 1f;
    }

    private void RandomMarkEnemy() {
        // Picks uniformly among non-ghost Enemy-tagged objects, including dead or off-screen ones,
        // makes the pick _target and calls AssassinMark on it; with no candidates nothing changes.
        List<GameObject> candidates = new List<GameObject>();
        for (int i = 0; i < GameManager.AllEnemies.Count; i++) {
            if (GameManager.AllEnemies[i].CompareTag("Enemy") && GameManager.AllEnemies[i].GetComponent<EnemyController>().isGhost == false) {
                candidates.Add(GameManager.AllEnemies[i]);
            }
        }
        if (candidates.Count > 0) {
            idEnemy = Random.Range(0, candidates.Count);
            _target = candidates[idEnemy];
            candidates[idEnemy].GetComponent<EnemyController>().AssassinMark();
        }
    }

    // CHỌN LOẠI PLAYER COM

    void SetAssassinComAttack() {
        isAttack = true;
        rigi.velocity = Vector2.zero;
        // Facing is updated only when a new attack starts, not while one is already running.
        if (!isAttacking) {
            FlipHeroes();
        }
        isAttacking = true;
        // A player-controlled hero always uses the combo. A com hero picks by typeAtk and falls
        // back to the combo when silenced; a typeAtk outside 0..3 only sets the attack flags.
        if (!isPlayerCom) {
            AttackEnemy();
        } else {
            if (typeAtk == 0) {
                AttackEnemy();
            } else if (typeAtk == 1) {
                if (!isSilent) {
                    UseSkill1();
                } else {
                    AttackEnemy();
                }
            } else if (typeAtk == 2) {
                if (!isSilent) {
                    UseSkill2();
                } else {
                    AttackEnemy();
                }
            } else if (typeAtk == 3) {
                if (!isSilent) {
                    UseSkill3();
                } else {
                    AttackEnemy();
                }
            }
        }
    }

    void AttackEnemy() {
        // Any countAttack outside 0..2 falls back to attack1.
        if (countAttack == 0) {
            SetAnim("attack1", false, BaseAtkSpeed());
        }
        else if (countAttack == 1) {
            SetAnim("attack2", false, BaseAtkSpeed());

        }
        else if (countAttack == 2) {
            SetAnim("attack3", false, BaseAtkSpeed());
        }
        else {
            SetAnim("attack1", false, BaseAtkSpeed());
        }
    }

    private int countEnemyInList() {
        int countEnemy = 0;
        for (int i = 0; i < GameManager.AllEnemies.Count; i++) {
            if (GameManager.AllEnemies[i].CompareTag("Enemy") && GameManager.AllEnemies[i].GetComponent<EnemyController>().isGhost == false && GameManager.AllEnemies[i].GetComponent<EnemyController>().isDeath == false) {
                // Counts only living, non-ghost enemies strictly between x -5.5 and 5.5, the same
                // span that blink clamps to.
                if (GameManager.AllEnemies[i].transform.position.x < 5.5f) {
                    if(GameManager.AllEnemies[i].transform.position.x > -5.5f) {
                        countEnemy++;
                    }
                }
            }
        }
        return countEnemy;
    }

    public override void UseSkill2() {
        // Skill2 starts only when no other skill runs and no control flag is set; it then sets its
        // cooldown flag and starts UI countdown slot 1.
        if (isSkill1 == false && isSkill3 == false && coolingSkill2 == false && isSilent == false && isRope == false && isSock == false && isIce == false && isBlink == false && isHurt == false) {
            rigi.velocity = Vector2.zero;
            isSkill2 = true;
            coolingSkill2 = true;
            countAtkAfterSkill = 0;
            SetAnim("skill2", false, _StatHr.atkSpeed);
            checkLeaderUseSkill();
            _UIGamePlay.SetNumberCoolDown(1, idHr, idPos);
        }
    }

    public override void UseSkill3() {
        // Skill3 also needs at least one on-screen enemy, or a com hero with a target, so that the
        // chain has somewhere to jump.
        if (countEnemyInList() > 0 || (isPlayerCom && _target != null)) {
            if (isSkill1 == false && isSkill2 == false && coolingSkill3 == false && isSilent == false && isRope == false && isSock == false && isIce == false && isBlink == false && isHurt == false) {
                rigi.velocity = Vector2.zero;
                isSkill3 = true;
                coolingSkill3 = true;
                countAtkAfterSkill = 0;
                SetAnim("skill3", false, _StatHr.atkSpeed);
                checkLeaderUseSkill();
                _UIGamePlay.SetNumberCoolDown(2, idHr, idPos);
            }
        }
    }

    // Kỹ năng Assassin

    public void AssassinKillEnemy() {
        // Only the first kill after the skill2 hit event ends the skill2 UI and grants the bonus;
        // countSkill2 blocks later kills until skill2 fires again.
        if (skill2Armed) {
            if (countSkill2 == 0) {
                countSkill2++;
                _UIGamePlay.EndSkill2Assassin(idPos);
                IncreaseHpAndDamage();
            }
        }
        // Every kill, armed or not, grants the speed buff.
        IncreaseSpdAndAtkSpd();
    }

    private void IncreaseHpAndDamage() {
        Debug.Log("Tăng Máu && Tăng Damage");
    }

    private void IncreaseSpdAndAtkSpd() {
        iSpeed = 1.2f;
        iAtkSpeed = 1.25f;
        // CancelInvoke restarts the 4-second timer, so kills in a row keep the buff until 4
        // seconds after the last one.
        CancelInvoke("EndIncrease");
        Invoke("EndIncrease", 4);
    }

    private void EndIncrease() {
        // iSpeed is left alone while ghosting because skill1 set the same value and EndGhost
        // resets it.
        if (!isGhost) {
            iSpeed = 1;
        }
        iAtkSpeed = 1;
    }
}
