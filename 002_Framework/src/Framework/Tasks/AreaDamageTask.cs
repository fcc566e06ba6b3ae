/*
 * Deals damage to actors inside a circle around a center point. It fires once on begin, on each
 * matching Spine event of an animation, or every period for a set duration. Begin picks the layer
 * mask: the caster's own layer for allies, otherwise its enemy mask, or the bullet's mask when
 * there is no caster. Run completes the task. Damage fills a fixed collider buffer, hits each
 * actor inside the circle, broadcasts hit messages and spawns effects.
 */
namespace Framework.Tasks
{
	using Framework.Battle;
	using Framework.Character;
	using Framework.Damage;
	using Framework.Skill;
	using Spine;
	using LanrarixGames.Inspector;
	using LanrarixGames.Bullet2D;
	using LanrarixGames.EventSystem;
	using UnityEngine;
	using UnityEngine.Events;

	/// <summary>
	/// Scan all units within a range and deal damage to them
	/// </summary>
	public class AreaDamageTask : SkillTask
	{
		[SerializeField]
		private GameObject _hitEffect;
		[SerializeField]
		private GameObject _lastHitEffect;
		[SerializeField]
		private bool _targetAllies;
		[SerializeField]
		[HideConditional("_targetAllies", false)]
		private LayerMask _enemyMask;
		[SerializeField]
		private DamageDealer _damageDealer;
		[SerializeField]
		private Transform _center;
		[SerializeField]
		[Range(0f, 30f)]
		private float _radius;
		[SerializeField]
		private string _animationName;
		[SerializeField]
		private string _eventName;
		[SerializeField]
		private bool _loop;
		[Range(0f, 10f)]
		[SerializeField]
		[Header("Become overtime damage if period > 0")]
		private float _duration;
		[SerializeField]
		[Range(0f, 10f)]
		private float _period;
		[SerializeField]
		private int _targetNumber = 10;
		[SerializeField]
		private bool _usingMaskOfBullet;
		[SerializeField]
		[HideConditional("_usingMaskOfBullet", true)]
		private Bullet2D _bullet;
		[SerializeField]
		private UnityEvent _onHit;

		private EventData _attackEventData;

		/// <summary>
		/// Sized from _targetNumber in UnityAwake. Changing TargetNumber later does not resize it,
		/// and at most that many colliders are considered per damage pass.
		/// </summary>
		private Collider2D[] _targets;

		private float _periodTimer;

		private float _durationTimer;

		#region <<PROP>>
		/// <summary>
		/// Begin overwrites this whenever a caster exists, or when there is no caster and
		/// _usingMaskOfBullet is set.
		/// </summary>
		public LayerMask EnemyMask
		{
			get
			{
				return _enemyMask;
			} set
			{
				_enemyMask = value;
			}
		}

		public int TargetNumber
		{
			get
			{
				return _targetNumber;
			} set
			{
				_targetNumber = value;
			}
		}
		#endregion <<PROP>>
		public event DealDamage OnDealDamage;

		public override void UnityAwake()
		{
			base.UnityAwake();
			_targets = new Collider2D[_targetNumber];
			if (_damageDealer == null)
			{
				_damageDealer = GetComponent<DamageDealer>();
			}
		}

		public override void UnityStart()
		{
			base.UnityStart();
			// Event-driven damage is wired only when an event name is set and the caster's
			// animation has that event.
			if (_eventName.IsNotEmpty())
			{
				_attackEventData = Caster.AnimationEngine.FindEvent(_eventName);
				if (_attackEventData != null)
				{
					Caster.AnimationEngine.SubcribeEvent(OnAttack);
				}
			}
		}

		public override void Begin()
		{
			base.Begin();
			if (Caster != null)
			{
				if (_targetAllies)
				{
					// A mask holding only the caster's own layer, so units sharing that layer are
					// hit.
					_enemyMask = LayerMask.GetMask(LayerMask.LayerToName(Caster.gameObject.layer));
				}
				else
				{
					_enemyMask = Caster.EnemyLayerMask;
				}
			}
			else
			{
                if (_usingMaskOfBullet)
                {
					_enemyMask = _bullet.EnemyLayer;
				}
			}
            
			
			_periodTimer = 0;
			_durationTimer = 0;
			// Either based on animation or loop of damage
			if (!_animationName.IsNotEmpty() && _duration == 0)
			{
				// Only Trigger once
				Damage();
				IsCompleted = true;
			}
		}

