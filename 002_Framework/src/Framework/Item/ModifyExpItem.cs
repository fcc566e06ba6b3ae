/*
 * Grants extra experience to the item's actor on each matching experience-gain message from
 * Messenger; the item's lifecycle overrides do nothing.
 */
using LanrarixGames.EventSystem;
using UnityEngine;
using UnityEngine.UI;

namespace Framework.Item
{
    public class ModifyExpItem : BaseItem
    {
        [Range(0, 10)] [SerializeField] private float _buffPercentage;

        private void OnEnable()
        {
            Messenger.AddListener<int, int>("gexp", OnGainExp);
        }

        private void OnDisable()
        {
            Messenger.RemoveListener<int, int>("gexp", OnGainExp);
        }

        private void OnGainExp(int id, int exp)
        {
            // Messages for other GameObjects, or arriving with no actor set, are skipped.
            if (Actor == null || Actor.gameObject.GetInstanceID() != id) return;
            // The bonus is exp times the factor, truncated toward zero when cast: 50 exp at 0.25
            // adds 12.
            var gainExp = exp * _buffPercentage;
            GameManager.expHero[Actor.Id] += (int) gainExp;
        }

        public override void Begin()
        {
        }

        public override void End()
        {
        }

        public override void Execute()
        {
        }
    }
}
