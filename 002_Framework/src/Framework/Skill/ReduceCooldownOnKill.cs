/*
 * Shortens the remaining cooldown of the listed skills each time this skill's caster kills a
 * defender, optionally only when the defender carried a given status. The kill handler is
 * subscribed while enabled and removed on disable.
 */
using LanrarixGames.EventSystem;
using Framework.Character;
using TypeReferences;
using UnityEngine;

namespace Framework.Skill
{
    public class ReduceCooldownOnKill : BaseSkill
    {
        [SerializeField]
        [ClassExtends(typeof(Status.BaseStatus))]
        private ClassTypeReference _requiredStatus;

        [SerializeField]
        private BaseSkill[] _skills;
        
        [SerializeField]
        [Range(0f, 10f)]
        private float _reduction;

        public float CooldownReduction
        {
            get => _reduction;
            set => _reduction = value;
        }
        
        public override void UnityEnable()
        {
            base.UnityEnable();
            
            Messenger.AddListener<Actor, Actor, int>("killby", OnKill);
        }
        
        public override void UnityDisable()
        {
            base.UnityDisable();
            
            Messenger.RemoveListener<Actor, Actor, int>("killby", OnKill);
        }

        /// <summary>
        /// The event passes the victim first and the killer second.
        /// </summary>
        private void OnKill(Actor defender, Actor attacker, int skillId)
        {
            if (IsLocked || attacker != Caster || defender == null)
            {
                return;
            }

            if (_requiredStatus != null && !defender.StatusEngine.HasStatus(_requiredStatus))
            {
                return;
            }

            for (int i = 0; i < _skills.Length; i++)
            {
                var skill = _skills[i];

                // Skills that are not cooling down are skipped and get nothing from this kill.
                if (skill.IsCooldowning)
                {
                    skill.FasterCooldown(_reduction);
                }
            }
        }
    }
}
