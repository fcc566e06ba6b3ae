/*
 * Drives a spawned Spine effect that damages whatever stands near it and removes itself when its
 * animation ends. Start subscribes to the skeleton's Complete and Event callbacks. Depending on
 * type, it hits enemies after half a second (type 0) or hits heroes within 0.8 units at once (type
 * 12). Any "attack" event in the animation hits heroes within 0.7 units. The spawner fills in
 * damage and the source object, as MonsterIce5 does with _object.
 */
using System;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;

public class CompleteSkeletonAnim : MonoBehaviour
{
	private void Start()
	{
		this.anim.state.Complete += this.AnimComplete;
		this.anim.state.Event += this.ActiveSkill;
		if (this.type == 0)
		{
			base.Invoke("KillEnemy", 0.5f);
		}
		else if (this.type == 12)
		{
			this.KillHeroes(0.8f);
		}
	}

	private void ActiveSkill(TrackEntry entry, Spine.Event e)
	{
		if (e.Data.name == "attack")
		{
			this.KillHeroes(0.7f);
		}
	}

	private void AnimComplete(TrackEntry entry)
	{
		// Every type except 20 destroys itself on the first completed animation; type 20 stays and
		// returns to a looping idle after any other animation ends.
		if (this.type != 20)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		else if (this.anim.AnimationName != "idle")
		{
			this.anim.state.SetAnimation(0, "idle", true);
		}
	}

	private void KillEnemy()
	{
		for (int i = 0; i < GameManager.AllEnemies.Count; i++)
		{
			float enemyDistance = Vector2.Distance(base.transform.position, GameManager.AllEnemies[i].transform.position);
			// Enemies use a fixed 1.5-unit radius, measured in 2D, so z is ignored.
			if (enemyDistance < 1.5f)
			{
				if (GameManager.AllEnemies[i].CompareTag("Enemy"))
				{
					// The hit is credited to the PlayerController on _object, so this path needs
					// _object to carry one.
					GameManager.AllEnemies[i].GetComponent<EnemyController>().get_hitPlayer(this.damage, this._object.GetComponent<PlayerController>(), 1, false, this.critDmg, false, this.peneArmor, false, 0);
				}
				else if (GameManager.AllEnemies[i].CompareTag("Cot"))
				{
					GameManager.AllEnemies[i].GetComponent<CotController>().getHit(this.damage);
				}
			}
		}
	}

	private void KillHeroes(float radius)
	{
		for (int i = 0; i < GameManager.AllHeroes.Count; i++)
		{
			float heroDistance = Vector2.Distance(base.transform.position, GameManager.AllHeroes[i].transform.position);
			if (heroDistance < radius)
			{
				GameManager.AllHeroes[i].GetComponent<PlayerController>().get_hit(this.damage, this._object, false, 0, false, false, true, false);
			}
		}
	}

	public SkeletonAnimation anim;

	public GameObject _object;

	public float peneArmor;

	public float crittical;

	public int damage;

	public int type;

	public float critDmg;
}
