/*
 * Raises a CastOnHit trigger chance each time the watched skill's caster is credited with a kill
 * by that skill, and resets the chance to its starting value when the cast-on-hit skill begins
 * casting. Both listeners are attached in OnEnable and removed in OnDisable. A locked or ignored
 * skill changes nothing.
 */
using LanrarixGames.EventSystem;
using Framework.Character;
using UnityEngine;

namespace Framework.Skill
{
    public class IncreaseChanceOnKill : MonoBehaviour
    {
        [SerializeField]
        private BaseSkill _skill;

        [SerializeField]
        private CastOnHit _castOnHit;

        [Range(0f, 1f)]
        [SerializeField]
        private float _increaseChancePerKill;

        private float _chance;
        private float _baseChance;
        private bool _casted;

        private void OnEnable()
        {
            Messenger.AddListener<Actor, Actor, int>("killby", OnKillBy);
            _castOnHit.Skill.OnCastingEvent.AddListener(OnCasting);
        }

        private void OnDisable()
        {
            Messenger.RemoveListener<Actor, Actor, int>("killby", OnKillBy);
            _castOnHit.Skill.OnCastingEvent.RemoveListener(OnCasting);
        }

        private void Start()
        {
            // Start runs after OnEnable, so the base is the configured chance captured before any
            // kill bonus is added.
            _baseChance = _castOnHit.Chance;
        }

        private void OnKillBy(Actor target, Actor attacker, int skillId)
        {
            // Only kills by this skill's own caster with a matching skill id count.
            if (_skill.IsLocked || _skill.Ignore || attacker == null || attacker != _skill.Caster || _skill.Id != skillId)
                return;

            _chance += _increaseChancePerKill;
            // Example: base 0.2 and an increase of 0.1 per kill give 0.5 after three kills; the
            // clamp keeps the result between 0 and 1.
            _castOnHit.Chance = Mathf.Clamp(_baseChance + _chance, 0f, 1f);
        }

        private void OnCasting()
        {
            if (_skill.IsLocked || _skill.Ignore)
                return;

            // Each cast uses up the built-up bonus, so the count starts again from the base
            // chance.
            _castOnHit.Chance = _baseChance;
            _chance = 0;
        }
    }
}
