/*
 * Start looks up the named Spine event and subscribes the result callback. Casting stops and
 * blocks movement. Executing ends once the casting animation completes, and exit unblocks movement
 * and returns to idle. On the event, up to the target number of enemies in sight each get the dice
 * status, which receives a copy of this skill's damage dealer data.
 */
using Framework.Damage;
using Framework.Skill;
using Framework.Status;
using Spine;
using UnityEngine;

namespace Framework.Skill
{
	public class RiskyDice : BaseSkill
	{
		[SerializeField]
		private GameObject _diceStatus;
		[SerializeField]
		private string _eventName;
		[SerializeField]
		private DamageDealer _damageDealer;
		[SerializeField]
		[Range(1, 10)]
		private int _targetNumber;
		private EventData _eventData;
		public GameObject DiceStatus
		{
			get
			{
				return _diceStatus;
			}
		}

		public override void UnityStart()
		{
			base.UnityStart();
			_eventData = Caster.AnimationEngine.FindEvent(_eventName);
			if (_eventData != null)
			{
				Caster.AnimationEngine.SubcribeEvent(OnResult);
			}
			_damageDealer.DamageSource.CannotEvade = true;
			// Set at start so every copy made from this dealer carries the caster as owner.
			_damageDealer.Owner = Caster;
		}

        protected override void OnCasting()
        {
            base.OnCasting();
			Caster.MovementEngine.IsMoving = false;
			Caster.MovementEngine.BlockMovement = true;
			AwakeRiskyDiceStatus.CardCount = 0;
        }

        protected override void OnExit()
        {
            base.OnExit();
			Caster.MovementEngine.BlockMovement = false;
			Caster.AnimationEngine.ChangeAnimation("idle", true);

        }
 
        protected override void OnExecuting()
        {
            base.OnExecuting();
			if (Caster.AnimationEngine.EnsureSetAnimation(CastingAnimation, false) && Caster.AnimationEngine.IsCurrentAnimationComplete)
            {
				IsExecuting = false;
            }
			
        }

        private void OnResult(TrackEntry trackEntry, Spine.Event e)
		{
			// Reacts only to this skill's event, only while executing and only while the casting
			// animation is playing.
			if (!IsExecuting || _eventData != e.data || !Caster.AnimationEngine.IsPlaying(CastingAnimation))
			{
				return;
			}
			if (Caster.TargetFinder.NumberOfEnemyInSight == 0)
			{
                return;
			}

			for (int i = 0; i < _targetNumber; i++)
			{
				// Stops early when fewer enemies are in sight. A target number of 5 with 3 enemies
				// in sight reaches indices 0 to 2.
				if (i == Caster.TargetFinder.NumberOfEnemyInSight)
				{
					break;
				}
				var target = Caster.TargetFinder.InSightEnemy[i];
				var status = target.StatusEngine.AddStatus(Caster.gameObject, gameObject.GetInstanceID(), _diceStatus, false);
				// AddStatus can return null; only a status that comes back gets the dealer copy.
				if (status != null)
				{
					status.GetComponent<DamageDealer>().CopyData(_damageDealer);
				}
			}
		}
    }
}