		public override void Run()
		{
			base.Run();
			// When an animation is named, the task completes once that animation finishes,
			// whatever the duration timers say.
			if (_animationName.IsNotEmpty() && Caster.AnimationEngine.EnsureSetAnimation(_animationName, _loop) && Caster.AnimationEngine.IsCurrentAnimationComplete)
			{
				IsCompleted = true;
			}

			// Periodic mode runs only without an event name. Example: period 0.5 and duration 2
			// give about four hits, the first near 0.5 seconds and the last in the same frame that
			// completes the task. Period 0 hits every frame.
			if (string.IsNullOrEmpty(_eventName) && _duration > 0f)
			{
				_periodTimer += Time.deltaTime;
				_durationTimer += Time.deltaTime;
				// Deal damage
				if (_periodTimer >= _period)
				{
					_periodTimer = 0;
					Damage();
				}
				// Complete
				if (_durationTimer >= _duration)
				{
					_durationTimer = 0;
					IsCompleted = true;
				}
			}
		}

		private void Damage()
		{
			if (_damageDealer == null || _targets == null)
			{
				return;
			}
			// Clear previous targets
			for (int i = 0; i < _targets.Length; i++)
			{
				_targets[i] = null;
			}

			var pos = _center != null ? _center.position : transform.position;
			pos.z = 0;
			int count = Physics2D.OverlapCircleNonAlloc(pos, _radius, _targets, _enemyMask);
			if (count <= 0)
			{
				return;
			}
			// Iter each target
			foreach (var target in _targets)
			{
				if (target == null)
				{
					continue;
				}
				var actor = target.GetComponent<Actor>();
				// Only get actor
				if (actor == null)
				{
					continue;
				}
				// Segmenting in specific region
				if (!actor.InsideCircle(pos, _radius))
				{
					continue;
				}
				// At the time
				Messenger.Broadcast("tryattack", Caster, target.gameObject, this.Skill != null ? this.Skill.Id : -999);
				bool justKill = false;
				// Deal damage
				bool dealt = _damageDealer.DealDamage(Caster, actor, this.Skill != null ? this.Skill.Id : -999, out justKill);
				// Invoked for every actor inside the circle, even when DealDamage reports no
				// damage dealt.
				_onHit.Invoke();
				if(dealt)
				{
					// trigger delegate
					OnDealDamage?.Invoke(actor);
					// Broad cast
					Messenger.Broadcast("hit", Caster, actor.gameObject.GetInstanceID(), this.Skill != null ? this.Skill.Id : -999);
					Messenger.Broadcast("hittag", Caster, actor ,this.Skill != null ? this.Skill.Id : -999);
					// Find Target position
					var targetPos = actor.CenterPosition;
					// Spawning effect
					if (justKill)
					{
						if (_lastHitEffect != null)
						{
							var hitEffectObj = PoolFactory.Spawn(_lastHitEffect, targetPos, Quaternion.identity);
							// Turns the effect so its right axis points from this task's position
							// toward the target.
							hitEffectObj.transform.right = Vector3.Normalize(targetPos - transform.position);
						}
					}
					else
					{
						// The hit effect
						if (_hitEffect != null)
						{
							var hitEffectObj = PoolFactory.Spawn(_hitEffect, targetPos, Quaternion.identity);
							hitEffectObj.transform.right = Vector3.Normalize(targetPos - transform.position);
						}
					}
				}
			}
		}
		/// <summary>
		/// Using for animation based
		/// </summary>
		private void OnAttack(TrackEntry trackEntry, Spine.Event e)
		{
			// Skill is not running
			if (!IsRunning || _attackEventData != e.data || !Caster.AnimationEngine.IsPlaying(_animationName))
			{
				return;
			}
			Damage();
		}

		public delegate void DealDamage(Actor target);
	}
}
