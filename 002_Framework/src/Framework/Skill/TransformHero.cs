/*
 * Skill in which the caster turns into a copy of a hero it can see. On casting, the caster becomes
 * invincible and untargetable, its statuses are cleared and locked, and it plays CastingAnimation.
 * When that animation's "attack" event fires during execution, the skill picks a random
 * Hero-tagged actor in sight. It spawns a new actor from that hero's game object at the caster's
 * position. The copy is tinted black, has its skills and input locked, joins the caster's team,
 * and takes the caster's health and attributes, while the caster's graphic is hidden. The copy's
 * "hzero" message ends the skill and zeroes the caster's health. OnExit shows the caster again.
 */
using System;
using System.Collections.Generic;
using Framework.Character;
using TelraNor.EventSystem;
using Spine;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Framework.Skill
{
    public class TransformHero : BaseSkill
    {
        [SerializeField] private GameObject _effect;

        private EventData _eventData;
        private Actor _minion;

        public override void UnityStart()
        {
            base.UnityStart();

            // The event is looked up once. If the caster's animation has no "attack" event,
            // OnAttack is never subscribed and no copy is ever made.
            _eventData = Caster.AnimationEngine.FindEvent("attack");
            if (_eventData != null)
            {
                Caster.AnimationEngine.SubcribeEvent(OnAttack);
            }

            Messenger.AddListener<int>("hzero", OnHealthZero);
        }

        protected override void OnCasting()
        {
            base.OnCasting();

            Caster.Health.Invincible = true;
            Caster.SetActiveCollider(false);
            Caster.SetActiveHealthBar(false);
            Caster.SetActiveLOS(false);
            Caster.StatusEngine.ClearAllStatus();
            Caster.StatusEngine.IsLocked = true;
        }

        protected override void OnExecuting()
        {
            base.OnExecuting();

            Caster.AnimationEngine.ChangeAnimation(CastingAnimation);
        }

        protected override void OnExit()
        {
            base.OnExit();

            Caster.Health.Invincible = false;
            Caster.SetActiveGraphic(true);
            Caster.SetActiveCollider(true);
            Caster.SetActiveHealthBar(true);
            Caster.SetActiveLOS(true);
            Caster.StatusEngine.ClearAllStatus();
            Caster.StatusEngine.IsLocked = false;
        }

        private void OnAttack(TrackEntry trackEntry, Event e)
        {
            // Acts only on this skill's own event, while it is executing and the casting animation
            // is playing.
            if (!IsExecuting || _eventData != e.data || !Caster.AnimationEngine.IsPlaying(CastingAnimation)) return;

            List<Actor> inSightEnemy = Caster.TargetFinder.InSightEnemy;
            // With no hero in sight there is nothing to copy, and the skill ends.
            if (!inSightEnemy.Exists(enemy => enemy.CompareTag("Hero")))
            {
                IsExecuting = false;
                return;
            }
            // Random.Range with integers excludes the maximum, so 4 actors in sight give an index
            // from 0 to 3.
            Actor randomEnemy = inSightEnemy[Random.Range(0, inSightEnemy.Count)];
            // Rolls again until a Hero-tagged actor comes up; at least one is in sight.
            while (!randomEnemy.CompareTag("Hero"))
            {
                randomEnemy = inSightEnemy[Random.Range(0, inSightEnemy.Count)];
            }

            PoolFactory.Spawn(_effect, Caster.CachedTransform.position, Quaternion.identity);
            Caster.Health.Invincible = true;
            Caster.SetActiveGraphic(false);
            Caster.SetActiveCollider(false);
            Caster.SetActiveHealthBar(false);
            Caster.SetActiveLOS(false);
            Caster.StatusEngine.ClearAllStatus();
            Caster.StatusEngine.IsLocked = true;

            // The chosen hero's own game object serves as the spawn template.
            _minion = PoolFactory.Spawn<Actor>(randomEnemy.gameObject, Caster.CachedTransform.position, Quaternion.identity);
            _minion.AnimationEngine.SetTintColor(ColorValue.BLACK);
            _minion.SkillEngine.InterrupAllSkills();
            _minion.SkillEngine.IsLocked = true;
            _minion.AnimationEngine.LockColor = true;
            _minion.StatusEngine.ClearAllStatus();
            _minion.ChangeTeam(Caster.TeamId);
            // Carrying over the caster's current health means damage taken before the transform
            // stays with the copy.
            _minion.Health.CurrentHealth = Caster.Health.CurrentHealth;
            _minion.Attribute.Copy(Caster.Attribute);
            _minion.BackToDefaultState();
            _minion.PlayerInput.Active = false;
        }

        private void OnHealthZero(int id)
        {
            // Only the death of this skill's current copy matters. Clearing _minion afterwards
            // stops a repeat message from acting twice.
            if (_minion == null || id != _minion.gameObject.GetInstanceID()) return;

            IsExecuting = false;
            _minion = null;
            Caster.Health.Invincible = false;
            Caster.Health.CurrentHealth = 0;
        }
    }
}
