/*
 * Tests summoning and transforming skills on a caster built with Caster and Creature. It covers
 * fire chains between summoned imps, a trickster's transformation with and without a hero in
 * sight, pooled tricksters that reuse copies, head-and-leg rebirth, and recasts that kill old
 * minions. Private prefab fields are filled with Set before the caster is instantiated and its
 * skeleton is added with WithSkeleton. Time advances through EngineLoop.Step. Asserts read health,
 * minion lists and the live Actor objects.
 */
using System.Threading;
using Framework.Character;
using Framework.Skill;
using Spine.Unity;
using UnityEngine;
using Xunit;
using static Tests.Framework.ActorParts;
using static Tests.Skills.CasterSkillTests;

namespace Tests.Skills
{
    public class SummonSkillFindsTests : EngineTest
    {
        /// <summary>
        /// Places a team-1 Monster from SkillTests at the given point.
        /// </summary>
        static Actor Monster(float x, float y)
        {
            var monster = Object.Instantiate(Prefab(SkillTests.Monster)).GetComponent<Actor>();
            monster.CachedTransform.position = new Vector3(x, y, 0);
            return monster;
        }

        [Fact]
        public void EachFireChainBurnsWhatCrossesItOnceAndAChainedImpDiesWithNoAuraConfigured()
        {
            // Two imps, one 4 to the right and one moved 4 up; no aura prefab. The right chain
            // crosses two monsters, the upper one a third.
            var caster = Prefab(Caster(@"
                {""name"":""summon"",""components"":[{""type"":""Framework.Skill.Summon"",""fields"":{""_id"":1,""_cooldown"":100,""_autoCast"":true,""_lockOtherSkill"":false,
                    ""_limitMinionNumber"":2,""_localBound"":{""XLow"":4,""XHigh"":4,""YLow"":0,""YHigh"":0},""_monsterPrefabs"":[{""Amount"":2}]}}]},
                {""name"":""chains"",""components"":[{""type"":""Framework.Skill.FireChains"",""fields"":{""_id"":3,""_cooldown"":100,""_autoCast"":true,""_lockOtherSkill"":false,
                    ""_damagePeriod"":0.5,""_damageDealer"":{""ref"":""chains""},""_chainConnect"":{""ref"":""chains""},""_summonSkill"":[{""ref"":""summon""}]}},
                  {""type"":""Framework.Damage.DamageDealer"",""fields"":{""_source"":{""_value"":10,""CannotEvade"":true}}}]}"));
            caster.transform.Find("summon").GetComponent<Summon>().MinionPrefabs[0].Prefab = Creature("Imp", "", @"{""name"":""FireChain""}");
            Set(caster.transform.Find("chains").GetComponent<FireChains>(), "_chainsPrefab", Prefab(@"{""name"":""Chain"",""components"":[{""type"":""Framework.Character.Chains""}]}"));
            var master = Object.Instantiate(WithSkeleton(caster)).GetComponent<Actor>();
            var summon = master.GetComponentInChildren<Summon>();
            // Adding both skills to the active slots lets the engine auto-cast them, summon first
            // and then chains.
            master.SkillEngine.ActiveSkills.AddRange(new BaseSkill[] { summon, master.GetComponentInChildren<FireChains>() });
            // Relative to the caster at the origin, the first two monsters lie on the line to the
            // imp at (4, 0). The third lies on the line to (0, 4), where the second imp is moved.
            Actor[] monsters = { Monster(1, 0), Monster(2, 0), Monster(0, 2) };

            EngineLoop.Step(1, 0.1f);
            Assert.Equal(2, summon.Minions.Count);
            summon.Minions[1].CachedTransform.position = new Vector3(0, 4, 0);
            EngineLoop.Step(12, 0.1f);
            // Damage is read from one monster and expected on all three. Equal loss shows each
            // monster was burned by one chain only, however many 0.5 s ticks passed.
            float burnt = 100f - monsters[0].Health.CurrentHealth;
            Assert.True(burnt > 0f);
            Assert.All(monsters, m => Assert.Equal(100f - burnt, m.Health.CurrentHealth, 3));

            // ToArray copies the list, because killing an imp removes it from Minions during the
            // loop.
            foreach (Actor imp in summon.Minions.ToArray()) imp.Health.CurrentHealth = 0f;
            Assert.Empty(summon.Minions);
            // With no aura prefab set, the dead imps must still leave the list and take every
            // Chains object with them.
            Assert.Empty(Object.FindObjectsOfType<Chains>());
        }

        // A trickster on team 0 whose attack clip has its "attack" key at 0.25 s, seeing what stands within 3.
        static GameObject Trickster()
        {
            var prefab = Prefab(@"{""name"":""Trickster"",""components"":[" + Body("Framework.Character.Actor", @"{""_teamId"":0,""_enemyLayerMask"":{""m_Bits"":256}}", Stats(100),
                @",{""type"":""Framework.Character.ActorPooling""}") + @"],""children"":[
                {""name"":""los"",""layer"":10,""components"":[{""type"":""UnityEngine.CircleCollider2D"",""fields"":{""m_Radius"":3,""m_IsTrigger"":true}},{""type"":""UnityEngine.Rigidbody2D""},{""type"":""Framework.Character.TargetFinder""}]},
                {""name"":""transform"",""components"":[{""type"":""Framework.Skill.TransformHero"",""fields"":{""_id"":3,""_castingAnimation"":""attack""}}]}]}");
            // Real skeleton data supplies the "attack" clip and its key event, which the
            // transformation waits for.
            prefab.GetComponent<SkeletonAnimation>().skeletonDataAsset = Resources.Load<SkeletonDataAsset>("Spine/Unit_SkeletonData");
            Set(prefab.GetComponentInChildren<TransformHero>(), "_effect", Prefab(@"{""name"":""Smoke""}"));
            return prefab;
        }

        [Fact]
        public void WithNoHeroInSightTheTransformationEndsOnItsKey()
        {
            var trickster = Object.Instantiate(Trickster()).GetComponent<Actor>();
            EngineLoop.Step(1, 0.05f);

            // Nobody in sight: the key ends the skill, and the caster is hit again.
            trickster.SkillEngine.ForceCastSkillById(3);
            // Eight 0.05 s steps give 0.4 s, past the key at 0.25 s. The skill must end without
            // logging an exception and without leaving the caster invincible.
            EngineLoop.Step(8, 0.05f);
            Assert.DoesNotContain(Log, line => line.StartsWith("Exception"));
            Assert.False(trickster.Health.Invincible);

            // Only a monster in sight: the key neither hangs nor copies the monster.
            Monster(1, 0).ChangeTeam(3);
            EngineLoop.Step(1, 0.05f);
            Assert.Single(trickster.TargetFinder.InSightEnemy);
            // Switching to idle lets the attack clip start over for the second cast.
            trickster.AnimationEngine.ChangeAnimation("idle", true);
            trickster.SkillEngine.ForceCastSkillById(3);
            // The steps run on a background thread with a 10 s join, so a hang fails the test
            // instead of blocking the run.
            var run = new Thread(() => EngineLoop.Step(8, 0.05f)) { IsBackground = true };
            run.Start();
            Assert.True(run.Join(10000), "the attack key hung");
            Assert.False(trickster.Health.Invincible);
            // Only the trickster and the monster exist, so no copy of the monster was made.
            Assert.Equal(2, Object.FindObjectsOfType<Actor>().Length);
        }

        [Fact]
        public void ATricksterBackFromItsPoolLivesOnWhenItsOldCopyServesAnotherAndDies()
        {
            var prefab = Trickster();
            // The hero is tagged Hero, on layer 8 in the trickster's enemy mask, and stands at x =
            // 1 inside the sight radius of 3.
            var hero = Object.Instantiate(Creature("Knight", @",{""type"":""Framework.Character.ActorPooling""},{""type"":""UnityEngine.BoxCollider2D"",""fields"":{""m_Size"":{""x"":1,""y"":1}}}")).GetComponent<Actor>();
            hero.tag = "Hero";
            hero.gameObject.layer = 8;
            hero.CachedTransform.position = new Vector3(1, 0, 0);
            // Finds the Knight copy made by a transformation, which is any Knight actor other than
            // the hero itself.
            Actor Copy() => System.Array.Find(Object.FindObjectsOfType<Actor>(), a => a.name.StartsWith("Knight") && a != hero);

            // The first trickster becomes the hero; its copy dies and takes it along.
            Actor first = PoolFactory.Spawn<Actor>(prefab, Vector3.zero, Quaternion.identity);
            EngineLoop.Step(1, 0.05f);
            first.SkillEngine.ForceCastSkillById(3);
            EngineLoop.Step(8, 0.05f);
            Actor copy = Copy();
            copy.Health.CurrentHealth = 0f;
            Assert.True(first.Die);
            // 1.5 s lets the dead trickster be deactivated back into its pool.
            EngineLoop.Step(30, 0.05f);
            Assert.False(first.gameObject.activeSelf);

            // The next wave brings it back, and a second trickster gets the same copy object.
            Assert.Same(first, PoolFactory.Spawn<Actor>(prefab, new Vector3(-2, 0, 0), Quaternion.identity));
            Actor second = PoolFactory.Spawn<Actor>(prefab, Vector3.zero, Quaternion.identity);
            EngineLoop.Step(1, 0.05f);
            second.SkillEngine.ForceCastSkillById(3);
            EngineLoop.Step(8, 0.05f);
            // The second trickster's transformation reuses the copy object from the first.
            Assert.Same(copy, Copy());
            copy.Health.CurrentHealth = 0f;
            Assert.True(second.Die);
            // Killing the copy now takes only the second trickster. The revived first one must not
            // stay tied to its old copy.
            Assert.False(first.Die);
        }

        [Fact]
        public void LegsKilledOnTheirWayBackLeaveNoBeast()
        {
            var caster = Prefab(Caster(@"{""name"":""legs"",""components"":[{""type"":""Framework.Skill.SpawnHeadLegRebirth"",""fields"":{""_id"":4,""_headPrefab"":{""Amount"":1},""_legPrefab"":{""Amount"":2}}}]}"));
            var head = Creature("Head", @",{""type"":""Framework.Skill.TogetherDie""},{""type"":""Framework.Skill.RebirthMaster"",""fields"":{""_duration"":1}}");
            Set(head.GetComponent<RebirthMaster>(), "_rebirthPrefab", Creature("Beast"));
            var spawner = caster.GetComponentInChildren<SpawnHeadLegRebirth>();
            Set(spawner, "_headPrefab", new Summon.MinionPrefab { Prefab = head, Amount = 1 });
            // Each leg gets a rebirth state with a 0.01 minimum distance.
            Set(spawner, "_legPrefab", new Summon.MinionPrefab { Prefab = Creature("Leg", @",{""type"":""Framework.Skill.RebirthMinion""},{""type"":""Framework.Character.ActorRebirthState"",""fields"":{""_minDist"":0.01}}"), Amount = 2 });
            var master = Object.Instantiate(WithSkeleton(caster)).GetComponent<Actor>();
            EngineLoop.Step(1, 0.1f);

            master.SkillEngine.ForceCastSkillById(4);
            Actor headActor = Object.FindObjectOfType<RebirthMaster>().GetComponent<Actor>();
            Actor[] legs = System.Array.ConvertAll(Object.FindObjectsOfType<RebirthMinion>(), m => m.GetComponent<Actor>());
            // Moving the head away gives the legs distance to travel back toward it.
            headActor.MovementEngine.Teleport(new Vector3(1, 0, 0));
            EngineLoop.Step(11, 0.1f);
            // After 1.1 s both legs are in their rebirth state, on their way back.
            Assert.All(legs, leg => Assert.True(leg.IsCurrentState(typeof(ActorRebirthState))));
            foreach (Actor leg in legs) leg.Health.CurrentHealth = 0f;
            EngineLoop.Step(2, 0.1f);
            Assert.True(headActor.Die);
            // Killing both legs kills the head, and no Beast is spawned.
            Assert.DoesNotContain(Object.FindObjectsOfType<Actor>(), a => a.name.StartsWith("Beast"));
        }

        [Fact]
        public void SummonsComeAtOnceWithoutTheirKeyAndARecastKillsTheOldOnesOnce()
        {
            // Both skills name a "summon" key that their skeleton lacks, and kill their old minions on a recast.
            var caster = Prefab(Caster(@"
                {""name"":""summon"",""components"":[{""type"":""Framework.Skill.Summon"",""fields"":{""_id"":1,""_castingAnimation"":""victory"",""_eventName"":""summon"",
                    ""_killExistingMinions"":true,""_limitMinionNumber"":2,""_monsterPrefabs"":[{""Amount"":2}]}}]},
                {""name"":""horde"",""components"":[{""type"":""Framework.Skill.KillAllMaster"",""fields"":{""_id"":2,""_castingAnimation"":""victory"",""_eventName"":""summon"",
                    ""_killExistingMinions"":true,""_limitMinionNumber"":2,""_duration"":1,""_monsterPrefabs"":[{""Amount"":2}]}}]}"));
            // The imp prefab has no ActorPooling, while the grunts below are pooled.
            caster.GetComponentInChildren<Summon>().MinionPrefabs[0].Prefab = Creature("Imp");
            Set(caster.GetComponentInChildren<KillAllMaster>(), "_monsterPrefabs", new[] { new Summon.MinionPrefab { Prefab = Creature("Grunt", @",{""type"":""Framework.Character.ActorPooling""}"), Amount = 2 } });
            var master = Object.Instantiate(WithSkeleton(caster)).GetComponent<Actor>();
            var summon = master.GetComponentInChildren<Summon>();
            var horde = master.GetComponentInChildren<KillAllMaster>();
            EngineLoop.Step(1, 0.1f);

            master.SkillEngine.ForceCastSkillById(1);
            // The skeleton has no "summon" key, so the minions exist straight after the forced
            // cast, without any step.
            Assert.Equal(2, summon.Minions.Count);
            var reported = new System.Collections.Generic.List<Actor>();
            summon.OnMinionDieEvent += reported.Add;
            Actor[] old = summon.Minions.ToArray();
            EngineLoop.Step(1, 0.1f);
            master.SkillEngine.ForceCastSkillById(1);
            // The recast kills each old minion once. The die event reports them in reverse list
            // order.
            Assert.Equal(new[] { old[1], old[0] }, reported);
            Assert.Equal(2, summon.Minions.Count);

            // The horde: a recast's kills start no countdown; a new grunt killed is back 1 s after its death.
            master.SkillEngine.ForceCastSkillById(2);
            Assert.Equal(2, horde.Minions.Count);
            EngineLoop.Step(1, 0.1f);
            // This recast kills the first grunts. Per the assert below, those kills start no
            // return countdown.
            master.SkillEngine.ForceCastSkillById(2);
            EngineLoop.Step(5, 0.1f);
            Actor grunt = horde.Minions[0];
            grunt.Health.CurrentHealth = 0f;
            EngineLoop.Step(7, 0.1f);
            // 0.7 s after its death the grunt is still dead.
            Assert.True(grunt.Die);
            EngineLoop.Step(5, 0.1f);
            // By 1.2 s after its death it is back, within the 1 s duration plus one step.
            Assert.False(grunt.Die);
        }
    }
}
