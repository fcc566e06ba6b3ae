/*
 * Covers edge cases where statuses, damage and actor lookups meet. The cases are an aura whose
 * slow is refused by magic resistance, a life-steal status left by a hit with no attacker, a
 * silence whose status ends mid-silence, a floating effect restarted after a disable, a level
 * upgrader given a negative level, and a skill damage bonus applied twice. Units and statuses are
 * built as JSON prefabs by the local helpers, and the engine loop is stepped in 0.25 s frames so
 * each assertion reads the state at a known time.
 */
using System.Collections.Generic;
using Framework.Attributes;
using Framework.Character;
using Framework.Damage;
using Framework.Skill;
using Framework.Status;
using Framework.Tasks;
using Framework.Util;
using LanrarixGames.EventSystem;
using UnityEngine;
using Xunit;
using static Tests.Framework.ActorParts;

namespace Tests.Framework
{
    public class StatusDamageFindsTests : EngineTest
    {
        // A unit on layer Unit that sees enemies within 3; its one skill casts every frame it may.
        static Actor Unit(int team) => Object.Instantiate(WithSkeleton(Prefab(@"{""name"":""Unit"",""layer"":8,""components"":[" + Body("Framework.Character.Actor",
            @"{""_teamId"":" + team + @",""_enemyLayerMask"":{""m_Bits"":256}}",
            @"{""Key"":""hp"",""BaseValue"":100},{""Key"":""attack"",""BaseValue"":20},{""Key"":""speed"",""BaseValue"":1},{""Key"":""dmg receive mul"",""BaseValue"":1}",
            @",{""type"":""UnityEngine.BoxCollider2D"",""fields"":{""m_Size"":{""x"":1,""y"":1}}}") + @"],
            ""children"":[{""name"":""los"",""layer"":10,""components"":[{""type"":""UnityEngine.CircleCollider2D"",""fields"":{""m_Radius"":3,""m_IsTrigger"":true}},{""type"":""UnityEngine.Rigidbody2D""},{""type"":""Framework.Character.TargetFinder""}]},"
            + Skills.SkillTests.Instant("skill", 1, 0) + "]}"))).GetComponent<Actor>();

        /// <summary>
        /// Wraps a single status component of the given type, with its fields JSON and any
        /// comma-led extra components, in a prefab named after the type.
        /// </summary>
        static GameObject Status(string type, string fields, string extra = "") =>
            Prefab(@"{""name"":""" + type + @""",""components"":[{""type"":""" + type + @""",""fields"":" + fields + "}" + extra + "]}");

        /// <summary>
        /// Builds the JSON for an attribute modifier from a key, a value and a numeric modifier
        /// type, for use as a status or aura field.
        /// </summary>
        static string Mod(string key, float value, int type) => @"{""_attributeName"":{""Value"":""" + key + @"""},""_mod"":{""Value"":" + value + @",""Type"":" + type + "}}";

        [Fact]
        public void GravityAuraHitsAnEnemyThatRefusesItsSlow()
        {
            Actor tank = Unit(1), near = Unit(2);
            // At distance 1, inside the aura's radius of 2.
            near.CachedTransform.position = new Vector3(1, 0, 0);
            var aura = Status("Framework.Status.GravityShieldAura", @"{""_duration"":5,""_dealDamagePeriod"":0.5,""_radius"":2,
                ""_damageReductionMod"":" + Mod("dmg receive mul", -0.5f, 200) + @",""_damageDealer"":{""ref"":""""}}",
                @",{""type"":""Framework.Damage.DamageDealer"",""fields"":{""_source"":{""_value"":0}}}");
            // The slow prefab sits in a private field, so it is set by reflection; it is marked
            // negative, which is what magic resistance refuses.
            typeof(GravityShieldAura).GetField("_slowStatus", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(aura.GetComponent<GravityShieldAura>(), Status("Framework.Status.AttributeStatus", @"{""_duration"":0.5,""_isNegative"":true,""_mod"":" + Mod("speed", -0.5f, 200) + "}"));
            EngineLoop.Step(1, 0.25f);
            // Magic resistance keeps negative statuses off: the slow is refused, the aura's physical hits land.
            near.StatusEngine.AddStatus(null, 1, Status("Framework.Status.MagicResistance", @"{""_duration"":10}"));
            // The aura's source is the tank's own game object.
            tank.StatusEngine.AddStatus(tank.gameObject, 1, aura);

            // Four 0.25 s frames: two periodic hits of the tank's 20 attack take near from 100 to
            // 60, while its speed stays at 1 because the slow never applied.
            EngineLoop.Step(4, 0.25f);
            Assert.Equal(60f, near.Health.CurrentHealth, 3);
            Assert.Equal(1f, near.MovementEngine.Speed);
            // Refusing the slow must not surface as an exception in the captured log.
            Assert.DoesNotContain(Log, l => l.StartsWith("Exception"));
        }

        [Fact]
        public void LifeStealFromATrapWithNoAttackerDrainsNothingAndEnds()
        {
            // A trap's hit has no attacker: its status effect records the trap itself, no actor, as the source.
            var holder = Unit(2);
            var trap = Object.Instantiate(Prefab(@"{""name"":""Trap"",""components"":[
                {""type"":""Framework.Damage.DamageDealer"",""fields"":{""_source"":{""_value"":10,""CannotEvade"":true},""_damageEffects"":[{""ref"":""""}]}},
                {""type"":""Framework.Damage.StatusDamageEffect""}]}")).GetComponent<DamageDealer>();
            // The hit applies this life-steal status: 5 per second for 2 s, within a distance of
            // 4.
            trap.GetComponent<StatusDamageEffect>().StatusPrefab = Status("Framework.Status.LifeStealOvertime", @"{""_duration"":2,""_lifeStealPerSec"":5,""_maxDistance"":4}");
            EngineLoop.Step(1, 0.25f);

            // With no attacker and skill id −1, the 10 damage still lands, taking 100 to 90, and
            // the status is added.
            Assert.True(trap.DealDamage(null, holder, -1));
            Assert.Equal(90f, holder.Health.CurrentHealth, 3);
            Assert.True(holder.StatusEngine.HasStatus<LifeStealOvertime>());
            // Nine more frames, 2.25 s after the hit, are past the 2 s duration: the status has
            // ended and health is still 90, so nothing was drained.
            EngineLoop.Step(9, 0.25f);
            Assert.False(holder.StatusEngine.HasStatus<LifeStealOvertime>());
            Assert.Equal(90f, holder.Health.CurrentHealth, 3);
        }

        [Fact]
        public void PeriodicSilenceEndingInsideASilenceGivesTheSkillsBack()
        {
            var actor = Unit(1);
            // Adds skill 1 to the active skills so it casts on every frame it is allowed to.
            actor.SkillEngine.ActiveSkills.Add(actor.SkillEngine.GetSkillById(1));
            var casts = new List<float>();
            System.Action<Actor, BaseSkill> onCast = (a, s) => casts.Add(Time.time);
            // Casts are heard through the global messenger's cast event and stamped with the game
            // time.
            Messenger.AddListener("cast", onCast);
            // Silent from 1 s for half a second, but the status is over at 1.25 s.
            actor.StatusEngine.AddStatus(null, 1, Status("Framework.Status.PeriodicalSilence", @"{""_duration"":1.25,""_period"":1,""_silentDuration"":0.5}"));
            // Eight frames reach 2 s; the listener is removed before the asserts so it records
            // nothing afterwards.
            EngineLoop.Step(8, 0.25f);
            Messenger.RemoveListener("cast", onCast);
            Assert.False(actor.StatusEngine.HasStatus<PeriodicalSilence>());
            // A cast at 2 s, after the status ended at 1.25 s and the silence would have ended at
            // 1.5 s, shows the skills were given back.
            Assert.Contains(2f, casts);
        }

        [Fact]
        public void FloatingStartedAgainAfterADisableRestsOnItsOwnPose()
        {
            var floating = Object.Instantiate(Prefab(@"{""name"":""Pickup"",""components"":[{""type"":""Framework.Util.AutoFloating"",
                ""fields"":{""_targetY"":1,""_graphic"":{""ref"":""graphic""},""_shadow"":{""ref"":""shadow""}}}],
                ""children"":[{""name"":""graphic""},{""name"":""shadow""}]}"));
            Transform graphic = floating.transform.Find("graphic"), shadow = floating.transform.Find("shadow");
            floating.GetComponent<AutoFloating>().StartFloating();
            EngineLoop.Step(2, 0.25f);
            // Half a second in, the graphic is half way to its target height of 1.
            Assert.Equal(0.5f, graphic.localPosition.y, 3);

            // Disabling and enabling leaves the graphic mid-rise before floating is started again.
            floating.SetActive(false);
            floating.SetActive(true);
            floating.GetComponent<AutoFloating>().StartFloating();
            // Up in a second, back down in the next, from where it rests.
            EngineLoop.Step(4, 0.25f);
            // Measured from its rest pose, the graphic reaches 1 after one second with the shadow
            // scaled to 1.2, and is back at 0 with scale 1 a second later.
            Assert.Equal(1f, graphic.localPosition.y, 3);
            Assert.Equal(1.2f, shadow.localScale.x, 3);
            EngineLoop.Step(4, 0.25f);
            Assert.Equal(0f, graphic.localPosition.y, 3);
            Assert.Equal(1f, shadow.localScale.x, 3);
        }

        [Fact]
        public void GenlingUnitySkillAtANegativeLevelTurnsOffTheSurfaceOnly()
        {
            var hero = Object.Instantiate(WithSkeleton(Prefab(@"{""name"":""Genling"",""components"":[" + Body("Framework.Character.Actor", @"{""_teamId"":0}",
                @"{""Key"":""hp"",""BaseValue"":100},{""Key"":""attack"",""BaseValue"":20}") + @"],""children"":[
                {""name"":""upgrader"",""components"":[{""type"":""Framework.Attributes.GenlingSkillUpgrader"",""fields"":{""BuffSpeedPercentages"":[10,20],""BuffEvasionPercentages"":[5,15],
                    ""_spawnUnitySurfaceTask"":[{""ref"":""surface""}],""_unityBuff"":{""ref"":""unity""}}}]},
                {""name"":""surface"",""components"":[{""type"":""Framework.Tasks.SpawnSurface""}]},
                {""name"":""unity"",""components"":[{""type"":""Framework.Status.CompositeStatus"",""fields"":{""_duration"":3,""_subStatuses"":[{""ref"":""unity/speed""},{""ref"":""unity/evasion""}]}}],""children"":[
                    {""name"":""speed"",""components"":[{""type"":""Framework.Status.AttributeStatus"",""fields"":{""_mod"":" + Mod("speed", 0, 200) + @"}}]},
                    {""name"":""evasion"",""components"":[{""type"":""Framework.Status.AttributeStatus"",""fields"":{""_mod"":" + Mod("evasion", 0, 200) + @"}}]}]}]}")));
            var upgrader = hero.transform.Find("upgrader").GetComponent<BaseLevelUpgrader>();
            var surface = hero.transform.Find("surface").GetComponent<SpawnSurface>();
            var unity = hero.transform.Find("unity").GetComponent<CompositeStatus>();

            // The sign of the second argument decides the surface: 1 leaves the surface task
            // active, −1 marks it ignored.
            upgrader.OnSetUpgrade(3, 1);
            Assert.False(surface.Ignore);
            upgrader.OnSetUpgrade(3, -1);
            Assert.True(surface.Ignore);
            // The unity buff's speed and evasion mods still become 0.2 and 0.15, the second
            // entries of the percentage arrays divided by 100, so the negative level switches off
            // only the surface.
            Assert.Equal(0.2f, ((AttributeStatus)unity.SubStatuses[0]).Mod.Value, 3);
            Assert.Equal(0.15f, ((AttributeStatus)unity.SubStatuses[1]).Mod.Value, 3);
        }
    
        [Fact]
        public void ActiveSkillDamageBonusLastsOnlyWhileItsStatusRuns()
        {
            // Each skill is an instant skill whose dealer has base value 10; only skill 2's dealer
            // is watched.
            string Skill(int id) => Skills.SkillTests.Instant("skill" + id, id, 10,
                @",{""type"":""Framework.Damage.DamageDealer"",""fields"":{""_source"":{""_value"":10}}}");
            var hero = Object.Instantiate(WithSkeleton(Prefab(@"{""name"":""Hero"",""components"":[" + Body("Framework.Character.Actor", @"{""_teamId"":0}",
                @"{""Key"":""hp"",""BaseValue"":100}") + @"],""children"":[" + Skill(0) + "," + Skill(1) + "," + Skill(2) + "]}"))).GetComponent<Actor>();
            var dealer = hero.SkillEngine.GetSkillById(2).GetComponent<DamageDealer>();
            // One second of +5 to active skill damage.
            var bonus = Status("Framework.Status.ModifyActiveSkillDamage", @"{""_duration"":1,""_mod"":{""Value"":5,""Type"":100}}");

            // Run twice, so the second application must also raise 10 to 15 and drop back, rather
            // than stacking to 20 or staying raised.
            for (int i = 0; i < 2; i++)
            {
                hero.StatusEngine.AddStatus(null, 1, bonus);
                EngineLoop.Step(1, 0.25f);
                Assert.Equal(15f, dealer.DamageSource.Value, 3);
                // Eight more frames, 2.25 s since the status was added, are past its 1 s duration.
                EngineLoop.Step(8, 0.25f);
                Assert.Equal(10f, dealer.DamageSource.Value, 3);
            }
        }
}
}
