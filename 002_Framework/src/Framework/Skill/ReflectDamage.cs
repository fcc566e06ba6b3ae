/*
 * While enabled, listens for "damresult". When the caster is the defender, it sends a share of the
 * calculated damage back through its own damage dealer, either to the attacker or to each enemy in
 * sight within a radius. At awake the dealer's source is flagged as reflected, unevadable and
 * non-hurting, with raw type. Its value is overwritten on every reflection.
 */
using LanrarixGames.EventSystem;
using Framework.Character;
using Framework.Damage;
using Framework.Skill;
using UnityEngine;
using LanrarixGames.Inspector;
namespace Framework.Skill
{
    /// <summary>
    /// Allow unit can reflect damage to the attacker, this class is independent from DamageDealer system,
    /// so it can be attached to any unit depend on the design
    /// </summary>
    public class ReflectDamage : BaseSkill
    {
        #region <<PRIVATE>>

        #region <<Serialized>>
        [SerializeField]
        private DamageDealer _damageDealer;
        [SerializeField]
        private bool _reflectAround;
        [HideConditional("_reflectAround", true)]
        [SerializeField]
		private float _radius;

        /// <summary>
        /// Multiplied directly with the damage. The heavy upgrader passes percent divided by 100,
        /// so 15 arrives as 0.15.
        /// </summary>
        [Range(0f, 100)]
        [SerializeField]
        private float _reflectPercentage;

        [SerializeField]
        private DamageType _reflectDamageType;
        #endregion <<Serialized>>

        #endregion <<PRIVATE>>

        #region <<PUBLIC>>
        #region <<PROPERTIES>>
        public float ReflectPercentage { get { return _reflectPercentage; } set { _reflectPercentage = value; } }

        #endregion<<PROPERTIES>>

        #region <<PUBLIC_METHODS>>
        public override void UnityEnable()
        {
            base.UnityEnable();
            Messenger.AddListener<Actor, Actor, float, int>("damresult", OnAfterCalculation);
        }

        public override void UnityDisable()
        {
            base.UnityDisable();
            Messenger.RemoveListener<Actor, Actor, float, int>("damresult", OnAfterCalculation);
        }

        public override void UnityAwake()
        {
            base.UnityAwake();
            _damageDealer.DamageSource.IsReflected = true;
            _damageDealer.DamageSource.CannotEvade = true;
            _damageDealer.DamageSource.CannotHurt = true;
            _damageDealer.DamageSource.Type = DamageType.RAW;
        }
        #endregion<<PUBLIC_METHODS>>
        #endregion <<PUBLIC>>

        #region <<PRIVATE_METHODS>>
        private void OnAfterCalculation(Actor attacker, Actor defender, float damage, int skillId)
        {
            // Skill no need to run
            if (IsLocked || defender == null || attacker == null || defender != Caster)
            {
                return;
            }
            // Example: a 200 damage hit with 0.15 reflects 30.
            _damageDealer.DamageSource.Value = damage * _reflectPercentage;

            if (_reflectAround)
            {
               foreach (var unit in Caster.TargetFinder.InSightEnemy)
                {
                    if (unit == null)
                    {
                        continue;
                    }
					// Squared distances avoid a square root. A unit 3 away passes a radius of 4
					// because 9 is not above 16.
					var sqrDist = Vector3.SqrMagnitude(unit.CachedTransform.position - Caster.CachedTransform.position);
					// Verify distance is valid
					if (sqrDist > _radius * _radius)
					{
						continue;
					}
					// The defender, which is the caster, is passed as the dealing side. Each enemy
					// in range takes the full reflected value; it is not split among them.
					_damageDealer.DealDamage(defender, unit, Id);
				}
            }
            else
            {
				_damageDealer.DealDamage(defender, attacker, Id);
			}
			
		}
        #endregion <<PRIVATE_METHODS>>
    }
}
