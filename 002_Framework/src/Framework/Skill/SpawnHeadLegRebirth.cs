/*
 * Skill that, on casting, summons one head and _legPrefab.Amount legs at the caster's position.
 * Each leg is linked to the head's TogetherDie so that it dies with the head. Each leg is also
 * registered with the head's RebirthMaster through its RebirthMinion. The master receives the
 * caster's attributes for the later reborn actor. Summoning gives every spawn the caster's team
 * and movement bound and applies the prefab's attribute setter. The skill finishes within the same
 * casting call.
 */
using System.Runtime.InteropServices.ComTypes;
using TelraNor.EventSystem;
using TelraNor.StateMachine;
using Framework.Character;
using static Framework.Skill.Summon;
using UnityEngine;

namespace Framework.Skill
{
    public class SpawnHeadLegRebirth : BaseSkill
    {
        [SerializeField] private MinionPrefab _headPrefab;
        [SerializeField] private MinionPrefab _legPrefab;

        public override void UnityAwake()
        {
            base.UnityAwake();

            PoolFactory.WarmPool(_headPrefab.Prefab, 1);
            PoolFactory.WarmPool(_legPrefab.Prefab, 5);
        }

        protected override void OnCasting()
        {
            base.OnCasting();

            // The head prefab must carry Actor, TogetherDie and RebirthMaster components, because
            // those results are used without null checks. Each leg prefab must carry Actor and
            // RebirthMinion.
            var head = Summoning(_headPrefab);
            var linkDie = head.GetComponent<TogetherDie>();
            var rebirth = head.GetComponent<RebirthMaster>();
            rebirth.AttributeGroup = Caster.Attribute;

            for (int i = 0; i < _legPrefab.Amount; i++)
            {
                var leg = Summoning(_legPrefab);
                var rebirthMinion = leg.GetComponent<RebirthMinion>();
                linkDie.AddLinkedActor(leg);
                rebirthMinion.RebirthMaster = rebirth;
                rebirthMinion.Minion = leg;
                rebirth.AddMinion(rebirthMinion);
            }

            linkDie.Initialize();

            // Clearing this ends the skill right after the summon, without a separate execute
            // phase.
            IsExecuting = false;
        }

        private Actor Summoning(MinionPrefab prefab)
        {
            var spawnMinion = PoolFactory.Spawn(prefab.Prefab, Caster.CachedTransform.position);
            var actor = spawnMinion.GetComponent<Actor>();
            if (actor != null)
            {
                if (prefab.AttributeSetter != null)
                {
                    prefab.AttributeSetter.SetAttributes(actor, Caster);
                }

                actor.TeamId = Caster.TeamId;
                actor.MovementEngine.MovementBound = Caster.MovementEngine.MovementBound;

                // Spawns on the monster team are added to the global enemy list.
                if (actor.TeamId == (int)TeamManager.Team.monster)
                {
                    GameManager.AllEnemies.Add(spawnMinion);
                }
                
                return actor;
            }
            
            return null;
        }
    }
}
