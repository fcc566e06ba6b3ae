using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the campaign heroes (SwordHero, BowHero, Tank, Assassin, Witch) and the witch's summons
/// (Unit1, Unit2). It loads the hero's stats, keeps health and statuses, moves the hero under the
/// AI (isPlayerCom) or the player's joystick, and leaves the clips' combos and skills to the
/// subclass overrides. _UIGamePlay is null for the summons, so every HUD call is guarded here.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public SkeletonAnimation skeletonPlayer;

    public Rigidbody2D rigi;

    public GameObject _target;

    public UIGamePlayController _UIGamePlay;

    public HeroStat _StatHr;

    public HeroInfo _InfoHr;

    public SetDataHeroesGamePlay _dataHr;

    public Image clipHp, clipExpHero;

    public Text textHp;

    /// <summary>0 Sword, 1 Bow, 2 Tank, 3 Assassin, 4 Witch.</summary>
    public int idHr;

    /// <summary>The hero's slot in the HUD's team.</summary>
    public int idPos;

    /// <summary>0 plain attack, 1..3 the skill the AI picked (CheckSkill).</summary>
    public int typeAtk;

    /// <summary>Kiting direction of the ranged heroes: 0 left, 1 right.</summary>
    public int typeMove;

    public int countAttack, countAtkAfterSkill, perHP;

    /// <summary>Multiplier of the normal hits after the first one following a skill (halved by the callers).</summary>
    public int HsAtk = 2;

    public float distance, speed, curTime;

    /// <summary>Run clip speed factor.</summary>
    public float tscaleS = 1f;

    /// <summary>Move and attack speed multipliers from buffs (1 = none).</summary>
    public float iSpeed = 1f, iAtkSpeed = 1f;

    /// <summary>Attack speed factor from auras (BossSwamp sets 0.3).</summary>
    public float dAtkSpeed = 1f;

    /// <summary>Vertical part of the joystick, used by the blinks.</summary>
    public float UpandDown;

    public float armor, curHealth, hpMax;

    public bool isright, isDeath, isSnow, isManager, isAttack, isAttacking, isRun, isHurt, isComplete, chuyen, isBlink;

    public bool isPlayerCom = true;

    public bool isSkill1, isSkill2, isSkill3, isSkill11;

    /// <summary>True while the skill cools down.</summary>
    public bool coolingSkill1, coolingSkill2, coolingSkill3;

    public bool isSilent, isSock, isIce, isRope, isControl, isHowling, isCrazy, isGhost, isShield, isChallengeSkillPassive;

    private bool isSlow, isSlowAtk, isSlowIce, isWin, isMoveWave, isBombed, isPoison;

    private int countPoison, dmgPoison;

    private bool statsLoaded;

    private GameObject _bomb, _objBomb, _effControl;

    public virtual void Start()
    {
        skeletonPlayer.state.Complete += AnimationComplete;
        skeletonPlayer.state.Event += ActiveSkill;
        LoadStats();
        isComplete = true;
        ShowHp();
        CollectAllItems collect = GetComponent<CollectAllItems>();
        if (collect != null)
        {
            // The hero picks up loot for the HUD, with its own gold bonus.
            collect._UIGamePlay = _UIGamePlay;
            collect.percentGold = _dataHr.percentGold;
        }
        if (_UIGamePlay != null)
        {
            // The HUD's cooldown rows are cut by the hero's cooldown reduction.
            _UIGamePlay.SetMaxCoolDown(idHr, _StatHr.timecd);
        }
        SetAnim("idle", true, 1f);
    }

    /// <summary>
    /// The hero's stats, once: at Start, or earlier when the HUD applies a stage challenge to the
    /// hero it has just spawned (DesChallenge), so that Start keeps the cut.
    /// </summary>
    void LoadStats()
    {
        if (statsLoaded)
        {
            return;
        }
        statsLoaded = true;
        if (_dataHr == null)
        {
            _dataHr = GetComponent<SetDataHeroesGamePlay>();
        }
        _dataHr._UIGamePlay = _UIGamePlay;
        _dataHr.SetDataInfo(idHr);
        _StatHr = _dataHr._StatHr;
        _InfoHr = _dataHr._InfoHr;
        hpMax = _StatHr.hp;
        curHealth = hpMax;
        armor = _StatHr.armor;
        speed = _dataHr.speedTrust;
    }

    public virtual void Update()
    {
        if (isDeath || GameManager.isLose)
        {
            return;
        }
        curTime += Time.deltaTime;
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y);
        if (isWin || isMoveWave || isSnow || GameManager.NextWave || GameManager.isStop != 0)
        {
            return;
        }
        if (isPlayerCom)
        {
            if (_target == null || !_target.activeInHierarchy || IsDeadEnemy(_target) || (!isHowling && !GameManager.AllEnemies.Contains(_target)))
            {
                FindEnemy();
            }
            if (_target != null)
            {
                distance = Mathf.Abs(transform.position.x - _target.transform.position.x);
                Running();
                ShowAttackCom();
            }
            else if (!isAttacking && !isSkill1 && !isSkill2 && !isSkill3 && !isHurt && !isBlink)
            {
                Idle();
            }
        }
    }

    private static bool IsDeadEnemy(GameObject obj)
    {
        EnemyController enemy = obj.GetComponent<EnemyController>();
        return enemy != null && enemy.isDeath;
    }

    /// <summary>The nearest live enemy (ghosts only when nothing else is left).</summary>
    protected void FindEnemy()
    {
        _target = null;
        float best = float.MaxValue;
        foreach (GameObject obj in GameManager.AllEnemies)
        {
            if (obj == null || IsDeadEnemy(obj))
            {
                continue;
            }
            EnemyController enemy = obj.GetComponent<EnemyController>();
            float d = Vector2.Distance(transform.position, obj.transform.position) + (enemy != null && enemy.isGhost ? 10000f : 0f);
            if (d < best)
            {
                best = d;
                _target = obj;
            }
        }
    }

    protected void Idle()
    {
        rigi.velocity = Vector2.zero;
        SetAnim("idle", true, 1f);
    }

    public virtual void ShowAttackCom()
    {
    }

    public virtual void ShowAttackNormal()
    {
    }

    /// <summary>
    /// Walks onto the target's lane (within 0.2 vertically) and up to 1 unit from it, as the enemies
    /// do; the ranged heroes override this with their kiting.
    /// </summary>
    public virtual void Running()
    {
        if (isAttack || isAttacking || isHurt || isSock || isIce || isRope || isSkill1 || isSkill2 || isSkill3 || isBlink)
        {
            return;
        }
        float dx = _target.transform.position.x - transform.position.x;
        float dy = _target.transform.position.y - transform.position.y;
        float vx = distance > 1f ? Mathf.Sign(dx) * BaseSpeed() : 0f;
        float vy = Mathf.Abs(dy) > 0.2f ? Mathf.Sign(dy) * 0.55f * BaseSpeed() : 0f;
        if (vx == 0f && vy == 0f)
        {
            Idle();
            return;
        }
        rigi.velocity = new Vector2(vx, vy);
        isright = dx >= 0f;
        ApplyFlip();
        SetAnim("run", true, BaseSpeed() / speed * tscaleS);
    }

    public void SetAnim(string name, bool loop, float timeScale)
    {
        // A clip already playing is not restarted; CheckFinish returns to idle so the next attack
        // can play the same clip again.
        if (skeletonPlayer.AnimationName != name)
        {
            skeletonPlayer.state.SetAnimation(0, name, loop);
        }
        skeletonPlayer.timeScale = timeScale;
    }

    /// <summary>Move speed: base times buffs, halved by a slow, 0.7 in an ice aura.</summary>
    public float BaseSpeed()
    {
        float s = speed * iSpeed;
        if (isSlow)
        {
            s /= 2f;
        }
        if (isSlowIce)
        {
            s *= 0.7f;
        }
        return s;
    }

    /// <summary>Attack clip speed: the stat times buffs and auras, 0.8 while slowed.</summary>
    public float BaseAtkSpeed()
    {
        float s = _StatHr.atkSpeed * iAtkSpeed * dAtkSpeed;
        if (isSlowAtk || isSlowIce)
        {
            s *= 0.8f;
        }
        return s;
    }

    /// <summary>Faces the target (or the nearest enemy within 2 units when there is none).</summary>
    public void FlipHeroes()
    {
        if (_target == null)
        {
            FindEnemy();
            if (_target != null && Vector2.Distance(transform.position, _target.transform.position) > 2f)
            {
                _target = null;
            }
        }
        checkDirection();
    }

    public void checkDirection()
    {
        if (_target != null)
        {
            isright = _target.transform.position.x >= transform.position.x;
        }
        ApplyFlip();
    }

    /// <summary>The witch's art (and her summons') faces right; the others' faces left.</summary>
    private void ApplyFlip()
    {
        skeletonPlayer.skeleton.FlipX = idHr == 4 ? !isright : isright;
    }

    public void CheckFinish()
    {
        isAttack = false;
        isAttacking = false;
        isHurt = false;
        isSkill1 = false;
        isSkill2 = false;
        isSkill3 = false;
        isSkill11 = false;
        isBlink = false;
        chuyen = false;
        isComplete = true;
        if (!isDeath)
        {
            Idle();
        }
    }

    /// <summary>Under the AI, picks a learned skill that is ready (typeAtk 1..3), else a plain attack.</summary>
    public void CheckSkill()
    {
        typeAtk = 0;
        if (!isPlayerCom || isDeath)
        {
            return;
        }
        bool[] cooling = { coolingSkill1, coolingSkill2, coolingSkill3 };
        List<int> ready = new List<int>();
        for (int i = 0; i < 3; i++)
        {
            if (_InfoHr.lvlSk[i] > 0 && !cooling[i])
            {
                ready.Add(i + 1);
            }
        }
        if (ready.Count > 0)
        {
            typeAtk = ready[Random.Range(0, ready.Count)];
        }
    }

    public void checkLeaderUseSkill()
    {
        if (idHr == GameManager.heroesBattle[0])
        {
            EventManager.TriggerEvent("LeaderUseSkill", idHr);
        }
        EventManager.TriggerEvent("UseSkill", idHr);
    }

    public virtual void AnimationComplete(TrackEntry entry)
    {
        if (entry.Animation.Name != "idle" && entry.Animation.Name != "run")
        {
            if (entry.Animation.Name == "die")
            {
                Destroy(gameObject);
                return;
            }
            CheckFinish();
        }
    }

    /// <summary>The "chuyen" key of an attack clip opens the next combo step.</summary>
    public virtual void ActiveSkill(TrackEntry entry, Spine.Event e)
    {
        if (e.Data.Name == "chuyen")
        {
            chuyen = true;
            isComplete = false;
            countAttack++;
        }
    }

    /// <summary>Damages what stands in the w by h box ahead of the hero.</summary>
    public void HitEnemyBefore(int dmg, float w, float h, int isSk)
    {
        HitInBox(dmg, w, h, isSk, isright);
    }

    /// <summary>Damages what stands in the w by h box behind the hero.</summary>
    public void HitEnemyBehind(int dmg, float w, float h, int isSk)
    {
        HitInBox(dmg, w, h, isSk, !isright);
    }

    private void HitInBox(int dmg, float w, float h, int isSk, bool right)
    {
        foreach (Collider2D col in Physics2D.OverlapCircleAll(transform.position, w + h, ~0))
        {
            GameObject obj = col.gameObject;
            float dx = obj.transform.position.x - transform.position.x;
            if ((right ? dx < 0f : dx > 0f) || Mathf.Abs(dx) >= w || Mathf.Abs(obj.transform.position.y - transform.position.y) > h)
            {
                continue;
            }
            if (obj.CompareTag("Enemy"))
            {
                EnemyController enemy = obj.GetComponent<EnemyController>();
                if (enemy != null && !enemy.isDeath)
                {
                    enemy.get_hitPlayer(dmg, this, isSk, checkCrit(isSk), _dataHr.critDamage, checkPene(isSk), _StatHr.armorPene, false, (int)_dataHr.percentAtkAfter);
                }
            }
            else if (obj.CompareTag("Cot"))
            {
                obj.GetComponent<CotController>().getHit(dmg);
            }
            else if (obj.CompareTag("WhiteGhost"))
            {
                obj.GetComponent<WhiteGhost>().getHit();
            }
            else if (obj.CompareTag("Snow"))
            {
                obj.GetComponent<Snowman>().get_hit();
            }
        }
    }

    public bool checkCrit(int isSk)
    {
        return Random.Range(0f, 100f) < _StatHr.crit;
    }

    /// <summary>Armour penetration (halves the enemy's armour) rolls the hero's armorPene percent.</summary>
    public bool checkPene(int isSk)
    {
        return Random.Range(0f, 100f) < _StatHr.armorPene;
    }

    /// <summary>
    /// A hit: dodge, then the hero's reductions (crit, melee or ranged, boss), armour for plain hits
    /// or anti-magic for skill hits (isSk above 0), at least 1. isSkill is the attacker's crit roll,
    /// isCrit a big hit that always makes the hero flinch, isTarget a melee hit.
    /// </summary>
    public virtual void get_hit(int damage, GameObject _Object, bool isSkill = false, int isSk = 0, bool isCrit = false, bool isTarget = true, bool _isHurt = true, bool isEff = false)
    {
        if (isDeath || isShield)
        {
            return;
        }
        if (!isEff && Random.Range(0f, 100f) < _StatHr.dodge)
        {
            ShowText("EffGP/Miss", 0);
            return;
        }
        float dmg = damage;
        if (isSkill)
        {
            dmg = dmg * 1.5f * _dataHr.percentReduceCritDmg / 100f;
        }
        dmg = dmg * (isTarget ? _dataHr.percentReduceMeleeDmg : _dataHr.percentReduceRangeDmg) / 100f;
        if (_Object != null && _Object.GetComponent<EnemyController>() != null && _Object.GetComponent<EnemyController>().isBoss)
        {
            dmg = dmg * _dataHr.percentReduceBossDmg / 100f;
        }
        dmg = dmg * _dataHr.percentReceive / 100f;
        if (isSk == 0)
        {
            // The same armour curve as the enemies': 100 against 50 armour gives 90.
            dmg = (int)(dmg * (dmg / (dmg + armor * 0.2f)));
        }
        else
        {
            dmg = (int)(dmg - dmg * _StatHr.antiMagic / 100f);
        }
        if (dmg < 1f)
        {
            dmg = 1f;
        }
        LoseHealth(dmg, isSkill);
        if (isDeath)
        {
            return;
        }
        if (!isAttacking && !isSkill1 && !isSkill2 && !isSkill3 && !isBlink && !isSock && !isIce && !isRope && (isCrit || (_isHurt && Random.Range(0f, 100f) < _dataHr.percentHurt)))
        {
            Hurt(_Object);
        }
    }

    private void LoseHealth(float dmg, bool isCr)
    {
        curHealth -= dmg;
        ShowText(isCr ? "EffGP/BloodCritHero" : "EffGP/BloodHero", (int)dmg);
        if (curHealth <= 0f)
        {
            curHealth = 0f;
            Die();
        }
        ShowHp();
    }

    private void ShowText(string path, int value)
    {
        GameObject text = Instantiate(Resources.Load(path), transform.position + new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(0.7f, 1f)), Quaternion.identity) as GameObject;
        if (text.GetComponent<TextmeshBlood>() != null)
        {
            text.GetComponent<TextmeshBlood>().SetValue(value);
        }
        Destroy(text, 0.5f);
    }

    private void ShowHp()
    {
        if (clipHp != null)
        {
            clipHp.fillAmount = curHealth / hpMax;
        }
        if (textHp != null)
        {
            textHp.text = (int)curHealth + "/" + (int)hpMax;
        }
    }

    /// <summary>
    /// Death leaves GameManager.AllHeroes; the HUD counts the lost health, hands control on if this
    /// hero was controlled, and the last death loses the stage.
    /// </summary>
    private void Die()
    {
        isDeath = true;
        rigi.velocity = Vector2.zero;
        CancelInvoke();
        GetComponent<BoxCollider2D>().enabled = false;
        SetAnim("die", false, 1f);
        MasterAudio.FireCustomEvent("HeroDie", transform);
        GameManager.AllHeroes.Remove(gameObject);
        EventManager.TriggerEvent("HeroDie", idHr);
        if (_UIGamePlay != null)
        {
            _UIGamePlay.AddHpMax(hpMax);
            if (GameManager.AllHeroes.Count == 0)
            {
                _UIGamePlay.Lose(2f);
            }
            else if (isManager)
            {
                _UIGamePlay.ChangeControl();
            }
        }
    }

    public virtual void Hurt(GameObject Object)
    {
        isHurt = true;
        isAttack = false;
        isAttacking = false;
        rigi.velocity = Vector2.zero;
        SetAnim("hit", false, 1f);
    }

    /// <summary>Bound in place: type 0 a trap's root, type 1 an enemy rope arrow.</summary>
    public virtual void Rope(float _time, int type)
    {
        if (!isDeath && !isRope)
        {
            isRope = true;
            isAttack = false;
            isAttacking = false;
            Idle();
            Effect(type == 0 ? "EffGP/EffRope" : "EffGP/EffRopeBow", new Vector3(0f, 0.1f, 0f), _time);
            Invoke("EndRope", _time);
        }
    }

    private void EndRope()
    {
        isRope = false;
    }

    private void Effect(string path, Vector3 local, float _time)
    {
        GameObject eff = Instantiate(Resources.Load(path)) as GameObject;
        eff.transform.SetParent(transform);
        eff.transform.localPosition = local;
        Destroy(eff, _time);
    }

    public virtual void OnclickBlink()
    {
        if (!isDeath && !isSkill1 && !isSkill2 && !isSkill3 && !isAttacking && !isRope && !isIce && !isSock && !isSilent && !isControl && !isHowling && !isSnow)
        {
            rigi.velocity = Vector2.zero;
            isBlink = true;
            SetAnim("blink", false, 1f);
            if (_UIGamePlay != null)
            {
                _UIGamePlay.CooldownBlink();
            }
            EventManager.TriggerEvent("NeverBlink", 0);
        }
    }

    public virtual void UseSkill1()
    {
        if (!isSkill2 && !isSkill3 && !coolingSkill1 && CanCast())
        {
            CastSkill(0);
            isSkill1 = true;
            coolingSkill1 = true;
        }
    }

    public virtual void UseSkill2()
    {
        if (!isSkill1 && !isSkill3 && !coolingSkill2 && CanCast())
        {
            CastSkill(1);
            isSkill2 = true;
            coolingSkill2 = true;
        }
    }

    public virtual void UseSkill3()
    {
        if (!isSkill1 && !isSkill2 && !coolingSkill3 && CanCast())
        {
            CastSkill(2);
            isSkill3 = true;
            coolingSkill3 = true;
        }
    }

    private bool CanCast()
    {
        return !isDeath && !isSock && !isIce && !isSilent && !isControl && !isBlink && !isHurt && !isSnow;
    }

    private void CastSkill(int id)
    {
        rigi.velocity = Vector2.zero;
        countAtkAfterSkill = 0;
        SetAnim("skill" + (id + 1), false, 1.1f);
        checkLeaderUseSkill();
        if (_UIGamePlay != null)
        {
            _UIGamePlay.SetNumberCoolDown(id, idHr, idPos);
        }
    }

    /// <summary>Life steal on a plain hit: percentLifeSteal of the attack.</summary>
    public void StealHp()
    {
        if (_dataHr.percentLifeSteal > 0)
        {
            BuffHP((int)(_StatHr.attack * _dataHr.percentLifeSteal / 100), false);
        }
    }

    /// <summary>A marked kill cuts the assassin's running cooldowns (the HUD keeps them).</summary>
    public void CoolDownSkill()
    {
        if (_UIGamePlay != null)
        {
            _UIGamePlay.DesSkillCooldown(idPos);
        }
    }

    /// <summary>The knight's skill2: heals hp and raises armour by percent for 5 seconds.</summary>
    public void IncreaseArmorKnight(float hp, int percent)
    {
        BuffHP((int)hp, true);
        int add = (int)(armor * percent / 100);
        armor += add;
        StartCoroutine(EndIncreaseArmor(add));
    }

    private IEnumerator EndIncreaseArmor(int add)
    {
        yield return new WaitForSeconds(5f);
        armor -= add;
    }

    /// <summary>Halves move speed for _time seconds; a running slow is extended.</summary>
    public void Slow(float _time)
    {
        if (!isDeath)
        {
            isSlow = true;
            CancelInvoke("EndSlow");
            Invoke("EndSlow", _time);
        }
    }

    private void EndSlow()
    {
        isSlow = false;
    }

    public void SlowAtkSpeed(float _time)
    {
        if (!isDeath)
        {
            isSlowAtk = true;
            CancelInvoke("EndSlowAtkSpeed");
            Invoke("EndSlowAtkSpeed", _time);
        }
    }

    private void EndSlowAtkSpeed()
    {
        isSlowAtk = false;
    }

    /// <summary>Stunned: no moving, attacking or casting for _time seconds.</summary>
    public void Sock(float _time)
    {
        if (!isDeath && !isSock)
        {
            isSock = true;
            isAttack = false;
            isAttacking = false;
            Idle();
            Effect("EffGP/EffSock", new Vector3(0f, 1.2f, -0.3f), _time);
            Invoke("EndSock", _time);
        }
    }

    private void EndSock()
    {
        isSock = false;
    }

    /// <summary>Poison takes percent of max health over _time seconds, one tick a second.</summary>
    public void Poison(float _time, int percent)
    {
        if (!isDeath && !isPoison)
        {
            isPoison = true;
            countPoison = (int)_time;
            dmgPoison = Mathf.Max(1, (int)(hpMax * percent / 100f / countPoison));
            Invoke("PoisonTick", 1f);
        }
    }

    private void PoisonTick()
    {
        if (isDeath)
        {
            return;
        }
        LoseHealth(dmgPoison, false);
        countPoison--;
        if (countPoison > 0)
        {
            Invoke("PoisonTick", 1f);
        }
        else
        {
            isPoison = false;
        }
    }

    /// <summary>Inside an ice monster's aura the hero moves at 0.7 and attacks at 0.8.</summary>
    public void SlowIce()
    {
        isSlowIce = true;
    }

    public void EndSlowIce()
    {
        isSlowIce = false;
    }

    /// <summary>
    /// An enemy bomb arrow: after 2 seconds it explodes for 15% of this hero's max health, and 80%
    /// of that hits the other heroes within 1.8 units.
    /// </summary>
    public void Bomb(GameObject _object)
    {
        if (!isBombed && !isDeath)
        {
            isBombed = true;
            _objBomb = _object;
            _bomb = Instantiate(Resources.Load("EffGP/EffBombBow"), transform.position, Quaternion.identity) as GameObject;
            _bomb.transform.SetParent(transform);
            _bomb.transform.localPosition = new Vector3(0f, 0.3f, -0.5f);
            Invoke("BombExplode", 2f);
        }
    }

    private void BombExplode()
    {
        isBombed = false;
        _bomb.GetComponent<ShieldController>().Explode();
        int dmg = (int)(hpMax * 15f / 100f);
        foreach (GameObject hero in GameManager.AllHeroes.ToArray())
        {
            if (hero != gameObject && Vector2.Distance(transform.position, hero.transform.position) < 1.8f)
            {
                hero.GetComponent<PlayerController>().get_hit(dmg * 80 / 100, _objBomb, false, 1, false, false, false, true);
            }
        }
        get_hit(dmg, _objBomb, false, 1, false, false, false, true);
    }

    /// <summary>A taunt: the hero must fight tar for 3 seconds, under the AI even if controlled.</summary>
    public void ChangeTarget(GameObject tar)
    {
        if (!isDeath)
        {
            _target = tar;
            isHowling = true;
            isPlayerCom = true;
            CancelInvoke("EndHowling");
            Invoke("EndHowling", 3f);
        }
    }

    private void EndHowling()
    {
        isHowling = false;
        if (isManager && _UIGamePlay != null)
        {
            _UIGamePlay.EndHowling();
        }
    }

    /// <summary>A snowman's blast freezes the hero until TapBigSnowman frees it (EndIce).</summary>
    public void TriggerSnowMan()
    {
        if (!isDeath && !isSnow)
        {
            isSnow = true;
            isIce = true;
            isAttack = false;
            isAttacking = false;
            rigi.velocity = Vector2.zero;
            SetAnim("idle", true, 0f);
            // The ice is a big snowman (type 1) over the hero: tapped or hit to pieces, it frees it.
            GameObject ice = Instantiate(Resources.Load("EnemyOther/BigSnowman"), transform.position, Quaternion.identity) as GameObject;
            ice.GetComponent<Snowman>()._PlayerIsSnow = gameObject;
            GameManager.AllEnemies.Add(ice);
        }
    }

    public void EndIce()
    {
        if (isSnow)
        {
            isSnow = false;
            isIce = false;
            if (!isDeath)
            {
                Idle();
                skeletonPlayer.timeScale = 1f;
            }
        }
    }

    /// <summary>Walks to the next wave's place (pos is local to the land), then tells the HUD it arrived.</summary>
    public void CheckMoveWave(Vector3 pos)
    {
        isMoveWave = true;
        isWin = false;
        _target = null;
        CheckFinish();
        rigi.velocity = Vector2.zero;
        isright = pos.x >= transform.localPosition.x;
        ApplyFlip();
        SetAnim("run", true, tscaleS);
        transform.DOLocalMove(pos, Mathf.Max(speed, 1f)).SetSpeedBased(true).SetEase(Ease.Linear).OnComplete(EndMoveWave);
    }

    private void EndMoveWave()
    {
        Idle();
        if (_UIGamePlay != null)
        {
            _UIGamePlay.InstanceWave();
        }
    }

    /// <summary>The next wave is in: the AI fights again.</summary>
    public void Continue()
    {
        isMoveWave = false;
        isWin = false;
    }

    /// <summary>Type 0: the wave is cleared, wait idle; type 1: the stage is won.</summary>
    public void Win(int type)
    {
        isWin = true;
        _target = null;
        rigi.velocity = Vector2.zero;
        isAttack = false;
        isAttacking = false;
        SetAnim(type == 1 ? "victory" : "idle", true, 1f);
    }

    /// <summary>Marks this hero as the controlled one; the others go back to the AI.</summary>
    public void ShowEffControl()
    {
        foreach (GameObject hero in GameManager.AllHeroes)
        {
            PlayerController other = hero.GetComponent<PlayerController>();
            if (other != this)
            {
                other.isManager = false;
                other.isPlayerCom = true;
            }
        }
        if (_effControl == null)
        {
            _effControl = Instantiate(Resources.Load("EffGP/EffControl")) as GameObject;
            _effControl.transform.SetParent(transform);
            _effControl.transform.localPosition = Vector3.zero;
        }
        foreach (GameObject hero in GameManager.AllHeroes)
        {
            PlayerController other = hero.GetComponent<PlayerController>();
            if (other._effControl != null)
            {
                other._effControl.SetActive(other.isManager);
            }
        }
    }

    /// <summary>
    /// Experience from a kill, raised by percentExp; a level takes 100 times the level in
    /// experience. A level up refreshes the HUD's levels.
    /// </summary>
    public void SetExpKillEnemy(int exp)
    {
        int gain = exp + (int)(exp * _dataHr.percentExp / 100);
        GameManager.expHero[idHr] += gain;
        bool up = false;
        while (GameManager.expHero[idHr] >= 100 * GameManager.levelHero[idHr])
        {
            GameManager.expHero[idHr] -= 100 * GameManager.levelHero[idHr];
            GameManager.levelHero[idHr]++;
            up = true;
        }
        if (clipExpHero != null)
        {
            clipExpHero.fillAmount = (float)GameManager.expHero[idHr] / (100 * GameManager.levelHero[idHr]);
        }
        if (up && _UIGamePlay != null)
        {
            _UIGamePlay.SetTextLevel();
        }
    }

    public void BuffHP(int hp, bool isShow)
    {
        if (isDeath)
        {
            return;
        }
        curHealth = Mathf.Min(hpMax, curHealth + hp);
        if (isShow)
        {
            Effect("EffGP/EffBuffHp", Vector3.zero, 1f);
        }
        ShowHp();
    }

    /// <summary>Heals percent of max health: type 0 between waves, type 1 from a potion or rune.</summary>
    public void BuffPercent(int percent, int type)
    {
        BuffHP((int)(hpMax * percent / 100f), type == 1);
    }

    /// <summary>A ghost's rune: 0 heals 20%, 1 doubles attack speed, 2 doubles move speed, each for 10 s.</summary>
    public void BuffRune(int idRune)
    {
        switch (idRune)
        {
            case 0:
                BuffPercent(20, 1);
                break;
            case 1:
                iAtkSpeed = 2f;
                CancelInvoke("EndRune");
                Invoke("EndRune", 10f);
                break;
            case 2:
                iSpeed = 2f;
                CancelInvoke("EndRune");
                Invoke("EndRune", 10f);
                break;
        }
    }

    private void EndRune()
    {
        iAtkSpeed = 1f;
        iSpeed = 1f;
    }

    /// <summary>
    /// A stage challenge lowers a stat by percentDes: 0 health, 1 attack, 2 armour, 3 attack speed,
    /// 4 move speed, 5 crit, 6 dodge, 7 anti-magic, 8 crit damage, 9 turns the passives off, 10 life
    /// steal.
    /// </summary>
    public void DesChallenge(int percentDes, int typeChallenge)
    {
        LoadStats();
        switch (typeChallenge)
        {
            case 0:
                hpMax = (int)(hpMax - hpMax * percentDes / 100);
                curHealth = Mathf.Min(curHealth, hpMax);
                ShowHp();
                break;
            case 1:
                _StatHr.attack = _StatHr.attack - _StatHr.attack * percentDes / 100;
                break;
            case 2:
                armor = (int)(armor - armor * percentDes / 100);
                break;
            case 3:
                _StatHr.atkSpeed -= _StatHr.atkSpeed * percentDes / 100;
                break;
            case 4:
                speed -= speed * percentDes / 100;
                break;
            case 5:
                _StatHr.crit = Mathf.Max(0, _StatHr.crit - percentDes);
                break;
            case 6:
                _StatHr.dodge = Mathf.Max(0, _StatHr.dodge - percentDes);
                break;
            case 7:
                _StatHr.antiMagic = Mathf.Max(0, _StatHr.antiMagic - percentDes);
                break;
            case 8:
                _dataHr.critDamage -= percentDes;
                break;
            case 9:
                isChallengeSkillPassive = true;
                break;
            case 10:
                _dataHr.percentLifeSteal = Mathf.Max(0, _dataHr.percentLifeSteal - percentDes);
                break;
        }
    }

    /// <summary>The wave challenge: each cleared wave costs 10% of max health, never the last point.</summary>
    public void DesHpChallengePerWave()
    {
        curHealth = Mathf.Max(1f, curHealth - hpMax / 10f);
        ShowHp();
    }

    /// <summary>The attack button: a plain attack (the subclass's combo) when the hero is free.</summary>
    public void OnclickAttack()
    {
        if (!isDeath && !isSock && !isIce && !isRope && !isSnow && !isSkill1 && !isSkill2 && !isSkill3 && !isBlink && !isHurt)
        {
            typeAtk = 0;
            ShowAttackNormal();
        }
    }

    /// <summary>The joystick moves the hero within the field (x ±5.5, y -4.5..1.4) and turns it.</summary>
    public void OnMoveJoy(Vector2 dir)
    {
        if (isDeath || isAttacking || isSock || isIce || isRope || isSnow || isHurt || isBlink || isSkill1 || isSkill2 || isSkill3)
        {
            return;
        }
        Vector2 d = dir.normalized;
        UpandDown = d.y * 1.5f;
        if (Mathf.Abs(d.x) > 0.01f)
        {
            isright = d.x > 0f;
            ApplyFlip();
        }
        Vector2 v = d * BaseSpeed();
        Vector3 p = transform.position;
        if ((p.x >= 5.5f && v.x > 0f) || (p.x <= -5.5f && v.x < 0f))
        {
            v.x = 0f;
        }
        if ((p.y >= 1.4f && v.y > 0f) || (p.y <= -4.5f && v.y < 0f))
        {
            v.y = 0f;
        }
        rigi.velocity = v;
        SetAnim("run", true, BaseSpeed() / speed * tscaleS);
    }

    public void OnStopPlayer()
    {
        UpandDown = 0f;
        if (!isDeath && !isAttacking && !isSkill1 && !isSkill2 && !isSkill3 && !isBlink && !isHurt)
        {
            Idle();
        }
        else
        {
            rigi.velocity = Vector2.zero;
        }
    }
}
