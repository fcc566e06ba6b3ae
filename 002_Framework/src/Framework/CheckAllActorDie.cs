/*
 * Invokes a serialized UnityEvent once all listed actors are dead, rechecking whenever a
 * death-animation-end message arrives through Messenger while enabled.
 */
using Framework.Character;
using LanrarixGames.EventSystem;
using UnityEngine;
using UnityEngine.Events;

namespace Framework
{
    public class CheckAllActorDie : MonoBehaviour
    {
        [SerializeField] private Actor[] _actors;
        [SerializeField] private UnityEvent _onAllDie;
        private bool _allDead;

        private void OnEnable()
        {
            Messenger.AddListener<int>("endieanim", OnDieAnimationEnd);
        }

        private void OnDisable()
        {
            Messenger.RemoveListener<int>("endieanim", OnDieAnimationEnd);
        }

        private void OnDieAnimationEnd(int id)
        {
            // After firing, the flag stays true, so the event fires at most once and later
            // messages return here.
            if (_allDead) return;
            _allDead = true;
            // The message id is ignored; null entries count as dead, so an empty array fires on
            // the first message.
            for (int i = 0; i < _actors.Length; i++)
            {
                var actor = _actors[i];
                if (actor != null && !actor.Die)
                {
                    _allDead = false;
                    break;
                }
            }

            if (_allDead) _onAllDie.Invoke();
        }
    }
}
