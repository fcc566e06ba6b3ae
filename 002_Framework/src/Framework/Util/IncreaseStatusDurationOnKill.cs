/*
 * Listens for the global "killby" message from Awake until OnDestroy. When the credited attacker
 * is the source object of this object's running status, that status is extended by _amount. Kills
 * by others, a null attacker, and a missing or stopped status are ignored.
 */
using Framework.Character;
using Framework.Status;
using TelraNor.EventSystem;
using UnityEngine;

namespace Framework.Util
{
    public class IncreaseStatusDurationOnKill : MonoBehaviour
    {
        [SerializeField] [Range(0, 10)] private float _amount;
        private BaseStatus _status;

        private void Awake()
        {
            _status = GetComponent<BaseStatus>();
            Messenger.AddListener<Actor, Actor, int>("killby", OnKillBy);
        }

        private void OnDestroy()
        {
            Messenger.RemoveListener<Actor, Actor, int>("killby", OnKillBy);
        }

        private void OnKillBy(Actor target, Actor attacker, int skillId)
        {
            if (_status == null || attacker == null || !_status.IsRunning || attacker.gameObject != _status.SourceGameObject)
                return;

            _status.IncreaseDuration(_amount);
        }
    }
}
