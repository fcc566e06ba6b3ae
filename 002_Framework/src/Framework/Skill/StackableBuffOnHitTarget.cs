/*
 * A status whose attribute buff grows each time its actor hits with a chosen skill. Starting it
 * adds the modifier to the parent actor. Each matching hit raises the stack, sets the value to
 * stack times percentage and restarts the duration. Ending clears the stack, zeroes the value and
 * removes the modifier.
 */
using Framework.Attributes;
using Framework.Character;
using Framework.Status;
using LanrarixGames.EventSystem;
using UnityEngine;

namespace Framework.Skill
{
	public class StackableBuffOnHitTarget : BaseStatus
	{
		[SerializeField] private int _skillId;
		[SerializeField, Range( 1, 30 )] private int _maxBuffStack = 20;
		[SerializeField, Range( 0, 1 )] private float _buffPercentage;
		[SerializeField] private ModifierData _buffData;
		
		private Actor _actor;
		private int   _currentStack;

		protected override void Awake()
		{
			base.Awake();
			// Listens for the object's whole life; IsRunning in OnHit ignores hits outside the
			// status.
			Messenger.AddListener<Actor, int, int>( "hit", OnHit );
		}

		private void OnDestroy()
		{
			Messenger.RemoveListener<Actor, int, int>( "hit", OnHit );
		}

		private void OnHit( Actor attacker, int id, int skillId )
		{
			if ( !IsRunning || _currentStack >= _maxBuffStack || attacker == null || attacker != _actor || skillId != _skillId )
			{
				return;
			}

			++_currentStack;
			// At 0.05 per stack the third hit gives 0.15, and stacking halts at the max.
			_buffData.Modifier.Value = _currentStack * _buffPercentage;
			ResetDuration();
		}

		public override void StartStatus()
		{
			base.StartStatus();
			_actor = GetComponentInParent<Actor>();
			if ( _actor != null )
			{
				_actor.Attribute.AddModifier( _buffData.AttributeName, _buffData.Modifier );
			}
		}

		public override void Execute()
		{
			base.Execute();
		}

		protected override void End()
		{
			base.End();
			_currentStack = 0;
			_buffData.Modifier.Value = 0;
			if ( _actor != null )
			{
				_actor.Attribute.RemoveModifier( _buffData.AttributeName, _buffData.Modifier );
			}
		}
	}
}
