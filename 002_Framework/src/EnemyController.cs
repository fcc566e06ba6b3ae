/*
 * Runs one enemy in a side-on battle. Each frame Update picks or keeps a hero target, walks into
 * that hero's lane and range, and plays a Spine attack; when the attack animation completes, the
 * cooldown restarts. Hero damage enters through get_hitPlayer, which applies armour or magic
 * resistance, updates the boss bar and floating numbers, and on death fires events, rolls drops
 * and plays the die animation whose completion removes the object. Crowd-control calls set flags
 * and change speed, and Invoke or coroutines undo them, always deriving speed from baseSpeed.
 * Subclasses hook in through the virtual methods and the ActiveSkill Spine event.
 */
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class EnemyController : MonoBehaviour
{
	[SerializeField]
	public SkeletonAnimation skeletonEnemy;

	[SerializeField]
	public Rigidbody2D rigi;

	public Image clipHpBig;

	public Image clipAfterBig;

	/// <summary>
	/// Destination of the current wander, set by randomPoint; z mirrors y like the enemy's own
	/// position.
	/// </summary>
	protected Vector3 pointTarget;

	public float speed = 1.5f;

	protected GameObject _target;

	protected GameObject _mark;

	public GameObject systemBlood;

	public GameObject bloodCrit;

	public GameObject effHit;

	public GameObject effHit2;

	public GameObject effHitFinal;

	private GameObject _bomb;

	private PlayerController _bombSource;

	private PlayerController _fireSource;

	public Transform pointText;

	public float hpMaxEnemy;

	public float curHpEnemy;

	protected float armor;

	protected float curArmor;

	protected float baseSpeed;

	/// <summary>
	/// Seconds since the last attack animation finished. Starting at 6 lets an enemy whose TimeAtk
	/// is 6 or less swing as soon as it first lines up.
	/// </summary>
	protected float curTime = 6f;

	/// <summary>
	/// Seconds since the last retarget in get_hitPlayer; a hit switches target only after more than
	/// 4.
	/// </summary>
	protected float timeChangeTarget;

	protected float timeAtk;

	/// <summary>
	/// Percent chance, after a plain "attack" completes, of wandering to a random point instead of
	/// pressing on.
	/// </summary>
	protected float percentRun;

	/// <summary>
	/// Horizontal-only distance to the target, refreshed in Update before Enemy runs.
	/// </summary>
	protected float distance;

	public float distanceAttack;

	private float pointx;

	private float pointy;

	public int typeEnemy;

	public int lvEnemy;

	protected int damageEnemy;

	private int countFire;

	protected int idHrKill;

	public bool notRune;

	public bool isRun;

	public bool isBoss;

	public bool isDeath;

	/// <summary>
	/// Set while the enemy stands lined up in range. isAttacking is set only once the attack
	/// animation has started; Finish clears both.
	/// </summary>
	protected bool isattack;

	protected bool isAttacking;

	public bool isRight;

	protected bool isHurt;

	protected bool isMove;

	protected bool isCrazy;

	protected bool isSpecial;

	protected bool isUltimate;

	protected bool isRope;

	protected bool isMoveStart;

	protected bool isHowling;

	public bool isHaveSpeed;

	public bool isMark;

	public bool isGhost;

	/// <summary>
	/// True from Bomb until BombExplode, so a second bomb cannot stack.
	/// </summary>
	protected bool isbombEx;

	protected bool isFire;

	public bool isChild;

	public EnemiesStat _statEnemy;

	private Tween _tween;

	private Tween _tween2;

	private float _size;

	/// <summary>
	/// Fill of the trailing boss bar, tweened toward the real bar by ShowClipHpAndTextBlood.
	/// </summary>
	private float _HpBig;

	private int _dmgBomb;

	private bool isSlow;

	protected bool isSock;

	private int _dmgFire;

	private float _timeFire;

	public virtual void Start()
	{
		// Spawned outside the ±6 play band, the enemy first walks in under RunWhenGoOutCamera
		// before normal AI starts.
		if (transform.position.x <= -6f || transform.position.x >= 6f)
		{
			isMoveStart = true;
		}
		// Both Spine callbacks drive the attack cycle, death removal and subclass skills, so they
		// must be attached before any animation can finish.
		skeletonEnemy.state.Complete += AnimationComplete;
		skeletonEnemy.state.Event += ActiveSkill;
		SetDataEnemy();
	}

	private void SetDataEnemy()
	{
		_statEnemy = DataController.GetStatEnemiesByID(typeEnemy);
		timeAtk = _statEnemy.TimeAtk;
		percentRun = _statEnemy.percentMove;
		// Stats grow linearly from level 1, scaled by the difficulty's int value. Example: curHP
		// 100, iHP 20, difficulty 1, level 3 gives 100 + (20 + 10) * 2 = 160. Difficulty adds 10
		// per level to HP but only 1 per level to attack and armour.
		hpMaxEnemy = (int)(_statEnemy.curHP + (_statEnemy.iHP + 10 * (int)GameManager.key_EasyHardHelll) * (lvEnemy - 1));
		damageEnemy = (int)(_statEnemy.curAtk + (_statEnemy.iAtk + (int)GameManager.key_EasyHardHelll) * (lvEnemy - 1));
		armor = (int)(_statEnemy.curArmor + (_statEnemy.iArmor + (int)GameManager.key_EasyHardHelll) * (lvEnemy - 1));
		curArmor = armor;
		curHpEnemy = hpMaxEnemy;
		// The unslowed speed. Every effect that ends restores speed from this value, so it must be
		// captured before any slow or stun changes speed.
		baseSpeed = speed;
	}

	public virtual void Update()
	{
		if (GameManager.isStop == 2)
		{
			// Destroy is deferred to the end of the frame, so the rest of this Update still runs
			// once.
			Object.Destroy(gameObject);
		}
		if (!isDeath && !GameManager.isLose && GameManager.isStop != 1)
		{
			curTime += Time.deltaTime;
			timeChangeTarget += Time.deltaTime;
			// Copies y into z so depth follows vertical position on screen.
			transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y);
			if (!isMoveStart)
			{
				if (_target == null)
				{
					FindPlayer();
				}
				else
				{
					distance = Mathf.Abs(transform.position.x - _target.transform.position.x);
					if (!isRope)
					{
						Enemy();
					}
					else
					{
						Idle();
					}
					// Snowed or dead targets, or none left by a search in Enemy, are dropped and
					// attack state is cleared, so FindPlayer runs on the next frame.
					if (_target == null || _target.GetComponent<PlayerController>().isSnow || _target.GetComponent<PlayerController>().isDeath)
					{
						_target = null;
						Finish();
					}
				}
			}
			else
			{
				RunWhenGoOutCamera();
			}
			if (!isSpecial)
			{
				// Outside the ±6 band the enemy switches back to walking in. Special skills are
				// exempt, so they can carry the enemy past the edge.
				if (!(transform.position.x < 6f))
				{
					isMoveStart = true;
				}
				else if (!(transform.position.x > -6f))
				{
					isMoveStart = true;
				}
				else
				{
					isMoveStart = false;
				}
			}
		}
		else if (GameManager.isLose && !isAttacking)
		{
			// On a loss every idle enemy celebrates, except type 28, which only stops.
			if (typeEnemy != 28)
			{
				SetAnimEnemy("victory", true);
			}
			rigi.velocity = Vector2.zero;
		}
		else if (GameManager.isStop == 1)
		{
			SetAnimEnemy("idle", true);
		}
	}

	public virtual void RunWhenGoOutCamera()
	{
		SetAnimEnemy("run", true);
		// Only pushes when beyond ±5.6. Once x is back inside ±6, Update clears isMoveStart and
		// the chase logic takes over; FlipX true faces right.
		if (transform.position.x > 5.6f)
		{
			rigi.velocity = -Vector2.right * speed;
			skeletonEnemy.skeleton.FlipX = false;
		}
		else if (transform.position.x < -5.6f)
		{
			rigi.velocity = Vector2.right * speed;
			skeletonEnemy.skeleton.FlipX = true;
		}
	}

	protected void Idle()
	{
		rigi.velocity = Vector2.zero;
		if (isCrazy)
		{
			SetAnimEnemy("idleagry", true);
		}
		else
		{
			SetAnimEnemy("idle", true);
		}
	}

	public virtual void Enemy()
	{
		// When not wandering, the enemy chases and then tries to attack. While wandering during
		// the cooldown it walks to pointTarget, and the wander ends once the cooldown is over.
		if (!isMove)
		{
			Running();
			Attack();
		}
		else if (curTime < timeAtk)
		{
			MoveToPoint();
		}
		else
		{
			isMove = false;
		}
	}

	protected void MoveToPoint()
	{
		// Moves the transform directly rather than the rigidbody. Hurt or stunned enemies freeze
		// but keep the point.
		float pointDistance = Vector2.Distance(transform.position, pointTarget);
		if (pointDistance > 0.1f)
		{
			if (!isHurt && !isSock)
			{
				transform.position = Vector3.MoveTowards(transform.position, pointTarget, speed * Time.deltaTime);
				AnimRun();
				if (transform.position.x < pointTarget.x)
				{
					skeletonEnemy.skeleton.FlipX = true;
				}
				else
				{
					skeletonEnemy.skeleton.FlipX = false;
				}
			}
		}
		else if (distance <= 1.8f)
		{
			randomPoint();
			isMove = true;
		}
		else
		{
			isMove = false;
		}
	}

	public virtual void Running()
	{
		// No chase during an attack, a flinch or a stun. Calm enemies wait idle until the cooldown
		// ends, while crazy or taunted ones chase at once.
		if (!isattack && !isAttacking && !isHurt && !isSock)
		{
			if (!isCrazy && !isHowling)
			{
				if (curTime >= timeAtk && _target != null)
				{
					Run();
				}
				else
				{
					Idle();
				}
			}
			else
			{
				Run();
			}
		}
	}

	protected void Run()
	{
		// Type 0 means the target is to the right, so velocity is positive.
		if (transform.position.x < _target.transform.position.x)
		{
			checkUpdown(0);
		}
		else
		{
			checkUpdown(1);
		}
		AnimRun();
	}

	protected void AnimRun()
	{
		if (isCrazy)
		{
			SetAnimEnemy("runagry", true);
		}
		else
		{
			SetAnimEnemy("run", true);
		}
	}

	protected void checkUpdown(int type)
	{
		float spd;
		int sign;
		if (type == 0)
		{
			spd = speed;
			sign = 1;
		}
		else
		{
			spd = 0f - speed;
			sign = -1;
		}
		// Within 0.2 vertically counts as the same lane, and the enemy walks purely horizontally;
		// otherwise checkConditionMove adds a vertical component.
		if (transform.position.y < _target.transform.position.y)
		{
			if (Mathf.Abs(transform.position.y - _target.transform.position.y) > 0.2f)
			{
				checkConditionMove(0.55f, spd, sign, type);
				return;
			}
		}
		else if (transform.position.y > _target.transform.position.y && Mathf.Abs(transform.position.y - _target.transform.position.y) > 0.2f)
		{
			checkConditionMove(-0.55f, spd, sign, type);
			return;
		}
		rigi.velocity = Vector2.right * spd;
		FlipType(type);
	}

	private void checkConditionMove(float numberY, float spd, int sign, int _type)
	{
		// In attack range but off the lane, or very close near a screen edge, the enemy moves only
		// vertically. Closer than 0.8 elsewhere, it backs away and faces its walk direction;
		// otherwise it closes in diagonally. The vertical part is always 0.55 * speed toward the
		// target's y, since sign carries the sign of spd.
		if ((distance < distanceAttack && distance > 0.8f) || (distance < 0.8f && (transform.position.x > 5f || transform.position.x < -5f)))
		{
			rigi.velocity = new Vector2(0f, numberY * speed);
			FlipType(_type);
		}
		else if (distance <= 0.8f)
		{
			rigi.velocity = new Vector2(-0.6f, numberY * sign) * spd;
			FlipType2(_type);
		}
		else
		{
			rigi.velocity = new Vector2(0.6f, numberY * sign) * spd;
			FlipType(_type);
		}
	}

	public virtual void Attack()
	{
		// Lined up means horizontal distance under distanceAttack and a vertical gap of at most
		// 0.2; it stops the body and waits for the cooldown.
		if (distance < distanceAttack && _target != null)
		{
			if (Mathf.Abs(transform.position.y - _target.transform.position.y) <= 0.2f && !isHurt && !isSock)
			{
				isattack = true;
				rigi.velocity = Vector2.zero;
				// Facing is updated only before the swing starts, so the enemy doesn't turn
				// mid-attack.
				if (!isAttacking)
				{
					FlipEnemy();
				}
				if (curTime >= timeAtk)
				{
					isAttacking = true;
					SetAnimEnemy("attack", false);
				}
				else if (curTime < timeAtk)
				{
					SetAnimEnemy("idle", true);
				}
			}
		}
		// Leaving range clears the attack flags only if no swing is playing; a running swing
		// finishes and Finish clears them instead.
		if (_target != null && (distance >= distanceAttack || Mathf.Abs(transform.position.y - _target.transform.position.y) > 0.2f) && !isAttacking)
		{
			isattack = false;
			isAttacking = false;
		}
	}

	protected void SetAnimEnemy(string name, bool loop = false)
	{
		// Calling this every frame with the current name does nothing, so looping animations
		// aren't restarted. The same call also cannot restart a one-shot that is still current.
		if (skeletonEnemy.AnimationName != name)
		{
			skeletonEnemy.state.SetAnimation(0, name, loop);
		}
	}

	public virtual void AnimationComplete(TrackEntry entry)
	{
		// Looping animations never end a state. Every other completion, including hit animations,
		// reaches Finish, which clears isHurt.
		if (!(entry.Animation.Name == "run") && !(entry.Animation.Name == "idle") && !(entry.Animation.Name == "idleagry") && !(entry.Animation.Name == "runagry"))
		{
			if (entry.Animation.Name == "attack" || entry.Animation.Name == "attackagry")
			{
				// The cooldown restarts from the end of the swing, not its start. Only the plain
				// "attack" can trigger a wander, and never while taunted.
				curTime = 0f;
				if (!isHowling && entry.Animation.Name == "attack" && UnityEngine.Random.Range(0f, 100f) < percentRun)
				{
					randomPoint();
					isMove = true;
				}
			}
			else if (entry.Animation.Name == "die1" || entry.Animation.Name == "die2")
			{
				AfterDie();
			}
			Finish();
		}
	}

	public virtual void checkEventDie()
	{
	}

	protected void AfterDie()
	{
		// Removes itself from the shared enemy list before reporting the killing hero id stored at
		// death, then destroys itself.
		GameManager.AllEnemies.Remove(gameObject);
		EventManager.TriggerEvent("EnemyKiller", idHrKill, 1);
		Object.Destroy(gameObject);
	}

	/// <summary>
	/// Clears the attack and flinch state and stops the body; it is used after every non-loop
	/// animation, on target loss and on stun ends.
	/// </summary>
	private void Finish()
	{
		isattack = false;
		isAttacking = false;
		isHurt = false;
		rigi.velocity = Vector2.zero;
	}

	public virtual void ActiveSkill(TrackEntry entry, Spine.Event e)
	{
	}

	public float Size
	{
		get
		{
			return _size;
		}
		set
		{
			_size = value;
		}
	}

	public float HPBig
	{
		get
		{
			return _HpBig;
		}
		set
		{
			_HpBig = value;
			clipAfterBig.fillAmount = _HpBig;
		}
	}

	public void Miss()
	{
		// The number floats up 0.8 over 0.5 s and is destroyed when the move ends.
		GameObject miss = Object.Instantiate(Resources.Load("EffGP/Miss"), transform.position + new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), UnityEngine.Random.Range(0.5f, 0.8f)), Quaternion.identity) as GameObject;
		miss.transform.DOMoveY(miss.transform.position.y + 0.8f, 0.5f).SetEase(Ease.Linear);
		Object.Destroy(miss, 0.5f);
	}

	public bool checkCrit()
	{
		bool result = false;
		// curCrit is a percent chance, for example 12 means a roll below 12 out of 100.
		if (UnityEngine.Random.Range(0f, 100f) < _statEnemy.curCrit)
		{
			result = true;
		}
		return result;
	}

	public void getHitWhiteGhost(Vector3 pos)
	{
		// Takes 1% of max HP, truncated, ignoring armour. Example: hpMax 250 takes 2. Type -1
		// makes ShowClipHpAndTextBlood spawn effHitFinal.
		int damage = (int)(hpMaxEnemy / 100f);
		curHpEnemy -= damage;
		ShowClipHpAndTextBlood(damage, isCr: false, pos, -1, _isEf: false);
	}

	public virtual void get_hitPlayer(int damage, PlayerController _Object, int isSkill, bool isCrit, float critDmg, bool isPeneArmor, float peneArmor, bool isEff, int isAfter)
	{
		float rawDamage = 0f;
		float damageTaken = 0f;
		// Damage varies from 90% to 130% and is truncated; isSkill 0 takes the physical path and
		// anything else the magic path.
		rawDamage = (int)(damage * UnityEngine.Random.Range(0.9f, 1.3f));
		if (isSkill == 0)
		{
			// Adds isAfter percent of the base damage when the attacker's isright matches this
			// enemy's isRight. Example: damage 100, isAfter 20 adds 20.
			if (isAfter > 0 && isSkill == 0)
			{
				if (_Object.isright)
				{
					if (isRight)
					{
						rawDamage += damage * isAfter / 100;
					}
				}
				else if (!isRight)
				{
					rawDamage += damage * isAfter / 100;
				}
			}
			if (_Object != null && !isEff && !isDeath)
			{
				_Object.StealHp();
			}
			if (curHpEnemy < hpMaxEnemy * 3f / 10f)
			{
				// Talent bonuses are 5% per level: talent slot 10 against enemies below 30% HP and
				// slot 11 against bosses.
				rawDamage += rawDamage * GameManager.levelTalentAtkFake[10] * 5f / 100f;
			}
			if (isBoss)
			{
				rawDamage += rawDamage * GameManager.levelTalentAtkFake[11] * 5f / 100f;
			}
			if (isCrit)
			{
				// A crit multiplies by (150 + critDmg) percent; critDmg 50 doubles the hit.
				rawDamage = rawDamage * (150 + (int)critDmg) / 100f;
			}
			// The hit starts from the current armour (lowered by DesArmor while it lasts). The
			// penetration flag halves it first. peneArmor then removes that percent of what is
			// left, truncated to whole points.
			float effectiveArmor = ((!isPeneArmor) ? curArmor : (curArmor - curArmor / 2f));
			float armorPierced = (int)(effectiveArmor * peneArmor / 100f);
			// Armour scales damage by rawDamage / (rawDamage + effective armour * 0.2), so big hits lose
			// proportionally less. Example: rawDamage 100, armour 50, no penetration gives 100 * 100 /
			// 110 = 90.9, stored as 90.
			damageTaken = (int)(rawDamage * (rawDamage / (rawDamage + (effectiveArmor - armorPierced) * 0.2f)));
		}
		else
		{
			// Magic damage ignores armour. Example: damage 200 with support talent level 2 gives
			// 220, and curAntiMagic 25 cuts that to 165.
			rawDamage = damage + damage * GameManager.levelTalentSupportFake[10] * 5 / 100;
			damageTaken = rawDamage - rawDamage * _statEnemy.curAntiMagic / 100f;
		}
		// Any hit deals at least 1.
		if (damageTaken < 1f)
		{
			damageTaken = 1f;
		}
		curHpEnemy -= damageTaken;
		// A hit draws the enemy onto the attacker at most once every 4 seconds, and never while a
		// taunt from ChangeTarget holds.
		if (timeChangeTarget > 4f && !isHowling)
		{
			if (_Object != null)
			{
				_target = _Object.gameObject;
			}
			timeChangeTarget = 0f;
		}
		if (curHpEnemy <= 0f && !isDeath)
		{
			MasterAudio.FireCustomEvent("EnemyDie", transform);
			// The final number is shown with the finishing effect before isDeath is set, because
			// ShowClipHpAndTextBlood skips numbers once the enemy is dead.
			ShowClipHpAndTextBlood(damageTaken, isCrit, _Object.transform.position, 2, isEff);
			isDeath = true;
			if (typeEnemy < 100)
			{
				// Types below 100 play "die1", whose completion removes the enemy through
				// AnimationComplete.
				SetAnimEnemy("die1", false);
			}
			else
			{
				SetAnimEnemy("die", false);
			}
			checkDropWhenDie();
			rigi.velocity = Vector2.zero;
			GetComponent<BoxCollider2D>().enabled = false;
			// A pending bomb detonates at once instead of waiting for its timer.
			if (isbombEx)
			{
				CancelInvoke("BombExplode");
				BombExplode();
			}
			if (_Object != null)
			{
				idHrKill = _Object.idHr;
				if (_Object.idHr == GameManager.heroesBattle[0])
				{
					checkEventDeathByLeader();
				}
				if (!isBoss)
				{
					checkEventDeathByHero(_Object.idHr, isSkill);
				}
				if (_Object.idHr == 3)
				{
					_Object.GetComponent<Assassin>().AssassinKillEnemy();
				}
				EventManager.TriggerEvent("TimeEnemyKiller", _Object.idHr);
				EventManager.TriggerEvent("HeroEnemyKiller", _Object.idHr);
				EventManager.TriggerEvent("LeaderEnemyKiller", _Object.idHr);
				if (isSkill == 1 && _Object.idHr == 0)
				{
					EventManager.TriggerEvent("RotateKillEnemy");
				}
				if (isSkill > 0)
				{
					EventManager.TriggerEvent("SkillEnemyKiller", _Object.idHr);
				}
				EventManager.TriggerEvent("Mission", _Object.idHr, typeEnemy);
				// Killing a marked enemy with hero 3 also triggers that hero's CoolDownSkill; the
				// mark is removed either way.
				if (isMark)
				{
					if (_Object.idHr == 3)
					{
						_Object.CoolDownSkill();
					}
					if (_mark != null)
					{
						Object.Destroy(_mark);
					}
				}
			}
		}
		// Runs on the killing blow too, but then only refreshes the boss bar, because isDeath is
		// already set. Hero 1's hits use the second hit effect.
		if (_Object != null)
		{
			if (_Object.idHr == 1)
			{
				ShowClipHpAndTextBlood(damageTaken, isCrit, _Object.transform.position, 1, isEff);
			}
			else
			{
				ShowClipHpAndTextBlood(damageTaken, isCrit, _Object.transform.position, 0, isEff);
			}
		}
		// Bosses, effect damage and enemies already busy never flinch.
		if (!(isDeath || isAttacking || isHurt || isUltimate || isSpecial || isBoss || isEff))
		{
			int flinchRoll = UnityEngine.Random.Range(0, 100);
			// Flinch chance is 50% plus 5% per level of talent slot 6; level 2 gives 60%.
			int flinchChance = 50 + (int)GameManager.levelTalentAtkFake[6] * 5;
			if (flinchRoll < flinchChance)
			{
				isHurt = true;
				if (!isCrazy)
				{
					// Matching facings play hit2 or hitagry2, and opposite facings play hit1 or
					// hitagry1.
					if (_Object.isright)
					{
						if (isRight)
						{
							SetAnimEnemy("hit2", false);
						}
						else
						{
							SetAnimEnemy("hit1", false);
						}
					}
					else if (isRight)
					{
						SetAnimEnemy("hit1", false);
					}
					else
					{
						SetAnimEnemy("hit2", false);
					}
				}
				else if (_Object.isright)
				{
					if (isRight)
					{
						SetAnimEnemy("hitagry2", false);
					}
					else
					{
						SetAnimEnemy("hitagry1", false);
					}
				}
				else if (isRight)
				{
					SetAnimEnemy("hitagry1", false);
				}
				else
				{
					SetAnimEnemy("hitagry2", false);
				}
				rigi.velocity = Vector2.zero;
			}
		}
	}

	public void DesArmor(int desarmor, float _time)
	{
		// The reduction is always taken from base armour, so calls don't stack. Example: armour
		// 50, desarmor 30 gives 35; over 100% clamps to 0. A new call restarts the timer.
		curArmor = (int)(armor - armor * desarmor / 100f);
		if (curArmor < 0f)
		{
			curArmor = 0f;
		}
		CancelInvoke("EndDesArmor");
		Invoke("EndDesArmor", _time);
	}

	private void EndDesArmor()
	{
		curArmor = armor;
	}

	public virtual void checkDropWhenDie()
	{
		// Rolls happen only when the tutorial step isn't None, and never for child enemies.
		if (!isChild && GameManager.Tutorial != GameManager.TutorialStep.None)
		{
			float goldRoll = UnityEngine.Random.Range(0f, 100f);
			// At difficulty 1, below 20 drops small gold, 98 or above drops big gold, and rolls in
			// between drop none.
			if (goldRoll < 15 + 5 * (int)GameManager.key_EasyHardHelll)
			{
				checkdropGold(0);
			}
			else if (goldRoll >= 99 - (int)GameManager.key_EasyHardHelll)
			{
				checkdropGold(1);
			}
			if (typeEnemy < 26)
			{
				checkDropMaterial();
			}
			if (GameManager.key_EasyHardHelll > GameManager.Difficult.normal)
			{
				// One roll picks at most one upgrade material. Hard has bands of 0.7%, 1.0% and
				// 0.7% for types 15 to 17. Hell adds 0.5%, 1.2% and 0.5% for types 18 to 20.
				float materialRoll = UnityEngine.Random.Range(0f, 100f);
				if (GameManager.key_EasyHardHelll == GameManager.Difficult.hard)
				{
					if (materialRoll < 0.7f)
					{
						checkDropMaterialUp(15);
					}
					else if (materialRoll < 1.7f)
					{
						checkDropMaterialUp(16);
					}
					else if (materialRoll < 2.4f)
					{
						checkDropMaterialUp(17);
					}
				}
				else if (GameManager.key_EasyHardHelll == GameManager.Difficult.hell)
				{
					if (materialRoll < 0.7f)
					{
						checkDropMaterialUp(15);
					}
					else if (materialRoll < 1.7f)
					{
						checkDropMaterialUp(16);
					}
					else if (materialRoll < 2.4f)
					{
						checkDropMaterialUp(17);
					}
					else if (materialRoll < 2.9f)
					{
						checkDropMaterialUp(18);
					}
					else if (materialRoll < 4.1f)
					{
						checkDropMaterialUp(19);
					}
					else if (materialRoll < 4.6f)
					{
						checkDropMaterialUp(20);
					}
				}
			}
		}
		// During the killEnemies tutorial step, the first kill always drops one item and later
		// kills drop none.
		if (GameManager.Tutorial == GameManager.TutorialStep.killEnemies && GameManager.countDropItem == 0)
		{
			DropItem(0);
			GameManager.countDropItem++;
		}
		else if (GameManager.Tutorial != GameManager.TutorialStep.killEnemies && !isChild)
		{
			checkdropItem();
		}
	}

	private void ShowClipHpAndTextBlood(float _dame, bool isCr, Vector3 posP, int type, bool _isEf)
	{
		if (isBoss && clipHpBig != null)
		{
			// The real bar jumps to the new fraction, and the trailing bar eases to it over 0.3 s.
			// Completing the previous tween first snaps the trailing bar to its last target, so
			// tweens never overlap.
			clipHpBig.rectTransform.localScale = Vector3.one;
			clipHpBig.fillAmount = curHpEnemy / hpMaxEnemy;
			if (_tween2 != null)
			{
				_tween2.Complete();
			}
			_tween2 = DOTween.To(() => HPBig, delegate(float x)
			{
				HPBig = x;
			}, clipHpBig.fillAmount, 0.3f).SetEase(Ease.Linear);
		}
		if (_dame > 0f && !isDeath)
		{
			if (!_isEf)
			{
				GameObject hitEffect;
				if (type == 0)
				{
					hitEffect = Object.Instantiate(effHit, transform.position, Quaternion.identity);
				}
				else if (type == 1)
				{
					hitEffect = Object.Instantiate(effHit2, transform.position, Quaternion.identity);
				}
				else
				{
					hitEffect = Object.Instantiate(effHitFinal, transform.position, Quaternion.identity);
				}
				// The effect is mirrored and offset 0.25 toward the attacker's side, with a random
				// height.
				if (transform.position.x < posP.x)
				{
					hitEffect.transform.localScale = new Vector3(-1f, 1f, 1f);
					hitEffect.transform.position = transform.position + new Vector3(-0.25f, UnityEngine.Random.Range(0.3f, 0.5f));
				}
				else
				{
					hitEffect.transform.position = transform.position + new Vector3(0.25f, UnityEngine.Random.Range(0.3f, 0.5f));
				}
				hitEffect.SetActive(true);
			}
			GameObject bloodText;
			if (!isCr)
			{
				bloodText = Object.Instantiate(systemBlood, transform.position + new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), UnityEngine.Random.Range(0.7f, 1f)), Quaternion.identity);
			}
			else
			{
				bloodText = Object.Instantiate(bloodCrit, transform.position + new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), UnityEngine.Random.Range(0.7f, 1f)), Quaternion.identity);
			}
			// Numbers are parented to pointText; TextmeshBlood receives the damage truncated to an
			// int.
			bloodText.transform.SetParent(pointText);
			bloodText.SetActive(true);
			bloodText.GetComponent<TextmeshBlood>().SetValue((int)_dame);
		}
	}

	public virtual void checkEventDeathByLeader()
	{
	}

	private void checkEventDeathByHero(int idHr, int id)
	{
		// Each hero id and skill number pair fires its own mission id; any other pair fires
		// nothing.
		switch (idHr)
		{
		case 0:
			if (id == 1)
			{
				EventManager.TriggerEvent("MissionSystem", 28, 1);
			}
			else if (id == 3)
			{
				EventManager.TriggerEvent("MissionSystem", 29, 1);
			}
			break;
		case 1:
			if (id == 3)
			{
				EventManager.TriggerEvent("MissionSystem", 30, 1);
			}
			break;
		case 2:
			if (id == 1)
			{
				EventManager.TriggerEvent("MissionSystem", 32, 1);
			}
			else if (id == 6)
			{
				EventManager.TriggerEvent("MissionSystem", 31, 1);
			}
			break;
		case 3:
			if (id == 3)
			{
				EventManager.TriggerEvent("MissionSystem", 33, 1);
			}
			break;
		case 4:
			if (id == 1)
			{
				EventManager.TriggerEvent("MissionSystem", 34, 1);
			}
			else if (id == 3)
			{
				EventManager.TriggerEvent("MissionSystem", 35, 1);
			}
			break;
		}
	}

	private void checkDropMaterial()
	{
		// The chance is 10% plus 5% per difficulty step, and the drop carries the enemy's own
		// type.
		if (UnityEngine.Random.Range(0, 100) < 10 + 5 * (int)GameManager.key_EasyHardHelll)
		{
			GameObject drop = Object.Instantiate(Resources.Load("UIGP/materialDrop")) as GameObject;
			drop.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y);
			drop.GetComponent<AllDrop>().RunDoJump(transform.position);
			drop.GetComponent<MaterialDrop>().type = typeEnemy;
		}
	}

	private void checkDropMaterialUp(int _typeUp)
	{
		GameObject drop = Object.Instantiate(Resources.Load("UIGP/materialUpDrop")) as GameObject;
		drop.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y);
		drop.GetComponent<AllDrop>().RunDoJump(transform.position);
		drop.GetComponent<MaterialDrop>().type = _typeUp;
	}

	protected void checkdropItem()
	{
		float roll = UnityEngine.Random.Range(0f, 100f);
		float[] chanceColor0 = new float[3] { 0.4f, 0.6f, 1f };
		float[] chanceColor1 = new float[3] { 0.1f, 0.2f, 0.4f };
		// Both tables are indexed by the difficulty value, so it must be 0 to 2. The lowest rolls
		// give colour 0, the highest give colour 1, and anything in between gives nothing.
		if (roll < chanceColor0[(int)GameManager.key_EasyHardHelll])
		{
			DropItem(0);
		}
		else if (roll >= 100f - chanceColor1[(int)GameManager.key_EasyHardHelll])
		{
			DropItem(1);
		}
	}

	private void DropItem(int _idColor)
	{
		GameObject drop = Object.Instantiate(Resources.Load("UIGP/ItemDrop")) as GameObject;
		drop.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y);
		drop.GetComponent<AllDrop>().RunDoJump(transform.position);
		drop.GetComponent<ItemDrop>().idColor = _idColor;
	}

	protected void checkdropGold(int id)
	{
		GameObject drop;
		if (id == 1)
		{
			drop = Object.Instantiate(Resources.Load("UIGP/GoldDrop")) as GameObject;
			// Big gold gives round(level * 2). Small gold gives round(level * 1.5) / 4, at least
			// 1; level 5 gives round(7.5) = 8, then 8 / 4 = 2.
			drop.GetComponent<AllDrop>().number = Mathf.RoundToInt(lvEnemy * 2f);
		}
		else
		{
			drop = Object.Instantiate(Resources.Load("UIGP/goldSmallDrop")) as GameObject;
			int amount = Mathf.RoundToInt(lvEnemy * 1.5f) / 4;
			if (amount < 1)
			{
				amount = 1;
			}
			drop.GetComponent<AllDrop>().number = amount;
		}
		drop.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y);
		drop.GetComponent<AllDrop>().RunDoJump(transform.position);
	}

	protected void FlipEnemy()
	{
		if (_target != null)
		{
			// FlipX true means facing right, and isRight records it for the hit-direction and
			// attackPlayer checks.
			if (transform.position.x < _target.transform.position.x)
			{
				isRight = true;
				skeletonEnemy.skeleton.FlipX = true;
			}
			else
			{
				isRight = false;
				skeletonEnemy.skeleton.FlipX = false;
			}
		}
	}

	protected void FlipType(int _type)
	{
		if (_type == 0)
		{
			skeletonEnemy.skeleton.FlipX = true;
		}
		else
		{
			skeletonEnemy.skeleton.FlipX = false;
		}
	}

	protected void FlipType2(int _type)
	{
		// This is the inverse of FlipType, used when backing away so the enemy still faces its
		// target.
		if (_type == 1)
		{
			skeletonEnemy.skeleton.FlipX = true;
		}
		else
		{
			skeletonEnemy.skeleton.FlipX = false;
		}
	}

	protected void FindPlayer()
	{
		_target = null;
		for (int i = 0; i < GameManager.AllHeroes.Count; i++)
		{
			if (!GameManager.AllHeroes[i].GetComponent<PlayerController>().isSnow && !GameManager.AllHeroes[i].GetComponent<PlayerController>().isDeath)
			{
				// For each usable hero within 40 units, this assigns a random hero from the whole
				// list, not necessarily the one checked. The snow and death check in Update then
				// drops an unusable pick.
				if (!((int)Mathf.Abs(transform.position.x - GameManager.AllHeroes[i].transform.position.x) >= 40f))
				{
					_target = GameManager.AllHeroes[UnityEngine.Random.Range(0, GameManager.AllHeroes.Count)];
				}
			}
		}
	}

	protected void attackPlayer(bool _isHurt)
	{
		// The tolerances are looser than Attack's, with range plus 0.3 and a vertical gap of 0.4,
		// so a swing lands if the hero moved slightly. The enemy must also face the hero.
		if (_target != null && distance < distanceAttack + 0.3f && Mathf.Abs(transform.position.y - _target.transform.position.y) <= 0.4f && ((_target.transform.position.x < transform.position.x && !isRight) || (_target.transform.position.x >= transform.position.x && isRight)))
		{
			_target.GetComponent<PlayerController>().get_hit(damageEnemy, gameObject, isSkill: false, 0, isCrit: false, isTarget: true, _isHurt, isEff: false);
		}
	}

	public void ChangeTarget(GameObject tar, float _time)
	{
		// A taunt forces a chase without wandering, and blocks retargeting from hits until
		// EndHowling clears it.
		isHowling = true;
		isMove = false;
		_target = tar;
		GameObject howlEffect = Object.Instantiate(Resources.Load("EffGP/EffHowling")) as GameObject;
		howlEffect.transform.parent = transform;
		howlEffect.transform.localPosition = new Vector3(0f, 1.5f, -0.3f);
		Object.Destroy(howlEffect, _time);
		StartCoroutine(EndHowling(_time));
		EventManager.TriggerEvent("MissionSystem", 66, 1);
		EventManager.TriggerEvent("DuelEnemy");
	}

	private IEnumerator EndHowling(float _time)
	{
		yield return new WaitForSeconds(_time);
		isHowling = false;
	}

	protected void randomPoint()
	{
		checkPoint();
		pointTarget = new Vector3(pointx, pointy, pointy);
	}

	private void checkPoint()
	{
		if (UnityEngine.Random.value > 0.5f)
		{
			// Int Random.Range excludes its upper bound, so a rightward step is 3 or 4 units. x
			// stays within ±5.4 and y within [-4.3, 1.5].
			pointx = Mathf.Clamp(transform.position.x + UnityEngine.Random.Range(3, 5), -5.4f, 5.4f);
		}
		else
		{
			pointx = Mathf.Clamp(transform.position.x + UnityEngine.Random.Range(-3, -5), -5.4f, 5.4f);
		}
		if (UnityEngine.Random.value > 0.5f)
		{
			pointy = Mathf.Clamp(transform.position.y + UnityEngine.Random.Range(0.5f, 2f), -4.3f, 1.5f);
		}
		else
		{
			pointy = Mathf.Clamp(transform.position.y + UnityEngine.Random.Range(-2f, -0.5f), -4.3f, 1.5f);
		}
	}

	public void AssassinMark()
	{
		// The mark lasts 10 seconds; a kill in get_hitPlayer can remove it sooner.
		isMark = true;
		_mark = Object.Instantiate(Resources.Load("Mark")) as GameObject;
		_mark.transform.parent = transform;
		_mark.transform.localPosition = new Vector3(0f, 1.3f, 0f);
		StartCoroutine(DestroyMark());
	}

	private IEnumerator DestroyMark()
	{
		yield return new WaitForSeconds(10f);
		isMark = false;
		if (_mark != null)
		{
			Object.Destroy(_mark);
		}
	}

	public void Bomb(PlayerController _tar, int _dmg)
	{
		if (!isbombEx)
		{
			_bombSource = _tar;
			_dmgBomb = _dmg;
			isbombEx = true;
			_bomb = Object.Instantiate(Resources.Load("EffGP/EffBombBow"), transform.position, Quaternion.identity) as GameObject;
			_bomb.transform.parent = transform;
			_bomb.transform.localPosition = new Vector3(0f, 0.3f, -0.5f);
			// The bomb bursts after 2 seconds or immediately on death, whichever comes first.
			Invoke("BombExplode", 2f);
		}
	}

	private void BombExplode()
	{
		isbombEx = false;
		_bomb.GetComponent<ShieldController>().Explode();
		// The carrier takes the full bomb damage as magic and is slowed 15% for 1.5 s. Other
		// enemies within 1.8 take 80%, so 250 becomes 200, and are slowed for 2 s. Objects tagged
		// Cot take the same 80% through CotController.
		get_hitPlayer(_dmgBomb, _bombSource, 1, isCrit: false, 0f, isPeneArmor: false, 0f, isEff: false, 0);
		Slow(1.5f, 15);
		for (int i = 0; i < GameManager.AllEnemies.Count; i++)
		{
			if (GameManager.AllEnemies[i] != gameObject && !(Vector2.Distance(transform.position, GameManager.AllEnemies[i].transform.position) >= 1.8f))
			{
				if (GameManager.AllEnemies[i].CompareTag("Enemy"))
				{
					GameManager.AllEnemies[i].GetComponent<EnemyController>().get_hitPlayer(_dmgBomb * 80 / 100, _bombSource, 1, isCrit: false, 0f, isPeneArmor: false, 0f, isEff: false, 0);
					GameManager.AllEnemies[i].GetComponent<EnemyController>().Slow(2f, 15);
				}
				else if (GameManager.AllEnemies[i].CompareTag("Cot"))
				{
					GameManager.AllEnemies[i].GetComponent<CotController>().getHit(_dmgBomb * 80 / 100);
				}
			}
		}
	}

	public virtual void Rope(float _time)
	{
		// Bosses are immune, and a second rope while roped is ignored. Speed 0 keeps even the
		// wander from moving.
		if (!isDeath && !isRope && !isBoss)
		{
			isRope = true;
			Idle();
			speed = 0f;
			Invoke("EndRope", _time);
			GameObject ropeEffect = Object.Instantiate(Resources.Load("EffGP/EffRope")) as GameObject;
			ropeEffect.transform.SetParent(transform);
			ropeEffect.transform.localPosition = new Vector3(0f, 0.1f, 0f);
			Object.Destroy(ropeEffect, _time);
			EventManager.TriggerEvent("DisableEnemy");
			EventManager.TriggerEvent("MissionSystem", 65, 1);
			EventManager.TriggerEvent("RopeEnemy");
		}
	}

	public virtual void EndRope()
	{
		Finish();
		isRope = false;
		// Speed returns to base only if no slow or stun still holds it.
		if (!isSlow && !isSock)
		{
			speed = baseSpeed;
		}
	}

	public void Slow(float _time, int percent)
	{
		if (!isDeath && !isSlow)
		{
			isSlow = true;
			// While roped, speed stays 0; EndRope or EndSlow restores it later. Example: base 1.5
			// at 15% gives 1.275.
			if (!isRope)
			{
				speed = baseSpeed * (100 - percent) / 100f;
			}
			Invoke("EndSlow", _time);
		}
	}

	public void SlowAtkSpeed(float _time)
	{
		if (!isDeath)
		{
			// Spine timeScale scales all animation, attacks included. EndSlowAtkSpeed then sets
			// 1.2 rather than the value held before.
			skeletonEnemy.timeScale = 0.8f;
			Invoke("EndSlowAtkSpeed", _time);
		}
	}

	private void EndSlowAtkSpeed()
	{
		skeletonEnemy.timeScale = 1.2f;
	}

	public virtual void Sock(float _time)
	{
		if (!isDeath && !isSock && !isBoss)
		{
			isSock = true;
			Idle();
			GameObject sockEffect = Object.Instantiate(Resources.Load("EffGP/EffSock")) as GameObject;
			sockEffect.transform.SetParent(transform);
			sockEffect.transform.localPosition = new Vector3(0f, 1.2f, -0.3f);
			Object.Destroy(sockEffect, _time);
			speed = 0f;
			// Bosses are immune, and the stun zeroes speed until Endsock.
			Invoke("Endsock", _time);
			EventManager.TriggerEvent("DisableEnemy");
		}
	}

	protected void Endsock()
	{
		Finish();
		isSock = false;
		if (!isSlow && !isRope)
		{
			speed = baseSpeed;
		}
		else if (isSlow)
		{
			speed = baseSpeed / 2f;
		}
	}

	private void EndSlow()
	{
		isSlow = false;
		if (!isRope)
		{
			speed = baseSpeed;
		}
	}

	public void Fire(PlayerController _tar, int damageF, float _time)
	{
		if (!isDeath && !isFire)
		{
			isFire = true;
			_dmgFire = damageF;
			_timeFire = _time;
			_fireSource = _tar;
			Firerun();
		}
	}

	private void Firerun()
	{
		countFire++;
		// isEff true skips lifesteal, the hit effect and flinching, but armour still applies.
		get_hitPlayer(_dmgFire, _fireSource, 0, isCrit: false, 0f, isPeneArmor: false, 0f, isEff: true, 0);
		if (countFire < _timeFire)
		{
			Invoke("Firerun", 1f);
			return;
		}
		isFire = false;
		_fireSource = null;
		countFire = 0;
		CancelInvoke("Firerun");
	}

	public void BuffAntiMagic()
	{
		Debug.Log(gameObject.name + "Anti Magic");
	}

	public void buffSpeedAtk()
	{
		isHaveSpeed = true;
		// Animations speed up to 1.4 for 8 seconds, then drop to 1.2.
		skeletonEnemy.timeScale = 1.4f;
		StartCoroutine(afterSpeedAtk());
	}

	private IEnumerator afterSpeedAtk()
	{
		yield return new WaitForSeconds(8f);
		skeletonEnemy.timeScale = 1.2f;
		isHaveSpeed = false;
	}
}
