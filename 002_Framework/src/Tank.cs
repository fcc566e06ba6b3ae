/*
 * Controls a tank hero built on PlayerController. Normal attacks cycle attack1 to attack3 through
 * countAttack, and once passive lvlSk[5] is learned every fifth count plays a special attack.
 * Skill3 starts rage (isCrazy): the animations switch to "agry" variants, speed and attack speed
 * are scaled, and an attack bonus is added that EndCrazy removes after a delay. Damage lands in
 * ActiveSkill on Spine events. get_hit applies damage reflection, a chance to block, and rage
 * cooldown reduction before passing the rest to the base class.
 */
using UnityEngine;
using System.Collections;
using Spine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using DG.Tweening;
using Spine.Unity.Modules;

public class Tank : PlayerController
{
    /// <summary>
    /// Sign of the tutorial raycast direction.
    /// </summary>
    private float direction;
    /// <summary>
    /// Attack added by the current rage, kept so EndCrazy can subtract it.
    /// </summary>
    private int rageAttackBonus;
    /// <summary>
    /// Portion of the current hit removed by the block passive; reset on every hit.
    /// </summary>
    private int damageBlock;

    /// <summary>
    /// Starts at 1 and only advances while lvlSk[5] &gt; 0, so without that passive 1 % 5 never
    /// reaches 0 and the special attack never plays.
    /// </summary>
    private int countAttackNormal = 1;
    /// <summary>
    /// Per-level tables indexed by lvlSk[0], lvlSk[1], lvlSk[3] and lvlSk[5] respectively; index 0
    /// gives 0.
    /// </summary>
    private float[] percentSk1 = new float[] { 0, 163.69f, 175.69f, 185.26f, 198.58f, 210.84f, 221.23f, 234.95f, 251.24f, 282.95f, 311.24f };
    private float[] percentarmorSk2 = new float[] { 0, 12f, 12.5f, 13f, 13.5f, 14f, 14.5f, 15f, 15.5f, 16f, 16.5f };
    private float[] percentReturnDmg = new float[] { 0, 10f, 11f, 12f, 13f, 14f, 15f, 16f, 17f, 18f, 20f };
    private float[] percentSpecial = new float[] { 0, 155f, 160f, 165f, 170f, 175f, 180f, 185f, 190f, 195f, 200f };

