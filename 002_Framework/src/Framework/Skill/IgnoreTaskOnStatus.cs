/*
 * Keeps a task's Ignore flag set while a status of the chosen type is on a given object. The
 * add-status message sets it and the remove-status message clears it.
 */
using Framework.Status;
using LanrarixGames.EventSystem;
using LanrarixGames.TaskManagement;
using TypeReferences;
using UnityEngine;

namespace Framework.Skill
{
	public class IgnoreTaskOnStatus : MonoBehaviour
	{
		[SerializeField, ClassExtends(typeof(BaseStatus))] private ClassTypeReference _statusType;
		[SerializeField] private Task _task;
		[SerializeField] private GameObject _listener;
		
		private void OnEnable()
		{
			Messenger.AddListener<GameObject, BaseStatus>("ast", OnAddStatus);
			Messenger.AddListener<GameObject, BaseStatus>("rst", OnRemoveStatus);
		}

		private void OnDisable()
		{
			Messenger.RemoveListener<GameObject, BaseStatus>("ast", OnAddStatus);
			Messenger.RemoveListener<GameObject, BaseStatus>("rst", OnRemoveStatus);
		}

		private void OnAddStatus( GameObject go, BaseStatus status )
		{
			// Matches the object by instance id and the status by exact runtime type, so
			// subclasses of the chosen status do not match and other objects' messages are
			// ignored.
			if ( go.GetInstanceID() != _listener.GetInstanceID() || status.GetType() != _statusType.Type )
			{
				return;
			}

			_task.Ignore = true;
		}

		private void OnRemoveStatus( GameObject go, BaseStatus status )
		{
			if ( go.GetInstanceID() != _listener.GetInstanceID() || status.GetType() != _statusType.Type )
			{
				return;
			}

			_task.Ignore = false;
		}
	}
}
