/*
 * When a duration-end message carries this actor's instance id, broadcasts the actor's object and
 * spawns each configured prefab at this position.
 */
using LanrarixGames.EventSystem;
using UnityEngine;

namespace Framework.Skill
{
	public class CastOnEndDuration : MonoBehaviour
	{
		[SerializeField] private GameObject[] _prefabs;

		private Character.Actor _actor;

		private void Awake()
		{
			_actor = GetComponentInParent<Character.Actor>();
		}

		private void OnEnable()
		{
			Messenger.AddListener<int>( "hduend", OnEndDuration );
		}

		private void OnDisable()
		{
			Messenger.RemoveListener<int>( "hduend", OnEndDuration );
		}

		private void OnEndDuration( int id )
		{
			// Ignores other objects' messages, and every message when no parent Actor was found.
			if ( _actor == null || id != _actor.gameObject.GetInstanceID() )
			{
				return;
			}

			Messenger.Broadcast( "conend", _actor.gameObject );
			if ( _prefabs != null )
			{
				foreach ( var prefab in _prefabs )
				{
					PoolFactory.Spawn( prefab, transform.position, Quaternion.identity );
				}
			}
		}
	}
}
