/*
 * Ends an actor's life after a set time. While the actor is neither dead nor in the end-of-life
 * state, elapsed time accumulates. On reaching the lifetime it broadcasts "endlifetime" with its
 * object id, invokes the UnityEvent and enters the configured state. The timer is zeroed on
 * disable and on Reset, so a pooled instance starts its count fresh.
 */
using TelraNor.EventSystem;
using TelraNor.StateMachine;
using System;
using TypeReferences;
using UnityEngine;
using UnityEngine.Events;

#pragma warning disable 649
namespace Framework.Character
{
    public class LifeTimeActor : Actor
    {
		[SerializeField]
		[ClassExtends(typeof(State))]
		private ClassTypeReference _endLifeTimeState;

        [SerializeField]
        private float _lifeTime;

		[SerializeField]
		private UnityEvent _onEndLifeTime;

		private float _timer;

        public float LifeTime
        {
            get
            {
                return _lifeTime;
            }
            set
            {
                _lifeTime = value;
            }
        }

        protected override void OnDisable()
        {
			base.OnDisable();
            _timer = 0f;
        }

		protected override void Update()
		{
			base.Update();
			if (!Die && !IsCurrentState(_endLifeTimeState))
			{
				_timer += Time.deltaTime;
				if (_timer >= _lifeTime)
				{
					_timer = 0f;
					Messenger.Broadcast<int, Actor>("endlifetime", gameObject.GetInstanceID(), this);
					_onEndLifeTime.Invoke();
					// With no end state set, the timer restarts from zero, so the broadcast and
					// the event repeat once per lifetime.
					if (_endLifeTimeState.Type != null)
					{
						ChangeState(_endLifeTimeState);
					}
				}
			}
		}

		public override void Reset()
		{
			base.Reset();
			_timer = 0f;
		}
    }
}
