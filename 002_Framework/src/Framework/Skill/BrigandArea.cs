/*
 * Casts an area skill. Movement is blocked while casting, and the casting animation plays once and
 * ends execution when it completes. On the named Spine event, a pooled surface actor is spawned at
 * the caster with the caster's enemy mask, master and damage dealer. Exit unblocks movement.
 */
using Framework.Attributes;
using Framework.Damage;
using UnityEngine;
using Spine;

#pragma warning disable 649
namespace Framework.Skill
{
	public class BrigandArea : BaseSkill
	{
		[SerializeField]
		private string _eventName;

		[SerializeField]
		private GameObject _briganSurface;

		[SerializeField]
		private DamageDealer _damageDealer;

		private EventData _attackEventData;

		public override void UnityStart()
		{
			base.UnityStart();
			_attackEventData = Caster.AnimationEngine.FindEvent(_eventName);
			// If the skeleton lacks the named event, the handler is never subscribed and no
			// surface spawns.
			if (_attackEventData != null)
			{
				Caster.AnimationEngine.SubcribeEvent(OnAttack);
			}
		}

		protected override void OnCasting()
		{
			base.OnCasting();
			Caster.MovementEngine.BlockMovement = true;
		}

		protected override void OnExit()
		{
			base.OnExit();
			Caster.MovementEngine.BlockMovement = false;
		}

		protected override void OnExecuting()
		{
			base.OnExecuting();
			if (Caster.AnimationEngine.EnsureSetAnimation(CastingAnimation, loop: false) && Caster.AnimationEngine.IsCurrentAnimationComplete)
			{
				IsExecuting = false;
			}
		}

		private void OnAttack(TrackEntry trackEntry, Spine.Event e)
		{
			// The handler hears every event of the caster's animation, so it acts only while this
			// skill executes, the event matches and the casting animation is playing.
			if (IsExecuting && _attackEventData == e.data && Caster.AnimationEngine.IsPlaying(CastingAnimation))
			{
				Character.LifeTimeActor lifeTimeActor = PoolFactory.Spawn<Character.LifeTimeActor>(_briganSurface, Caster.CachedTransform.position, Quaternion.identity);
				lifeTimeActor.EnemyLayerMask = Caster.EnemyLayerMask;
				BrigandSurfaceState state = lifeTimeActor.GetState<BrigandSurfaceState>();
				state.Master = Caster;
				state.DamageDealer = _damageDealer;
			}
		}
	}
}
