/*
 * Snowball-throwing ice monster that tries to stay 2 to 4.5 units from its target on the same row.
 * Running walks toward the target and steps vertically to line up. Attack throws from that middle
 * range; when the target is closer than 2, the monster flees along x for part of the cooldown and
 * then throws anyway. When countAtkA is a multiple of 3, the throw is a lob along a curved DOTween
 * path that becomes a Snowman enemy where it lands. Other throws are straight shots aimed at the
 * target.
 */
using System;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;

public class MonsterIce6 : EnemyController
{
	/// <summary>
	/// 0 flees left, 1 flees right; set near the screen edges and by AttackMonsterIce6.
	/// </summary>
	private int typeMove;

	private int countAtkA;

	public GameObject bullet;

	private GameObject snowball;

	/// <summary>
	/// Two-point path for the lob: [1] is the landing point set when the lob starts, [0] is the
	/// arc's peak set when the throw event fires.
	/// </summary>
	private Vector3[] posAttack = new Vector3[2];

	public override void Attack()
	{
		// For this throw branch, rows count as aligned within 0.8 units; the close-range branch
		// below needs 0.2.
		if (this.distance < 4.5f && this.distance > 2f && Mathf.Abs(base.transform.position.y - this._target.transform.position.y) <= 0.8f && !this.isHurt && this._target != null && !this.isRun)
		{
			this.AttackMonsterIce6();
		}
		else if (this.distance < 2f && Mathf.Abs(base.transform.position.y - this._target.transform.position.y) <= 0.2f && this._target != null && !this.isAttacking && !this.isHurt)
		{
			// curTime is reset to 0 when a throw finishes. Below 2 the monster flees; from 2 on it
			// stops and calls AttackMonsterIce6, which still waits for 3 before throwing.
			if (this.curTime < 2f)
			{
				this.isRun = true;
				// Past x 5.5 it turns left and past -5.5 it turns right, so it reverses near
				// either edge.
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
				this.AttackMonsterIce6();
			}
		}
		else if ((this.distance > 2.2f && this._target != null && !this.isHurt && !this.isAttacking) || Mathf.Abs(base.transform.position.y - this._target.transform.position.y) > 0.2f)
		{
			this.isRun = false;
		}
	}

	public override void checkEventDeathByLeader()
	{
		EventManager.TriggerEvent("MissionSystem", 20, 1);
		EventManager.TriggerEvent("MissionSystem", 1001, 1);
	}

	public override void Running()
	{
		if (!this.isattack && !this.isAttacking && !this.isHurt && !this.isRun)
		{
			if (base.transform.position.x < this._target.transform.position.x)
			{
				this.checkUpdownMonsterIce6(0);
			}
			else
			{
				this.checkUpdownMonsterIce6(1);
			}
			this.SetAnimEnemy("run", true);
		}
	}