    public override void ShowAttackCom()
    {
        // When typeAtk is 3 and the hero isn't silenced, skill3 is tried at once with no range
        // check, turning to face only if not already attacking. Otherwise an attack needs a target
        // within distance 2 and a vertical gap of at most 0.3.
        if (typeAtk != 3 || isSilent)
        {
            if (distance < 2f && _target != null)
            {
                if (Mathf.Abs(transform.position.y - _target.transform.position.y) <= 0.3f)
                    SetTankComAttack();
            }
        }
        else
        {
            isAttack = true;
            rigi.velocity = Vector2.zero;
            if (!isAttacking)
                FlipHeroes();
            isAttacking = true;
            UseSkill3();
        }
    }
    public override void Update()
    {
        base.Update();
        if (isBlink)
            GetComponent<SkeletonGhost>().ghostingEnabled = true;
        else
            GetComponent<SkeletonGhost>().ghostingEnabled = false;
        // Same tutorial aura check as the other melee hero, with a 2.2-unit ray.
        if (GameManager.stage == StageType.Tutorial)
        {
            if (isright)
                direction = 1;
            else
                direction = -1;
            RaycastHit2D ray = Physics2D.Raycast(transform.position + new Vector3(0, 0.5f, 0), Vector2.right * direction, 2.2f, 1 << LayerMask.NameToLayer("BossSwamp"));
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
    public override void AnimationComplete(TrackEntry entry)
    {
        // The base handler runs before the combo bookkeeping and CheckSkill.
        base.AnimationComplete(entry);
        if (entry.animation.name == "attack1" || entry.animation.name == "attack2" || entry.animation.name == "attack3" || entry.animation.name == "attackS"
            || entry.animation.name == "attackagry1" || entry.animation.name == "attackagry2" || entry.animation.name == "attackagry3" || entry.animation.name == "attackagryS")
        {
            // Every normal, special or rage attack completion advances countAttack through 0, 1, 2
            // and back to 0.
            if (countAttack < 2)
                countAttack += 1;
            else
                countAttack = 0;
            // Example: starting from 1, four completed attacks bring the count to 5, so the next
            // AttackEnemy plays the special animation.
            if (_InfoHr.lvlSk[5] > 0 && !isChallengeSkillPassive)
                countAttackNormal += 1;
        }
        CheckSkill();
    }
    public override void Hurt(GameObject Object)
    {
        MasterAudio.FireCustomEvent("HitHero", transform, true);
        base.Hurt(Object);
    }

    public override void get_hit(int damage, GameObject _Object, bool isCrit, int isSk, bool bigSk, bool isMelee, bool _isHurt, bool isEff)
    {
        damageBlock = 0;
        // Only non-skill hits (isSk == 0) are reflected. Reflection uses the damage from before
        // the block below subtracts its share.
        if (isSk == 0 && _InfoHr.lvlSk[3] > 0 && !isChallengeSkillPassive)
            ReturnDamage(damage);
        // While enraged, every incoming hit calls DesCooldownSkillTanker for this hero's slot.
        if (isCrazy)
            _UIGamePlay.DesCooldownSkillTanker(idPos);
        if (_InfoHr.lvlSk[4] > 0 && !isChallengeSkillPassive)
        {
            // The roll falls in [0, 100), so the block chance is 10 + 1.2 × level percent, e.g.
            // 11.2% at level 1. A block removes a fifth in integer math: 99 damage gives 19
            // blocked and 80 passed on.
            float roll = UnityEngine.Random.Range(0, 100f);
            if (roll < (10 + 1.2f * _InfoHr.lvlSk[4]))
                damageBlock = damage / 5;
        }
        damage -= damageBlock;
        base.get_hit(damage, _Object, isCrit, isSk, bigSk, isMelee, _isHurt, isEff);
    }
    /// <summary>
    /// Each AllEnemies entry tagged Enemy within 2 units takes the reflected share, truncated.
    /// Example: 150 damage at level 10 (20%) returns 30, passed along with _dataHr's critDamage and
    /// percentAtkAfter.
    /// </summary>
    private void ReturnDamage(int dmg)
    {
        for (int i = 0; i < GameManager.AllEnemies.Count; i++)
        {
            float dis = Vector2.Distance(transform.position, GameManager.AllEnemies[i].transform.position);
            if (dis < 2f && GameManager.AllEnemies[i].CompareTag("Enemy"))
            {
                GameManager.AllEnemies[i].GetComponent<EnemyController>().get_hitPlayer((int)(dmg * percentReturnDmg[_InfoHr.lvlSk[3]] / 100), GetComponent<PlayerController>(), 0, false, _dataHr.critDamage, false, 0f, true, (int)_dataHr.percentAtkAfter);
            }
        }
    }

    public override void ActiveSkill(TrackEntry entry, Spine.Event e)
    {        
        if (e.Data.name == "attack")
        {
            // Special attacks deal percentSpecial of attack with skill id 6. Example: attack 1000
            // at level 1 gives 1550. All other "attack" events deal plain attack; both reach 2
            // units ahead with height 0.4.
            if (entry.animation.name == "attackS" || entry.animation.name == "attackagryS")
            {
                HitEnemyBefore((int)(_StatHr.attack * percentSpecial[_InfoHr.lvlSk[5]] / 100), 2f, 0.4f, 6);
                return;
            }
            HitEnemyBefore(_StatHr.attack, 2f, 0.4f, 0);
        }
        else if (e.Data.name == "attack1")
        {
            if (entry.animation.name == "skill1" || entry.animation.name == "skillagry1")
            {
                // Example: attack 1000 at skill1 level 1 gives 1636, after which enemies in front
                // are slowed.
                HitEnemyBefore((int)(_StatHr.attack * percentSk1[_InfoHr.lvlSk[0]] / 100), 2.4f, 0.8f, 1);
                SlowEnemy();
                return;
            }
            if (entry.animation.name == "skill2" || entry.animation.name == "skillagry2")
            {
                // Each AllEnemies entry tagged Enemy within 3 units switches its target to the
                // tank for 3.5 + 0.25 × (level − 1) seconds, e.g. 5.75 at level 10. The armour
                // buff follows.
                for (int i = 0; i < GameManager.AllEnemies.Count; i++)
                {
                    float dis = Vector3.Distance(transform.position, GameManager.AllEnemies[i].transform.position);
                    if (dis < 3f && GameManager.AllEnemies[i].CompareTag("Enemy"))
                    {
                        GameManager.AllEnemies[i].GetComponent<EnemyController>().ChangeTarget(gameObject, 3.5f + 0.25f * ((_InfoHr.lvlSk[1]) - 1));
                    }
                }
                IncreaseArmorA();
                return;
            }
            if (entry.animation.name == "skill3")
            {
                isCrazy = true;
                // Speed and attack speed both scale by 1 + 0.08 × level, e.g. 1.4 at level 5.
                iSpeed = 1f + _InfoHr.lvlSk[2] * 0.08f;
                iAtkSpeed = 1f + _InfoHr.lvlSk[2] * 0.08f;
                // Both values are truncated before multiplying. Example: attack 1000 at 65% health
                // gives 50 × 6 = 300 bonus attack.
                int curHealthPer10 = (int)(curHealth / _StatHr.hp * 10);
                int Atk5Per = (_StatHr.attack * 5) / 100;
                rageAttackBonus = Atk5Per * curHealthPer10;
                // The exact bonus is kept in rageAttackBonus so EndCrazy removes the same amount it
                // added.
                _StatHr.attack += rageAttackBonus;
                StartCoroutine(EndCrazy());
                return;
            }
        }
        else if (e.Data.name == "footstep" && (entry.animation.name == "blink" || entry.animation.name == "blinkagry"))
        {
            // Same blink tween and clamping as the other melee hero, at 7 units per second,
            // triggered by the "footstep" event.
            if (isright)
                transform.DOMove(new Vector3(Mathf.Clamp(transform.position.x + 3f, -5.5f, 5.5f), Mathf.Clamp(transform.position.y + UpandDown, -4.5f, 1.4f)), 7).SetSpeedBased(true).SetEase(Ease.Linear);
            else transform.DOMove(new Vector3(Mathf.Clamp(transform.position.x - 3f, -5.5f, 5.5f), Mathf.Clamp(transform.position.y + UpandDown, -4.5f, 1.4f)), 7).SetSpeedBased(true).SetEase(Ease.Linear);
            return;
        }
    }
    /// <summary>
    /// The gain is a truncated percent of current armour, so it builds on any buff already applied;
    /// exactly that gain is removed 3.5 s later. Example: armour 300 at level 1 (12%) gives 36.
    /// </summary>
    private void IncreaseArmorA()
    {
        int gain = (int)(armor * percentarmorSk2[_InfoHr.lvlSk[1]] / 100);
        armor += gain;
        StartCoroutine(EndIncreaseArmor(gain));
    }
    private IEnumerator EndIncreaseArmor(int _desarmor)
    {
        yield return new WaitForSeconds(3.5f);
        armor -= _desarmor;
    }
    /// <summary>
    /// Targets only enemies tagged Enemy within 2 units horizontally on the facing side and within
    /// 0.8 vertically. &amp;&amp; binds tighter than ||, so an enemy at the same x counts as in
    /// front only when facing right. Each one gets Slow(3f, 15) and SlowAtkSpeed(3f).
    /// </summary>
    private void SlowEnemy()
    {
        for (int j = 0; j < GameManager.AllEnemies.Count; j++)
        {
            float disPosX = Mathf.Abs(transform.position.x - GameManager.AllEnemies[j].transform.position.x);
            if (disPosX < 2)
            {
                if (GameManager.AllEnemies[j].transform.position.x < transform.position.x && !isright || GameManager.AllEnemies[j].transform.position.x >= transform.position.x && isright)
                    if (Mathf.Abs(GameManager.AllEnemies[j].transform.position.y - transform.position.y) <= 0.8f && GameManager.AllEnemies[j].CompareTag("Enemy"))
                    {
                        GameManager.AllEnemies[j].GetComponent<EnemyController>().Slow(3f, 15);
                        GameManager.AllEnemies[j].GetComponent<EnemyController>().SlowAtkSpeed(3f);
                    }
            }
        }
    }

    private IEnumerator EndCrazy()
    {
        // The wait is 11 + 2 × levelTalentSupportFake[6] seconds, e.g. 15 s at a value of 2. The
        // multipliers then go back to 1 and the stored bonus is subtracted.
        yield return new WaitForSeconds((11 + GameManager.levelTalentSupportFake[6] * 2));
        iAtkSpeed = 1f;
        iSpeed = 1f;
        isCrazy = false;
        _StatHr.attack -= rageAttackBonus;
    }
    public override void ShowAttackNormal()
    {
        SetTankComAttack();
    }
    /// <summary>
    /// Unlike the other melee hero, only typeAtk 0 to 2 is handled here; skill3 starts from
    /// ShowAttackCom.
    /// </summary>
    private void SetTankComAttack()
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

        }
    }
    private void AttackEnemy()
    {
        isAttack = true;
        // The hero turns to face the target only at the start of an attack sequence, not
        // mid-combo.
        if(!isAttacking)
            FlipHeroes();
        isAttacking = true;
        if (!isCrazy)
        {
            // Each count that is a multiple of 5 plays the special attack in place of the combo
            // step; a countAttack outside 0 to 2 plays nothing.
            if (countAttackNormal % 5 != 0)
            {
                if (countAttack == 0)
                {
                    if (skeletonPlayer.AnimationName != "attack1")
                    {
                        MasterAudio.FireCustomEvent("TankAttack1", transform, true);
                    }
                    SetAnim("attack1", false, BaseAtkSpeed());
                }
                else if (countAttack == 1)
                {
                    if (skeletonPlayer.AnimationName != "attack2")
                    {
                        MasterAudio.FireCustomEvent("TankAttack2", transform, true);
                    }
                    SetAnim("attack2", false, BaseAtkSpeed());
                }
                else if (countAttack == 2)
                {
                    if (skeletonPlayer.AnimationName != "attack3")
                    {
                        MasterAudio.FireCustomEvent("TankAttack3", transform, true);
                    }
                    SetAnim("attack3", false, BaseAtkSpeed());
                }
            }
            else
                SetAnim("attackS", false, BaseAtkSpeed());
        }
        else
        {
            if (countAttackNormal % 5 != 0)
            {
                if (countAttack == 0)
                {
                    if (skeletonPlayer.AnimationName != "attackagry1")
                    {
                        MasterAudio.FireCustomEvent("TankAttack1", transform, true);
                    }
                    SetAnim("attackagry1", false, BaseAtkSpeed());
                }
                else if (countAttack == 1)
                {
                    if (skeletonPlayer.AnimationName != "attackagry2")
                    {
                        MasterAudio.FireCustomEvent("TankAttack2", transform, true);
                    }
                    SetAnim("attackagry2", false, BaseAtkSpeed());
                }
                else if (countAttack == 2)
                {
                    if (skeletonPlayer.AnimationName != "attackagry3")
                    {
                        MasterAudio.FireCustomEvent("TankAttack3", transform, true);
                    }
                    SetAnim("attackagry3", false, BaseAtkSpeed());
                }
            }
            else
                SetAnim("attackagryS", false, BaseAtkSpeed());
        }
    }
    public override void UseSkill1()
    {
        // This uses the usual skill gate plus isHowling. isSkill11 is also set here and is checked
        // by OnclickBlink. While enraged, the rage animation plays at speed 1 in place of 1.1.
        if (!isSkill2 && !isSkill3 && !coolingSkill1 && !isSock && !isIce && !isSilent && !isControl && !isBlink && !isHurt && !isHowling)
        {
            MasterAudio.PlaySound("CharacterSound", 1f, null, 0f, "Tank_Skill1");
            rigi.velocity = Vector2.zero;
            isSkill1 = true;
            isSkill11 = true;
            coolingSkill1= true;
            countAtkAfterSkill = 0;
            if (!isCrazy)
                SetAnim("skill1", false, 1.1f);
            else SetAnim("skillagry1", false, 1f);
            checkLeaderUseSkill();
            _UIGamePlay.SetNumberCoolDown(0, idHr, idPos);
        }
    }
    public override void UseSkill2()
    {
        // Same gate as skill1; the rage variant plays while isCrazy is set.
        if (!isSkill1 && !isSkill3 && !coolingSkill2 && !isSock && !isIce && !isSilent && !isControl && !isBlink && !isHurt && !isHowling)
        {
            MasterAudio.PlaySound("CharacterSound", 1f, null, 0f, "Tank_Skill2");
            rigi.velocity = Vector2.zero;
            isSkill2 = true;
            coolingSkill2 = true;
            countAtkAfterSkill = 0;
            if (!isCrazy)
                SetAnim("skill2", false, 1.1f);
            else SetAnim("skillagry2", false, 1f);
            checkLeaderUseSkill();
            _UIGamePlay.SetNumberCoolDown(1, idHr, idPos);
        }
    }
    public override void UseSkill3()
    {
        // Skill3 has no rage variant; rage itself begins on this animation's "attack1" event.
        if (!isSkill1 && !isSkill2 && !coolingSkill3 && !isSock && !isSilent && !isIce && !isControl && !isBlink && !isHurt && !isHowling)
        {
            MasterAudio.PlaySound("CharacterSound", 1f, null, 0f, "Tank_Skill3");
            rigi.velocity = Vector2.zero;
            isSkill3 = true;
            coolingSkill3 = true;
            countAtkAfterSkill = 0;
            SetAnim("skill3", false, 1.1f);
            checkLeaderUseSkill();
            _UIGamePlay.SetNumberCoolDown(2, idHr, idPos);
        }
    }
    public override void OnclickBlink()
    {
        // The tank's own blink gate also blocks blinking during normal attacks, rope, or skill1
        // (via isSkill11). A successful blink sets isBlink, which drives the ghost trail, and
        // triggers the "NeverBlink" event.
        if (!isSkill2 && !isSkill11 && !isSkill3 && !isAttacking && !isRope && !isIce && !isSilent && !isControl && !isHowling)
        {
            rigi.velocity = Vector2.zero;
            isBlink = true;
            if (isCrazy)
                SetAnim("blinkagry", false, 1f);
            else
                SetAnim("blink", false, 1f);
            MasterAudio.PlaySound("CharacterSound", 1f, null, 0f, "Tanker_jump");
            _UIGamePlay.CooldownBlink();
            EventManager.TriggerEvent("NeverBlink", 0);
        }
    }
}
