/*
 * Melee light monster that adds a slowing special once 20 seconds pass without one. In range and
 * on the target's row, Attack halts it and, after timeAtk, plays "skill" if current_timeA exceeds
 * 20, else "attack". ActiveSkill applies the hit on the event, and AnimationComplete restarts both
 * timers after a skill.
 */
using Spine;
using UnityEngine;

public class MonsterLight3 : EnemyController
{
	/// <summary>
	/// Seconds since the last finished skill, increased by Time.deltaTime on each Attack call.
	/// </summary>
	private float current_timeA;

	public override void Attack()
	{
		this.current_timeA += Time.deltaTime;
		if (this.distance < this.distanceAttack && this._target != null && Mathf.Abs(base.transform.position.y - this._target.transform.position.y) <= 0.2f && !this.isHurt)
		{
			this.isattack = true;
			this.rigi.velocity = Vector2.zero;
			if (!this.isAttacking)
			{
				this.FlipEnemy();
			}
			if (this.curTime >= this.timeAtk)
			{
				this.isAttacking = true;
				if (this.current_timeA > 20f)
				{
					this.SetAnimEnemy("skill", false);
				}
				else
				{
					this.SetAnimEnemy("attack", false);
				}
			}
			else
			{
				this.SetAnimEnemy("idle", true);
				this.rigi.velocity = Vector2.zero;
			}
		}
		// Leaving range or the row frees the monster to move, but not while an attack animation is
		// in progress.
		if (this._target != null && (this.distance >= this.distanceAttack || Mathf.Abs(base.transform.position.y - this._target.transform.position.y) > 0.2f) && !this.isAttacking)
		{
			this.isattack = false;
			this.isAttacking = false;
		}
	}

	public override void AnimationComplete(TrackEntry entry)
	{
		// Base completion handling runs first, then the skill-only timer resets.
		base.AnimationComplete(entry);
		if (entry.animation.name == "skill")
		{
			this.current_timeA = 0f;
			this.curTime = 0f;
		}
	}

	public override void ActiveSkill(TrackEntry entry, Spine.Event e)
	{
		if (e.Data.name == "attack")
		{
			if (entry.animation.name == "skill")
			{
				// At event time the skill checks reach again with looser limits (+0.3 distance,
				// 0.4 rows) and requires the target on the side the monster faces.
				if (this._target != null && this.distance < this.distanceAttack + 0.3f && Mathf.Abs(base.transform.position.y - this._target.transform.position.y) <= 0.4f && ((this._target.transform.position.x < base.transform.position.x && !this.isRight) || (this._target.transform.position.x >= base.transform.position.x && this.isRight)))
				{
					this._target.GetComponent<PlayerController>().Slow(8f);
					this._target.GetComponent<PlayerController>().get_hit(this.damageEnemy, base.gameObject, false, 1, false, true, false, false);
				}
			}
			else
			{
				this.attackPlayer(false);
			}
		}
	}

	public override void checkEventDeathByLeader()
	{
		EventManager.TriggerEvent("MissionSystem", 2, 1);
		EventManager.TriggerEvent("MissionSystem", 1001, 1);
	}
}
