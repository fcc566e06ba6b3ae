/*
 * Archer light monster with the same keep-away pattern as MonsterIce6, but with per-instance
 * random ranges. It shoots horizontal arrows from between distanceAttackMin and distanceAttack and
 * flees along x for part of the cooldown when closer than the minimum. After more than 10 seconds
 * without one, it fires "attack2", spawning an arrow at each of that animation's "attack" events.
 * While isHowling, it skips fleeing and shoots at any range below distanceAttack. isSock blocks
 * both attacking and walking; isRope blocks only walking.
 */
using System;
using Spine;
using UnityEngine;

public class MonsterLight4 : EnemyController
{
	private int typeMove;

	public GameObject bullet;

	private float current_timeA;

	private int countAtk2;

	/// <summary>
	/// distanceAttack shifted by -0.3 to 0.2; only checkConditionMove uses it, to decide when to
	/// stop approaching.
	/// </summary>
	private float distanceAttackMax;

	/// <summary>
	/// Inner limit, 2.4 plus -0.1 to 0.21, so between 2.3 and 2.61.
	/// </summary>
	private float distanceAttackMin;

	public override void Start()
	{
		base.Start();
		this.distanceAttackMax = this.distanceAttack + UnityEngine.Random.Range(-0.3f, 0.2f);
		this.distanceAttackMin = 2.4f + UnityEngine.Random.Range(-0.1f, 0.21f);
	}

	public override void Attack()
	{
		this.current_timeA += Time.deltaTime;
		if (!this.isHowling)
		{
			if (this.distance < this.distanceAttack && this.distance > this.distanceAttackMin && Mathf.Abs(base.transform.position.y - this._target.transform.position.y) <= 0.2f && !this.isHurt && this._target != null && !this.isRun && !this.isSock)
			{
				this.AttackBowLight();
			}
			// curTime is reset to 0 when a shot finishes. Below 3 the monster flees, reversing
			// past x ±5.5; from 3 on it stops and shoots at close range, already past
			// AttackBowLight's 2-second wait.
			if (this.distance < this.distanceAttackMin && Mathf.Abs(base.transform.position.y - this._target.transform.position.y) <= 0.2f && this._target != null && !this.isAttacking && !this.isHurt && !this.isSock)
			{
				if (this.curTime < 3f)
				{
					this.isRun = true;
					if (base.transform.position.x > 5.5f)
					{
						this.typeMove = 0;
					}
					if (base.transform.position.x < -5.5f)
					{
						this.typeMove = 1;
					}
					if (this.typeMove == 0)
					{
						this.rigi.velocity = new Vector2(-this.speed, 0f);
						this.skeletonEnemy.skeleton.FlipX = false;
					}
					else
					{
						this.rigi.velocity = new Vector2(this.speed, 0f);
						this.skeletonEnemy.skeleton.FlipX = true;
					}
					this.SetAnimEnemy("run", true);
				}
				else
				{
					this.isRun = false;
					this.AttackBowLight();
				}
			}
		}
		else
		{
			this.isRun = false;
			if (this.distance < this.distanceAttack && Mathf.Abs(base.transform.position.y - this._target.transform.position.y) <= 0.2f && !this.isHurt && this._target != null && !this.isRun && !this.isSock)
			{
				this.AttackBowLight();
			}
		}
		// Out of range or off the row and not mid-animation: the flags clear so Running can move
		// it again.
		if (this._target != null && !this.isHurt && (this.distance > this.distanceAttack || Mathf.Abs(base.transform.position.y - this._target.transform.position.y) > 0.2f) && !this.isAttacking)
		{
			this.isRun = false;
			this.isattack = false;
			this.isAttacking = false;
		}
	}

	public override void Running()
	{
		if (!this.isattack && !this.isAttacking && !this.isHurt && !this.isRun && !this.isSock && !this.isRope)
		{
			if (base.transform.position.x < this._target.transform.position.x)
			{
				this.checkUpdownBowLight(0);
			}
			else
			{
				this.checkUpdownBowLight(1);
			}
			this.SetAnimEnemy("run", true);
		}
	}

	public override void checkEventDeathByLeader()
	{
		EventManager.TriggerEvent("MissionSystem", 3, 1);
		EventManager.TriggerEvent("MissionSystem", 1001, 1);
	}

	public override void AnimationComplete(TrackEntry entry)
	{
		if (entry.animation.name != "idle" && entry.animation.name != "run")
		{
			// A finished shot resets the cooldown; attack2 also restarts the 10-second timer.
			// Unless howling, the monster picks a new point to move to.
			if (entry.animation.name == "attack" || entry.animation.name == "attack2")
			{
				this.curTime = 0f;
				if (entry.animation.name == "attack2")
				{
					this.current_timeA = 0f;
				}
				if (!this.isHowling)
				{
					this.randomPoint();
					this.isMove = true;
				}
			}
			else if (entry.animation.name == "die1" || entry.animation.name == "die2")
			{
				this.AfterDie();
			}
			this.isattack = false;
			this.isAttacking = false;
			this.isHurt = false;
			// Clearing countAtk2 here makes each attack2 start again at its first arrow height.
			this.countAtk2 = 0;
		}
	}

