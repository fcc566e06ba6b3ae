/*
 * Ranged ice monster that stands still, waits out a cooldown, then plays one of three attacks,
 * spawning each projectile on the animation's "attack" event. Attack picks the animation,
 * ActiveSkill launches the matching projectile and counts it, and AnimationComplete resets the
 * cooldown, picks a new move point and rolls the next skill. The count and the roll together
 * decide what the next cycle plays.
 */
using System;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;

public class MonsterIce5 : EnemyController
{
	/// <summary>
	/// Number of "attack" events received; only ActiveSkill changes it.
	/// </summary>
	private int countAtk;

	/// <summary>
	/// Set by Random.Range(0, 3), whose int upper bound is exclusive, so it is 0, 1 or 2: skill1
	/// gets one chance in three and skill2 two; it starts at 0.
	/// </summary>
	private int randomAtk;

	public GameObject bulletNormal;

	public GameObject bulletSkill1;

	public GameObject bulletSkill2;

	public Transform pointAtk;

	public override void Attack()
	{
		// Inside 10 units the monster halts; Running is empty, so it never walks by itself.
		if (this.distance < 10f && !this.isAttacking && !this.isHurt)
		{
			this.isattack = true;
			this.rigi.velocity = Vector2.zero;
			// curTime is reset to 0 when any attack animation finishes, so at least 6 seconds of
			// idle pass between attacks.
			if (this.curTime >= 6f)
			{
				if (!this.isAttacking)
				{
					this.FlipEnemy();
				}
				this.isAttacking = true;
				// countAtk goes up once per "attack" event, so every fourth event count (0, 4,
				// 8...) gives the plain shot and the others give a skill.
				if (this.countAtk % 4 != 0)
				{
					if (this.randomAtk <= 0)
					{
						this.SetAnimEnemy("skill1", false);
					}
					else
					{
						this.SetAnimEnemy("skill2", false);
					}
				}
				else
				{
					this.SetAnimEnemy("attack", false);
				}
			}
			else
			{
				this.SetAnimEnemy("idle", true);
			}
		}
	}

	public override void Running()
	{
	}

	public override void checkEventDeathByLeader()
	{
		EventManager.TriggerEvent("MissionSystem", 19, 1);
		EventManager.TriggerEvent("MissionSystem", 1001, 1);
	}

	public override void AnimationComplete(TrackEntry entry)
	{
		// Looping idle and run completions are ignored so they do not clear the attack flags.
		if (entry.animation.name != "idle" && entry.animation.name != "run")
		{
			if (entry.animation.name == "attack" || entry.animation.name == "skill1" || entry.animation.name == "skill2")
			{
				this.curTime = 0f;
				this.randomPoint();
				this.isMove = true;
				this.randomAtk = UnityEngine.Random.Range(0, 3);
			}
			else if (entry.animation.name == "die1" || entry.animation.name == "die2")
			{
				this.AfterDie();
			}
			this.isattack = false;
			this.isAttacking = false;
			this.isHurt = false;
			this.rigi.velocity = Vector2.zero;
		}
	}

	public override void ActiveSkill(TrackEntry entry, Spine.Event e)
	{
		if (e.Data.name == "attack")
		{
			this.countAtk++;
			if (entry.animation.name == "attack")
			{
				// The aim point sits 0.5 above the target's pivot.
				Vector3 offset = this._target.transform.position + new Vector3(0f, 0.5f, 0f) - this.pointAtk.position;
				// Rad2Deg converts radians to degrees; subtracting 90 makes the angle rotate
				// local up toward the target.
				float angle = Mathf.Atan2(offset.y, offset.x) * Mathf.Rad2Deg - 90f;
				// The z of 1 survives rotation about z but is dropped when the Vector3 converts to
				// the Vector2 that Rigidbody2D.AddForce takes, leaving a unit push toward the aim
				// point.
				Vector3 direction = Quaternion.AngleAxis(angle, Vector3.forward) * new Vector3(0f, 1f, 1f);
				GameObject normalBullet = UnityEngine.Object.Instantiate<GameObject>(this.bulletNormal, this.pointAtk.position, Quaternion.identity);
				normalBullet.GetComponent<Rigidbody2D>().AddForce(direction * 400f);
			}
			else if (entry.animation.name == "skill1")
			{
				Vector3 targetPosition = this._target.transform.position;
				GameObject skillEffect = UnityEngine.Object.Instantiate<GameObject>(this.bulletSkill1, targetPosition, Quaternion.identity);
				// The skill1 effect appears on the target and gets this monster as its source
				// object, which it passes on in its hero hits.
				skillEffect.GetComponent<CompleteSkeletonAnim>()._object = base.gameObject;
			}
			else if (entry.animation.name == "skill2")
			{
				GameObject skillBullet;
				if (this.isRight)
				{
					skillBullet = UnityEngine.Object.Instantiate<GameObject>(this.bulletSkill2, base.transform.position + new Vector3(0.6f, 0f, 0f), Quaternion.identity);
					skillBullet.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 120f);
				}
				else
				{
					skillBullet = UnityEngine.Object.Instantiate<GameObject>(this.bulletSkill2, base.transform.position + new Vector3(-0.6f, 0f, 0f), Quaternion.identity);
					skillBullet.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 120f);
					skillBullet.GetComponent<SkeletonAnimation>().skeleton.FlipX = true;
				}
				skillBullet.GetComponent<BulletController>().isRight = this.isRight;
				// Copies the projectile's y into its z, so its depth follows its height.
				skillBullet.transform.position = new Vector3(skillBullet.transform.position.x, skillBullet.transform.position.y, skillBullet.transform.position.y);
				// Scheduled for removal 4 seconds after spawning.
				UnityEngine.Object.Destroy(skillBullet, 4f);
			}
		}
	}
}
