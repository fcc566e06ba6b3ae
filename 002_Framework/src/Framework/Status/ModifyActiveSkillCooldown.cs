/*
 * Applies one AttributeModifier to the cooldown of every active skill of the actor that carries
 * this status, and removes it again in End.
 */
using LanrarixGames.Attributes;
using LanrarixGames.Core;
using Framework.Character;
using Framework.Skill;
using UnityEngine;

namespace Framework.Status
{
    public class ModifyActiveSkillCooldown : BaseStatus
    {
        [SerializeField] private AttributeModifier _mod;

        private Actor _actor;

        protected override void Awake()
        {
            base.Awake();
            // Marks this status as the modifier's Source. Awake runs before StartStatus, so this
            // is set before the modifier is added to any skill.
            _mod.Source = this;
        }

        public override void StartStatus()
        {
            base.StartStatus();

            _actor = GetComponentInParent<Actor>();
            if (_actor != null)
            {
                foreach (var skill in _actor.SkillEngine.ActiveSkills)
                {
                    // The same modifier instance is shared by all skills.
                    skill.AddCooldownModifier(_mod);
                }
            }
        }

        protected override void End()
        {
            base.End();

            if (_actor != null)
            {
                // ActiveSkills is read again here, so removal reaches the skills listed at end
                // time.
                foreach (var skill in _actor.SkillEngine.ActiveSkills)
                {
                    skill.RemoveCooldownModifier(_mod);
                }
            }
        }
    }
}
