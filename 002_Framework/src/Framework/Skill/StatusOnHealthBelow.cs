/*
 * Adds a set of statuses to the parent actor once, on the first frame its health fraction is at or
 * below the threshold. Re-enabling arms it again.
 */
using Framework.Character;
using UnityEngine;

namespace Framework.Skill
{
	public class StatusOnHealthBelow : MonoBehaviour
	{
		[SerializeField, Range( 0, 1 )] private float _threshold;
		[SerializeField] private GameObject[] _statuses;

		private Actor _actor;
		private bool _active;

		private void Awake()
		{
			_actor = GetComponentInParent<Actor>();
		}

		private void OnEnable()
		{
			_active = false;
		}

		private void Update()
		{
			if (!_active && _actor.Health.CurrentHealthPercentage <= _threshold)
			{
				_active = true;
				_actor.StatusEngine.AddStatuses( gameObject, gameObject.GetInstanceID(), _statuses );
			}
		}
	}
}