	/// <summary>
	/// type 0 means the target is to the right (+x), 1 to the left. More than 0.2 off the target's
	/// row, movement goes to checkConditionMove with a vertical factor of 0.6 up or down; otherwise
	/// it walks straight along x at speed.
	/// </summary>
	private void checkUpdownMonsterIce6(int type)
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
				this.checkConditionMove(0.6f, moveSpeed, direction, type);
				return;
			}
		}
		else if (base.transform.position.y > this._target.transform.position.y && Mathf.Abs(base.transform.position.y - this._target.transform.position.y) > 0.2f)
		{
			this.checkConditionMove(-0.6f, moveSpeed, direction, type);
			return;
		}
		this.rigi.velocity = Vector2.right * moveSpeed;
		this.FlipType(type);
	}

	private void checkConditionMove(float numberY, float spd, int ad, int _type)
	{
		// In the throwing band, or closer than 2 while near an edge (|x| > 5), it only moves
		// vertically at 0.6 times speed. Closer elsewhere, it backs away diagonally; beyond 4.5,
		// it approaches diagonally. ad has the same sign as spd, so the vertical part keeps
		// numberY's sign. Example: speed 2, target right and above at distance 6 gives (0.6, 0.6)
		// × 2 = (1.2, 1.2).
		if ((this.distance < 4.5f && this.distance > 2f) || (this.distance < 2f && (base.transform.position.x > 5f || base.transform.position.x < -5f)))
		{
			this.rigi.velocity = new Vector2(0f, numberY * this.speed);
			this.FlipType(_type);
		}
		else if (this.distance <= 2f)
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

	public override void AnimationComplete(TrackEntry entry)
	{
		if (entry.animation.name != "idle" && entry.animation.name != "run")
		{
			if (entry.animation.name == "attack2" || entry.animation.name == "attack")
			{
				// A finished throw resets the cooldown and advances countAtkA, which decides lob
				// or straight shot next time.
				this.curTime = 0f;
				this.countAtkA++;
			}
			else if (entry.animation.name == "die1" || entry.animation.name == "die2")
			{
				this.AfterDie();
			}
			this.isattack = false;
			this.isAttacking = false;
			this.isHurt = false;
		}
	}

	public override void ActiveSkill(TrackEntry entry, Spine.Event e)
	{
		if (e.Data.name == "attack")
		{
			if (entry.animation.name == "attack")
			{
				this.snowball = UnityEngine.Object.Instantiate<GameObject>(this.bullet, base.transform.position + new Vector3(0f, 0.6f, 0f), Quaternion.identity);
				// The lob's collider is off, so it travels its path without colliding.
				this.snowball.GetComponent<BoxCollider2D>().enabled = false;
				float pathLength = Vector2.Distance(this.posAttack[1], base.transform.position);
				// The peak lies halfway along x, raised by 0.45 of the straight distance; a
				// landing point 5 units away at the same height puts the peak 2.25 above the
				// start.
				this.posAttack[0] = new Vector3((this.posAttack[1].x + base.transform.position.x) / 2f, base.transform.position.y + pathLength * 0.45f, 0f);
				// SetSpeedBased makes 10 a speed in units per second, not a duration; on arrival
				// InstanceSnowman runs.
				this.snowball.transform.DOPath(this.posAttack, 10f, PathType.CatmullRom, PathMode.TopDown2D, 10, null).SetLookAt(0.1f).SetEase(Ease.Linear).SetSpeedBased(true).OnComplete(this.InstanceSnowman);
			}
			else
			{
				Vector3 offset = this._target.transform.position - base.transform.position;
				float angle = Mathf.Atan2(offset.y, offset.x) * Mathf.Rad2Deg - 90f;
				Vector3 direction = Quaternion.AngleAxis(angle, Vector3.forward) * new Vector3(0f, 1f, 1f);
				GameObject shot = UnityEngine.Object.Instantiate<GameObject>(this.bullet, base.transform.position + new Vector3(0f, 0.6f, 0f), Quaternion.Euler(new Vector3(0f, 0f, angle + 90f)));
				shot.GetComponent<Rigidbody2D>().AddForce(direction * 200f);
			}
		}
	}

	private void InstanceSnowman()
	{
		GameObject snowman = UnityEngine.Object.Instantiate(Resources.Load("EnemyOther/Snowman"), this.snowball.transform.position, Quaternion.identity) as GameObject;
		// Added to GameManager.AllEnemies so loops over it, such as
		// CompleteSkeletonAnim.KillEnemy, include the Snowman.
		GameManager.AllEnemies.Add(snowman);
		// The carrier snowball is removed once the Snowman stands in its place.
		UnityEngine.Object.Destroy(this.snowball);
	}

	private void AttackMonsterIce6()
	{
		this.isattack = true;
		this.rigi.velocity = Vector2.zero;
		if (!this.isAttacking)
		{
			this.FlipEnemy();
		}
		// Throws need curTime of 3; until then the monster idles, turned toward the target by
		// FlipEnemy.
		if (this.curTime >= 3f)
		{
			this.isAttacking = true;
			// Lob landing point: when |x| > 4, 5 units in x toward the middle, with facing flipped
			// that way; otherwise 5 units ahead in the facing direction. y is the current y plus
			// up to ±1.5, clamped to [-3, 1.5], and z holds the current y.
			if (this.countAtkA % 3 == 0)
			{
				this.SetAnimEnemy("attack", false);
				if (base.transform.position.x > 4f)
				{
					this.FlipType(1);
					this.posAttack[1] = new Vector3(base.transform.position.x - 5f, Mathf.Clamp(base.transform.position.y + UnityEngine.Random.Range(-1.5f, 1.5f), -3f, 1.5f), base.transform.position.y);
				}
				else if (base.transform.position.x < -4f)
				{
					this.FlipType(0);
					this.posAttack[1] = new Vector3(base.transform.position.x + 5f, Mathf.Clamp(base.transform.position.y + UnityEngine.Random.Range(-1.5f, 1.5f), -3f, 1.5f), base.transform.position.y);
				}
				else if (this.isRight)
				{
					this.posAttack[1] = new Vector3(base.transform.position.x + 5f, Mathf.Clamp(base.transform.position.y + UnityEngine.Random.Range(-1.5f, 1.5f), -3f, 1.5f), base.transform.position.y);
				}
				else
				{
					this.posAttack[1] = new Vector3(base.transform.position.x - 5f, Mathf.Clamp(base.transform.position.y + UnityEngine.Random.Range(-1.5f, 1.5f), -3f, 1.5f), base.transform.position.y);
				}
			}
			else
			{
				this.SetAnimEnemy("attack2", false);
			}
		}
		else if (this.curTime < 3f)
		{
			this.SetAnimEnemy("idle", true);
		}
		// Picks the direction of the next retreat: away from the target, unless already past x ±7
		// on that side.
		if (base.transform.position.x < this._target.transform.position.x)
		{
			if (base.transform.position.x < -7f)
			{
				this.typeMove = 1;
			}
			else
			{
				this.typeMove = 0;
			}
		}
		else if (base.transform.position.x > 7f)
		{
			this.typeMove = 0;
		}
		else
		{
			this.typeMove = 1;
		}
	}
}
