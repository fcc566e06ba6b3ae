/*
 * Once cast, listens for "killby". Whenever the caster is the killer, a random roll against the
 * chance resets the cooldown of every listed skill at once. The listener is removed on exit and
 * again on destroy.
 */
namespace Framework.Skill
{
    using System;
    using LanrarixGames.EventSystem;
	using LanrarixGames.Inspector;
	using Framework.Character;
    using Framework.Damage;
    using LanrarixGames.Util;
    using Framework.EventManager;
    using UnityEngine;
    using DG.Tweening;

    public class ResetCooldownOnKillPassive : PassiveSkill
    {
        [SerializeField]
        [Range(0, 1)]
        private float _chance;
        [SerializeField]
        private BaseSkill[] _skills;
        /// <summary>
        /// A fraction from 0 to 1. GenjiSkillUpgrader writes the level's percent divided by 100, so
        /// 30 becomes a 0.3 chance.
        /// </summary>
        public float Chance { get { return _chance; }set { _chance = value; } }
        protected override void OnCasting()
        {
            base.OnCasting();
            // Subscribes on cast; exit and destroy remove the listener.
            Messenger.AddListener<Actor, Actor, int>("killby", OnKill);
        }
        protected override void OnExit()
        {
            base.OnExit();
            Messenger.RemoveListener<Actor, Actor, int>("killby", OnKill);
        }
        private void OnDestroy()
        {
            Messenger.RemoveListener<Actor, Actor, int>("killby", OnKill);
        }
        private void OnKill(Actor target, Actor attacker ,int skillId)
        {
            if (attacker != Caster)
            {
                return;
            }
            if (MathUtils.RandomBoolean(_chance))
            {
                for (int i = 0; i < _skills.Length;i++)
                {
                    _skills[i].ResetCooldown();
                }
            }
            
        }
    }
}
