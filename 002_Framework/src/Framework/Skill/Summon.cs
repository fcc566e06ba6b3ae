/*
 * Spawns minions around the caster, either at once when casting or on a named Spine animation
 * event, and tracks them in a list plus a set of GameObject ids. A "hzero" listener turns
 * health-zero messages into minion-death handling. When the caster dies and that option is on, it
 * kills every minion instead. Other skills hook OnSummonMinionEvent and OnMinionDieEvent, and
 * subclasses override MinionDie and AllMinionDie. UnityAwake must run before UnityEnable, which
 * clears the collections that UnityAwake creates.
 */
using Framework.Attributes;
using Framework.Character;
using Framework.Status;
using TelraNor.EventSystem;
using TelraNor.Util;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Spine;

#pragma warning disable 649
namespace Framework.Skill
{
	public class Summon : BaseSkill, ISummonSkill
	{
		/// <summary>
		/// Amount copies of Prefab are spawned per cast; AttributeSetter is optional.
		/// </summary>
		[Serializable]
		public class MinionPrefab
		{
			public GameObject Prefab;

			public BaseMinionAttributeSetter AttributeSetter;

			[SerializeField]
			[Range(0f, 10f)]
			public int Amount = 1;
		}

		public delegate void SummonMinion(Actor minion);

		public delegate void MinionDieDelegate(Actor minion);

		[SerializeField]
		private MinionPrefab[] _monsterPrefabs;

		[SerializeField]
		private bool _killExistingMinions;

		[SerializeField]
		private bool _killMinionOnCasterDie;

		/// <summary>
		/// Sets the starting capacity of the minion list and is read by other skills through
		/// LimitMinionNumber.
		/// </summary>
		[SerializeField]
		[Range(1f, 100f)]
		private int _limitMinionNumber = 1;

		[SerializeField]
		private GameObject _summonEffect;

		[SerializeField]
		private Bound2D _localBound;

		[SerializeField]
		private bool _pooling = true;

		[SerializeField]
		private string _eventName;

		[SerializeField]
		private UnityEvent _onAllMinionDie;

		private EventData _summonEventData;

		private List<Actor> _minions;

		/// <summary>
		/// GameObject instance ids of tracked minions, so a "hzero" id can be checked without
		/// scanning the list.
		/// </summary>
		private HashSet<int> _minionIds;

		public List<Actor> Minions => _minions;

		public int LimitMinionNumber => _limitMinionNumber;

		public MinionPrefab[] MinionPrefabs => _monsterPrefabs;

		public event SummonMinion OnSummonMinionEvent;

		public event MinionDieDelegate OnMinionDieEvent;

		public override void UnityEnable()
		{
			base.UnityEnable();
			Messenger.AddListener<int>("hzero", OnHealthZero);
			_minions.Clear();
			_minionIds.Clear();
		}

		public override void UnityDisable()
		{
			base.UnityDisable();
			Messenger.RemoveListener<int>("hzero", OnHealthZero);
		}

		public override void UnityAwake()
		{
			base.UnityAwake();
			_minions = new List<Actor>(_limitMinionNumber);
			_minionIds = new HashSet<int>();
			// With pooling off there is no warm-up; otherwise one instance of each prefab is
			// pooled ahead of time.
			if (!_pooling)
			{
				return;
			}
			foreach (MinionPrefab minionPrefab in _monsterPrefabs)
			{
				if (minionPrefab != null)
				{
					PoolFactory.WarmPool(minionPrefab.Prefab, 1);
				}
			}
		}

		public override void UnityStart()
		{
			base.UnityStart();
			_summonEventData = Caster.AnimationEngine.FindEvent(_eventName);
			if (_summonEventData != null)
			{
				Caster.AnimationEngine.SubcribeEvent(OnSummon);
			}
		}

		private void OnHealthZero(int id)
		{
			// An id that belongs to no minion matters only when it is the caster's and caster
			// death is set to kill the minions.
			if (!_minionIds.Contains(id))
			{
				if (_killMinionOnCasterDie && Caster.gameObject.GetInstanceID() == id)
				{
					for (int i = _minions.Count - 1; i >= 0; i--)
					{
						Actor actor = _minions[i];
						if (actor)
						{
							actor.Health.CurrentHealth = 0f;
						}
					}
				}
				return;
			}
			// Walks backward so RemoveAt does not skip the next entry.
			for (int i = _minions.Count - 1; i >= 0; i--)
			{
				Actor minion = _minions[i];
				if (minion.gameObject.GetInstanceID() == id)
				{
					if (this.OnMinionDieEvent != null)
					{
						this.OnMinionDieEvent(minion);
					}
					MinionDie(minion);
					_minionIds.Remove(minion.gameObject.GetInstanceID());
					_minions.RemoveAt(i);
				}
			}
			// In this second sweep, destroyed entries are dropped without any event, and inactive
			// minions are handled as deaths too.
			for (int i = _minions.Count - 1; i >= 0; i--)
			{
				Actor minion = _minions[i];
				if (!minion)
				{
					_minions.RemoveAt(i);
					continue;
				}
				if (!minion.gameObject.activeInHierarchy)
				{
					if (this.OnMinionDieEvent != null)
					{
						this.OnMinionDieEvent(minion);
					}
					MinionDie(minion);
					_minionIds.Remove(minion.gameObject.GetInstanceID());
					_minions.RemoveAt(i);
				}
			}
			// Reached only after a minion id was seen; with no minions left, the UnityEvent and
			// the AllMinionDie hook fire.
			if (_minions.Count == 0)
			{
				_onAllMinionDie.Invoke();
				AllMinionDie();
			}
		}

