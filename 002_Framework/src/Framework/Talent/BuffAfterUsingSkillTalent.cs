/*
 * Copies the temporary attacker and defender values from a template LimitUseTempAttribute on this
 * object into a new effect on each player's normal-attack DamageDealer. Each copy is stored under
 * that player's GameObject instance id. When a tracked player sends a "cast" message, that
 * player's own copy is Reset. Awake must run before Begin, because it builds the dictionary and
 * reads the template.
 */
using Framework.Attributes;
using Framework.Character;
using Framework.Damage;
using Framework.Item;
using TelraNor.EventSystem;
using System.Collections.Generic;
using UnityEngine;

namespace Framework.Talent
{
    public class BuffAfterUsingSkillTalent : BaseTalent
    {
        private LimitUseTempAttribute _limitUseTempAttribute;
        private Dictionary<int, LimitUseTempAttribute> _effectDict;

        private void OnEnable()
        {
            Messenger.AddListener<Actor, Skill.BaseSkill>("cast", OnCastSkill);
        }

        private void OnDisable()
        {
            Messenger.RemoveListener<Actor, Skill.BaseSkill>("cast", OnCastSkill);
        }

        void Awake()
        {
            // This is a template only; each player's effect gets copies of its AttackerTemp and
            // DefenderTemp in Begin.
            _limitUseTempAttribute = GetComponent<LimitUseTempAttribute>();
            _effectDict = new Dictionary<int, LimitUseTempAttribute>();
        }

        private void OnCastSkill(Actor caster, Skill.BaseSkill skill)
        {
            // Skips casters that are null, are not in Players, or have no effect registered yet,
            // such as before Begin.
            if (caster == null || !Players.Contains(caster) || !_effectDict.ContainsKey(caster.gameObject.GetInstanceID()))
            {
                return;
            }

            _effectDict[caster.gameObject.GetInstanceID()].Reset();
        }

        public override void Begin()
        {
            base.Begin();
            foreach (var actor in Players)
            {
                DamageDealer damageDealer = actor.SkillEngine.GetSkillById(-1).GetComponentInChildren<DamageDealer>();
                var buffAfterUsingSkill = damageDealer.gameObject.AddComponent<LimitUseTempAttribute>();
                buffAfterUsingSkill.AttackerTemp = _limitUseTempAttribute.AttackerTemp;
                buffAfterUsingSkill.DefenderTemp = _limitUseTempAttribute.DefenderTemp;
                damageDealer.AddEffect(buffAfterUsingSkill);
                // The key is the player's GameObject instance id; Dictionary.Add throws if Begin
                // registers the same player twice.
                _effectDict.Add(actor.gameObject.GetInstanceID(), buffAfterUsingSkill);
            }
        }
    }
}
