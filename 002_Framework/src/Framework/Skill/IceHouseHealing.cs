/*
 * Heals the allies in sight of an ice house actor while a collider tagged "ColdFeet" overlaps it.
 * The trigger callbacks switch a heal flag. While the flag is set, Update adds up frame time and,
 * once per period, broadcasts "buffh" for each ally with a share of that ally's max health.
 */
namespace Framework.Skill
{
    using DG.Tweening;
    using LanrarixGames.EventSystem;
    using Framework.Character;
    using Framework.Damage;
    using Framework.Skill;
    using UnityEngine;
	using Framework.EventManager;
	using Framework.Status;
	using Framework.Attributes;

	public class IceHouseHealing : MonoBehaviour
    {
        [SerializeField]
        private Actor _iceHouse;
        [Range(0f, 1f)]
        [SerializeField]
        private float _healthPercentage;
        [Range(0f, 10f)]
        [SerializeField]
        private float _period;
        [SerializeField]
        private bool _canHeal;
        private float _timer;
        private void OnEnable()
        {
            // Each enable starts from a zero timer with healing off, so a new trigger stay is
            // needed before any heal.
            _timer = 0;
            _canHeal = false;
        }
        private void Update()
        {
            if (_canHeal)
            {
                _timer += Time.deltaTime;
                // Example: period 2 and percentage 0.1 give an ally with 500 max health 50 every
                // two seconds. A period of 0 heals on every frame.
                if (_timer >= _period)
                {
                    _timer = 0;
                    foreach (var ally in _iceHouse.TargetFinder.InSightAllies)
                    {
                        Messenger.Broadcast("buffh", ally.gameObject, (ally.Health.MaxHealth * _healthPercentage));
                    }
                }
            }
        }
        private void OnTriggerStay2D(Collider2D other)
        {
            if (!_canHeal && other.CompareTag("ColdFeet") )
            {
                _canHeal = true;
            }
        }
        private void OnTriggerExit2D(Collider2D other)
        {
            // Any ColdFeet collider that leaves clears the flag, even if another one still
            // overlaps; the next stay callback sets it again.
            if (_canHeal && other.CompareTag("ColdFeet"))
            {
                _canHeal = false;
            }
        }
    }
}
