/*
 * Links the caster to each summoned minion with a chain and, while the skill executes, damages
 * enemies crossing the chains once per damage period. Summon events add and remove chains in a
 * dictionary keyed by the minion's Actor instance id. The first chain shows a fire aura on the
 * caster, and removing the last chain hides it. A "hzero" message for the caster clears every
 * chain. When the skill is locked, Awake allocates nothing and enable and disable skip all
 * subscriptions.
 */
using System.Collections.Generic;
using Framework.Character;
using Framework.Damage;
using TelraNor.Util;
using UnityEngine;

#pragma warning disable 649
namespace Framework.Skill
{
	public class FireChains : BaseSkill
	{
		[SerializeField]
		private DamageDealer _damageDealer;

		[SerializeField]
		[Range(1f, 10f)]
		private float _radius = 2f;

		[SerializeField]
		[Range(1f, 30f)]
		private int _targetNumber = 10;

		[SerializeField]
		[Range(0f, 10f)]
		private float _damagePeriod = 1f;

		[SerializeField]
		private Summon[] _summonSkill;

		[SerializeField]
		private Transform _chainConnect;

		[SerializeField]
		private GameObject _fireAuraPrefab;

		[SerializeField]
		private GameObject _chainsPrefab;

		private Dictionary<int, Chains> _chainDict;

		private RaycastHit2D[] _hits;

		private float _timer;

		private GameObject _auraEffect;

		public override void UnityEnable()
		{
			base.UnityEnable();
			if (IsLocked)
			{
				return;
			}
			for (int i = 0; i < _summonSkill.Length; i++)
			{
				Summon summon = _summonSkill[i];
				summon.OnSummonMinionEvent += OnSummonMinion;
				summon.OnMinionDieEvent += OnMinionDie;
			}
			TelraNor.EventSystem.Messenger.AddListener<int>("hzero", OnCasterDie);
		}

		public override void UnityDisable()
		{
			base.UnityDisable();
			if (IsLocked)
			{
				return;
			}
			for (int i = 0; i < _summonSkill.Length; i++)
			{
				Summon summon = _summonSkill[i];
				summon.OnSummonMinionEvent -= OnSummonMinion;
				summon.OnMinionDieEvent -= OnMinionDie;
			}
			TelraNor.EventSystem.Messenger.RemoveListener<int>("hzero", OnCasterDie);
		}

		public override void UnityAwake()
		{
			base.UnityAwake();
			if (!IsLocked)
			{
				// The capacity comes from the first summon skill, so at least one must be
				// assigned.
				_chainDict = new Dictionary<int, Chains>(_summonSkill[0].LimitMinionNumber);
				_hits = new RaycastHit2D[_targetNumber];
			}
		}

		protected override void OnExecuting()
		{
			base.OnExecuting();
			// With a period of 1 at 60 frames per second, damage lands about every 60 frames; any
			// overshoot is dropped when the timer resets.
			_timer += Time.deltaTime;
			if (_timer < _damagePeriod)
			{
				return;
			}
			_timer = 0f;
			// Each chain is cast separately, so an enemy crossing two chains takes damage twice
			// per tick.
			foreach (Chains chain in _chainDict.Values)
			{
				int hitCount = Physics2D.LinecastNonAlloc(chain.StartPosition, chain.EndPosition, _hits, Caster.EnemyLayerMask);
				if (hitCount <= 0)
				{
					continue;
				}
				// Only the first hitCount entries are this chain's; later slots hold earlier casts' hits.
				for (int i = 0; i < hitCount; i++)
				{
					RaycastHit2D hit = _hits[i];
					if (hit && hit.collider)
					{
						Actor actor = hit.collider.GetComponent<Actor>();
						if (actor)
						{
							_damageDealer.DealDamage(Caster, actor, Id);
						}
					}
				}
			}
		}

		private void OnSummonMinion(Actor minion)
		{
			if (!IsLocked && !_chainDict.ContainsKey(minion.GetInstanceID()))
			{
				// The first chain brings up the caster aura, reactivating the earlier instance
				// rather than spawning another.
				if (_chainDict.Count == 0 && _fireAuraPrefab)
				{
					if (_auraEffect)
					{
						_auraEffect.SetActive(true);
					}
					else
					{
						_auraEffect = PoolFactory.Spawn(_fireAuraPrefab, _chainConnect);
					}
				}
				Chains chains = PoolFactory.Spawn<Chains>(_chainsPrefab, Vector3.zero, Quaternion.identity);
				// The minion's graphic must have a child named FireChain; the chain ends there and
				// a second aura is parented to it.
				Transform anchor = minion.GraphicTransform.Find("FireChain");
				chains.Connect(_chainConnect, anchor);
				if (_fireAuraPrefab)
				{
					PoolFactory.Spawn(_fireAuraPrefab, anchor);
				}
				_chainDict.Add(minion.GetInstanceID(), chains);
			}
		}

		private void OnMinionDie(Actor minion)
		{
			if (IsLocked || !_chainDict.ContainsKey(minion.GetInstanceID()))
			{
				return;
			}
			Transform anchor = minion.GraphicTransform.Find("FireChain");
			if (_fireAuraPrefab)
			{
				// The aura spawned under the anchor is taken to be its first child.
				PoolFactory.Despawn(anchor.GetChild(0));
			}
			Chains chains = _chainDict[minion.GetInstanceID()];
			if (chains)
			{
				PoolFactory.Despawn(chains.gameObject);
			}
			_chainDict.Remove(minion.GetInstanceID());
			if (_chainDict.Count == 0 && _auraEffect)
			{
				_auraEffect.SetActive(value: false);
			}
		}

		private void OnCasterDie(int id)
		{
			// Compares against the caster's GameObject id.
			if (!IsLocked && Caster.gameObject.GetInstanceID() == id)
			{
				foreach (Chains chains in _chainDict.Values)
				{
					if (chains)
					{
						PoolFactory.Despawn(chains.gameObject);
					}
				}
				_chainDict.Clear();
				if (_auraEffect)
				{
					_auraEffect.SetActive(false);
				}
			}
		}
	}
}
