/*
 * While enabled, listens for "crit" messages. When the attacker is one of Players, it adds the
 * status to that attacker with this talent as the source and its instance id as the key; the
 * defender is ignored.
 */
using Framework.Character;
using TelraNor.EventSystem;
using UnityEngine;

namespace Framework.Talent
{
    public class StatusOnCritTalent : BaseTalent
    {
        [SerializeField]
        private GameObject _status;

        private void OnEnable()
        {
            Messenger.AddListener<Actor, Actor>("crit", OnCrit);
        }

        private void OnDisable()
        {
            Messenger.RemoveListener<Actor, Actor>("crit", OnCrit);
        }

        private void OnCrit(Actor attacker, Actor defender)
        {
            if (attacker == null || !Players.Contains(attacker))
            {
                return;
            }
            attacker.StatusEngine.AddStatus(gameObject, gameObject.GetInstanceID(), _status);
        }
    }
}