	public override void ActiveSkill(TrackEntry entry, Spine.Event e)
	{
		if (e.Data.name == "attack")
		{
			if (entry.animation.name == "attack")
			{
				this.ShowBullet(new Vector3(0.3f, 0.5f, 0f));
			}
			else
			{
				// Within one attack2, the first arrow leaves 0.55 high and every later one 0.48.
				if (this.countAtk2 == 0)
				{
					this.ShowBullet(new Vector3(0.3f, 0.55f, 0f));
				}
				else
				{
					this.ShowBullet(new Vector3(0.3f, 0.48f, 0f));
				}
				this.countAtk2++;
			}
		}
	}

	/// <summary>
	/// Spawns an arrow offset by pos on the facing side and pushes it horizontally with 350 force.
	/// When facing left, it mirrors the arrow with negative x scale. The arrow gets this monster's
	/// damage and this object as its source.
	/// </summary>
	private void ShowBullet(Vector3 pos)
	{
		GameObject arrow;
		if (!this.isRight)
		{
			arrow = UnityEngine.Object.Instantiate<GameObject>(this.bullet, base.transform.position + new Vector3(-pos.x, pos.y, 0f), Quaternion.identity);
			arrow.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 350f);
			arrow.transform.localScale = new Vector3(-1f, 1f, 1f);
		}
		else
		{
			arrow = UnityEngine.Object.Instantiate<GameObject>(this.bullet, base.transform.position + new Vector3(pos.x, pos.y, 0f), Quaternion.identity);
			arrow.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 350f);
		}
		arrow.GetComponent<BulletController>().damage = this.damageEnemy;
		arrow.GetComponent<BulletController>()._object = base.gameObject;
	}

	private void checkUpdownBowLight(int type)
	{
		float moveSpeed;
		int direction;
		if (type == 0)
		{
			moveSpeed = this.speed;
			direction = 1;
		}
		else
		{
			moveSpeed = -this.speed;
			direction = -1;
		}
		if (base.transform.position.y < this._target.transform.position.y)
		{
			if (Mathf.Abs(base.transform.position.y - this._target.transform.position.y) > 0.2f)
			{
				this.checkConditionMove(0.55f, moveSpeed, direction, type);
				return;
			}
		}
		else if (base.transform.position.y > this._target.transform.position.y && Mathf.Abs(base.transform.position.y - this._target.transform.position.y) > 0.2f)
		{
			this.checkConditionMove(-0.55f, moveSpeed, direction, type);
			return;
		}
		this.rigi.velocity = Vector2.right * moveSpeed;
		this.FlipType(type);
	}

	private void checkConditionMove(float numberY, float spd, int ad, int _type)
	{
		// Same band logic as MonsterIce6, bounded by the random min and max and using a vertical
		// factor of 0.55. Example: speed 2, target right and above beyond distanceAttackMax gives
		// (0.6, 0.55) × 2 = (1.2, 1.1).
		if ((this.distance < this.distanceAttackMax && this.distance > this.distanceAttackMin) || (this.distance < this.distanceAttackMin && (base.transform.position.x > 5f || base.transform.position.x < -5f)))
		{
			this.rigi.velocity = new Vector2(0f, numberY * this.speed);
			this.FlipType(_type);
		}
		else if (this.distance <= this.distanceAttackMin)
		{
			this.rigi.velocity = new Vector2(-0.6f, ad * numberY) * spd;
			this.FlipType2(_type);
		}
		else
		{
			this.rigi.velocity = new Vector2(0.6f, ad * numberY) * spd;
			this.FlipType(_type);
		}
	}

	private void AttackBowLight()
	{
		this.isattack = true;
		this.rigi.velocity = Vector2.zero;
		if (!this.isAttacking)
		{
			this.FlipEnemy();
		}
		// Shots need curTime of 2; once current_timeA exceeds 10, the next shot is attack2.
		if (this.curTime >= 2f)
		{
			this.isAttacking = true;
			if (this.current_timeA > 10f)
			{
				this.SetAnimEnemy("attack2", false);
			}
			else
			{
				this.SetAnimEnemy("attack", false);
			}
		}
		else if (this.curTime < 2f)
		{
			this.SetAnimEnemy("idle", true);
		}
		// Picks the direction of the next retreat: away from the target, unless already past x
		// ±5.5 on that side.
		if (base.transform.position.x < this._target.transform.position.x)
		{
			if (base.transform.position.x < -5.5f)
			{
				this.typeMove = 1;
			}
			else
			{
				this.typeMove = 0;
			}
		}
		else if (base.transform.position.x > 5.5f)
		{
			this.typeMove = 0;
		}
		else
		{
			this.typeMove = 1;
		}
	}
}