		protected virtual void MinionDie(Actor minion)
		{
		}

		protected virtual void AllMinionDie()
		{
		}

		protected override void OnCasting()
		{
			base.OnCasting();
			// A monster-team caster skips summoning when more than 30 enemies exist (for example
			// 31), and the cast ends at once.
			if (GameManager.AllEnemies != null && Caster.TeamId == (int)TeamManager.Team.monster && GameManager.AllEnemies.Count > 30)
			{
				IsExecuting = false;
				return;
			}
			if (_killExistingMinions)
			{
				// Listeners hear the death before health is zeroed, and each id is dropped first
				// so the "hzero" that zero health raises finds no match.
				for (int i = _minions.Count - 1; i >= 0; i--)
				{
					Actor actor = _minions[i];
					if (actor)
					{
						if (this.OnMinionDieEvent != null)
						{
							this.OnMinionDieEvent(actor);
						}
						_minionIds.Remove(actor.gameObject.GetInstanceID());
						actor.Health.CurrentHealth = 0f;
					}
				}
				_minions.Clear();
				_minionIds.Clear();
			}
			Caster.MovementEngine.BlockMovement = true;
			// No casting animation or no such event on the skeleton means no animation event to
			// wait for, so spawning happens now.
			if (!CastingAnimation.IsNotEmpty())
			{
				Summoning();
				IsExecuting = false;
			}
			else if (_summonEventData == null)
			{
				Summoning();
				IsExecuting = false;
			}
		}

		protected override void OnExecuting()
		{
			base.OnExecuting();
			// With no casting animation this never ends execution, because OnCasting has already
			// done so.
			if (CastingAnimation.IsNotEmpty() && Caster.AnimationEngine.EnsureSetAnimation(CastingAnimation, loop: false) && Caster.AnimationEngine.IsCurrentAnimationComplete)
			{
				IsExecuting = false;
			}
		}

		protected override void OnExit()
		{
			base.OnExit();
			// Movement stays blocked while a status tagged BLOCK_MOVEMENT is on the caster.
			if (!Caster.StatusEngine.HasStatusWithTag(StatusTag.BLOCK_MOVEMENT))
			{
				Caster.MovementEngine.BlockMovement = false;
			}
			Caster.AnimationEngine.ChangeAnimation("idle", loop: true);
		}

		/// <summary>
		/// Spawns Amount minions per prefab; two prefabs with Amount 2 give four minions. Each one
		/// is placed at a random point of the local bound, offset by the caster's position and
		/// clamped to the caster's movement bound. OnSummonMinionEvent fires before the attribute
		/// setter, the team change and tracking, so listeners see the minion before those steps.
		/// </summary>
		private void Summoning()
		{
			foreach (MinionPrefab minionPrefab in _monsterPrefabs)
			{
				for (int i = 0; i < minionPrefab.Amount; i++)
				{
					Vector3 position = MathUtils.RandomPointInBound2D(_localBound) + Caster.CachedTransform.position;
					position = MathUtils.Bound2D(position, Caster.MovementEngine.MovementBound);
					if (_summonEffect)
					{
						PoolFactory.Spawn(_summonEffect, position, Quaternion.identity);
					}
					GameObject minionObject = PoolFactory.Spawn(minionPrefab.Prefab, position, Quaternion.identity);
					Actor actor = minionObject.GetComponent<Actor>();
					// A spawned object without an Actor is left untracked, though its summon
					// effect has already played.
					if (!actor)
					{
						continue;
					}
					if (this.OnSummonMinionEvent != null)
					{
						this.OnSummonMinionEvent(actor);
					}
					if (minionPrefab.AttributeSetter)
					{
						minionPrefab.AttributeSetter.SetAttributes(actor, Caster);
					}
					actor.ChangeTeam(Caster.TeamId);
					actor.HPBarSprite = Caster.HPBarSprite;
					actor.MovementEngine.MovementBound = Caster.MovementEngine.MovementBound;
					_minions.Add(actor);
					_minionIds.Add(minionObject.GetInstanceID());
					// A Minion component is optional; when present, it records the caster and this
					// skill's id.
					Minion minion = minionObject.GetComponent<Minion>();
					if (minion)
					{
						minion.Master = Caster;
						minion.SummonSkillId = Id;
					}
				}
			}
		}

		/// <summary>
		/// Subscribed to every event of the caster's animation, so it acts only while executing, on
		/// the matching event and while the casting animation plays.
		/// </summary>
		protected virtual void OnSummon(TrackEntry trackEntry, Spine.Event e)
		{
			if (IsExecuting && _summonEventData == e.data && Caster.AnimationEngine.IsPlaying(CastingAnimation))
			{
				Summoning();
			}
		}
	}
}
