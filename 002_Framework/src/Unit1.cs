/*
 * Melee summoned unit that attacks a target within 1.5 units and 0.3 vertically, and can cast a
 * fire aura that damages nearby enemies every 0.4 s for a talent-scaled time. FireFire starts the
 * aura, FireArmor re-schedules itself with Invoke until the time runs out, and disabling the
 * object cancels any pending tick. The unit destroys itself when the next wave begins.
 */
using UnityEngine;
using Spine;

public class Unit1 : PlayerController {
    public GameObject _Witch;
    private GameObject _FireArmor;

    private float timeBurn;

    // Update is called once per frame
    public override void Update() {
        if (GameManager.NextWave)
            Destroy(gameObject);

        base.Update();
    }
    private void OnDisable() {
        CancelInvoke("FireArmor");
    }
    public override void ShowAttackCom() {
        if (distance < 1.5f && _target != null) {
            if (Mathf.Abs(transform.position.y - _target.transform.position.y) <= 0.3f) {
                SetUnit1ComAttack();
            }
        }
    }
    public override void ActiveSkill(TrackEntry entry, Event e) {
        if (e.Data.Name == "attack") {
            HitEnemyBefore(5, 1.5f, 0.4f, 3);
        }
    }
    public override void AnimationComplete(TrackEntry entry) {
        if (entry.Animation.Name == "attack") {
            // Resetting curTime to 0 makes SetUnit1ComAttack show idle until curTime reaches 0.3
            // again.
            curTime = 0;
        }
        base.AnimationComplete(entry);
    }
    void SetUnit1ComAttack() {
        if (curTime >= 0.3f) {
            isAttack = true;
            rigi.velocity = Vector2.zero;
            if (!isAttacking) {
                checkDirection();
            }
            isAttacking = true;
            SetAnim("attack", false, BaseAtkSpeed());
        } else {
            SetAnim("idle", true, _StatHr.atkSpeed);
        }
    }
    public void FireFire() {
        CancelInvoke("FireArmor");
        if (_FireArmor != null) {
            Destroy(_FireArmor);
        }
        _FireArmor = Instantiate(Resources.Load("EffGP/FireArmor"), transform.position + new Vector3(0, 0.6f, 0), Quaternion.identity) as GameObject;
        _FireArmor.transform.parent = transform;
        // Restarting cancels the running tick chain, replaces the effect and resets the burn
        // timer, so a second cast lengthens the aura instead of adding a second tick chain.
        timeBurn = 0;
        FireArmor();
    }

    void FireArmor() {
        timeBurn += 0.4f;
        // The 0.4 is added before the check, so at talent level 0 the limit is 9 and ticks at 0.4
        // through 8.8 deal damage, 22 ticks; each talent level adds 2 s, five more ticks.
        if (timeBurn < 9 + GameManager.levelTalentSupportFake[6] * 2) {
            for (int i = 0; i < GameManager.AllEnemies.Count; i++) {
                float distan = Vector2.Distance(transform.position, GameManager.AllEnemies[i].transform.position);
                if (distan < 1.6f && GameManager.AllEnemies[i].CompareTag("Enemy")) {
                    // Damage is credited to the witch's PlayerController, while crit damage and
                    // armor penetration come from this unit's own stats.
                    GameManager.AllEnemies[i].GetComponent<EnemyController>().get_hitPlayer(3, _Witch.GetComponent<PlayerController>(), 2,false, _dataHr.critDamage, false, _StatHr.armorPene, true, 0);
                }
            }
            Invoke("FireArmor", 0.4f);
        } else {
            // At the end of the duration no further tick is scheduled and the aura effect is
            // removed.
            if (_FireArmor != null) {
                Destroy(_FireArmor);
            }
            CancelInvoke("FireArmor");
        }

    }
}
