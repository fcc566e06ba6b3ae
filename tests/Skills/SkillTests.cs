/*
 * Holds the shared JSON prefab builders (Prefab, Stats, Hero, Monster, Instant), which other test
 * classes reuse. It also tests passive attribute mods, kill stacks, blood cost, cast triggers and
 * the silence and lock states of the skill engine. Prefab parses a JSON string and hands its root
 * element to PrefabBuilder. Each test records cast skill ids through a "cast" listener on
 * Messenger and drives time with EngineLoop.Step. It removes the listener before its final assert.
 */
using System.Collections.Generic;
using System.Text.Json;
using Framework.Character;
using Framework.Skill;
using LanrarixGames.EventSystem;
using UnityEngine;
using Xunit;

namespace Tests.Skills
{
    public class SkillTests : EngineTest
    {
        /// <summary>
        /// Internal so other test classes in the assembly can build prefabs the same way.
        /// </summary>
        internal static GameObject Prefab(string json) => PrefabBuilder.Build(JsonDocument.Parse(json).RootElement);

        /// <summary>
        /// Shared by Hero and Monster: 100 hp, 20 attack, no armour, damage-receive multiplier 1,
        /// and a Health component to track current health.
        /// </summary>
        internal const string Stats = @"{""type"":""Framework.Attributes.AttributeGroup"",""fields"":{""_attributes"":[
            {""Key"":""hp"",""BaseValue"":100},{""Key"":""attack"",""BaseValue"":20},{""Key"":""armor"",""BaseValue"":0},{""Key"":""dmg receive mul"",""BaseValue"":1}]}},
            {""type"":""Framework.Character.Health""}";

        // A hero: its skill engine, the actor, and the skills as children ({0} is the active slots).
        internal static string Hero(string slots, string skills) => @"{""name"":""Hero"",""tag"":""Hero"",""layer"":0,""components"":[" + Stats + @",
            {""type"":""Framework.Skill.SkillEngine"",""fields"":{""_activeSkills"":[" + slots + @"]}},
            {""type"":""Framework.Character.Actor"",""fields"":{""_teamId"":0,""_enemyLayerMask"":{""m_Bits"":256}}}],
            ""children"":[" + skills + "]}";

        /// <summary>
        /// Layer 8 is bit 8 of the hero's enemy mask (256 = 1 &lt;&lt; 8), and team 1 differs from
        /// the hero's team 0. The box collider and rigidbody make it detectable by physics.
        /// </summary>
        internal const string Monster = @"{""name"":""Monster"",""layer"":8,""components"":[" + Stats + @",
            {""type"":""UnityEngine.BoxCollider2D"",""fields"":{""m_Size"":{""x"":1,""y"":1}}},
            {""type"":""UnityEngine.Rigidbody2D""},
            {""type"":""Framework.Character.Actor"",""fields"":{""_teamId"":1}}]}";

        // An instant skill: a task skill with no tasks, cast by the engine from its slot when ready.
        internal static string Instant(string name, int id, float cooldown, string more = "") => @"{""name"":""" + name + @""",""components"":[
            {""type"":""Framework.Skill.MultiTaskSkill"",""fields"":{""_id"":" + id + @",""_cooldown"":" + cooldown + @",""_autoCast"":true,""_lockOtherSkill"":false}}" + more + "]}";

        /// <summary>
        /// Same modifier builder as in the passive-skill tests: Type 100 adds a flat value, Type
        /// 200 scales.
        /// </summary>
        static string Mod(string key, float value, int type) =>
            @"{""_attributeName"":{""Value"":""" + key + @"""},""_mod"":{""Value"":" + value + @",""Type"":" + type + "}}";

        [Fact]
        public void PassivesKillStacksAndBloodCostDriveCastAndCooldown()
        {
            // Only "stack" and "blood" are active slots. The passive mod and the cooldown reset
            // work outside the slots, and the reset points at blood.
            var hero = Object.Instantiate(Prefab(Hero(@"{""ref"":""stack""},{""ref"":""blood""}",
                @"{""name"":""passive"",""components"":[{""type"":""Framework.Skill.PassiveAttribute"",""fields"":{""_mods"":[" + Mod("attack", 10, 100) + @"]}}]},
                  {""name"":""stack"",""components"":[{""type"":""Framework.Skill.StackableBuffOnKill"",""fields"":{""_id"":1,""_autoCast"":true,""_lockOtherSkill"":false,
                      ""_duration"":1,""_buffPercentage"":0.5,""_buffData"":" + Mod("attack", 0, 200) + @"}}]},
                  {""name"":""reset"",""components"":[{""type"":""Framework.Skill.ResetCooldownOnKillPassive"",""fields"":{""_id"":2,""_chance"":1,""_skills"":[{""ref"":""blood""}]}}]},
                  " + Instant("blood", 3, 5, @",{""type"":""BloodMagicCost"",""fields"":{""_percentage"":0.1,""_flatHealth"":0}}")))).GetComponent<Actor>();
            var victim = Object.Instantiate(Prefab(Monster)).GetComponent<Actor>();

            EngineLoop.Step(1, 0.1f);
            // 20 base + 10 flat from the passive = 30. Blood cast once on the first step and cost
            // 10% of 100 hp, leaving 90.
            Assert.Equal(30f, hero.Attribute.GetAttributeValue("attack"), 3);
            Assert.Equal(90f, hero.Health.CurrentHealth, 3);
            // One more second passes with blood still on its 5 s cooldown, so health stays at 90.
            EngineLoop.Step(10, 0.1f);
            Assert.Equal(90f, hero.Health.CurrentHealth, 3);

            // The victim is credited with its own death, which grants no stack and no reset.
            Messenger.Broadcast("killby", victim, victim, 0);
            Messenger.Broadcast("killby", victim, hero, 0);
            Messenger.Broadcast("killby", victim, hero, 0);
            // Two hero kills give two +50% stacks on 30, which is 60. Each kill also resets
            // blood's cooldown.
            Assert.Equal(60f, hero.Attribute.GetAttributeValue("attack"), 3);
            EngineLoop.Step(1, 0.1f);
            // The reset lets blood cast once more on the next step and cost another 10 hp.
            Assert.Equal(80f, hero.Health.CurrentHealth, 3);
            EngineLoop.Step(11, 0.1f);
            // 1.1 s outlasts the 1 s stack duration, so attack falls back to 30. Blood is cooling
            // down again, so health stays at 80.
            Assert.Equal(30f, hero.Attribute.GetAttributeValue("attack"), 3);
            Assert.Equal(80f, hero.Health.CurrentHealth, 3);
        }

        [Fact]
        public void TriggersCastOnLowHealthOnUsingASkillAndOnHitsAfterKills()
        {
            // No active slots: every cast here comes from a trigger component.
            var hero = Object.Instantiate(Prefab(Hero("",
                Instant("low", 5, 10, @",{""type"":""Framework.Skill.CastOnHealthThreshold"",""fields"":{""_percentage"":0.5,""_limitUse"":1}}") + "," +
                Instant("follow", 6, 0, @",{""type"":""Framework.Skill.CastOnUsingSkill"",""fields"":{""_skills"":[{""ref"":""low""}]}}") + "," +
                Instant("onhit", 7, 0, @",{""type"":""Framework.Skill.CastOnHit"",""fields"":{""_hitNumberPeriod"":2,""_chance"":0}},
                    {""type"":""Framework.Skill.IncreaseChanceOnKill"",""fields"":{""_skill"":{""ref"":""onhit""},""_castOnHit"":{""ref"":""onhit""},""_increaseChancePerKill"":0.5}}")))).GetComponent<Actor>();
            var casts = new List<int>();
            System.Action<Actor, BaseSkill> onCast = (a, s) => casts.Add(s.Id);
            Messenger.AddListener("cast", onCast);
            int heroId = hero.gameObject.GetInstanceID();

            // At full health no trigger fires.
            EngineLoop.Step(2, 0.1f);
            Assert.Empty(casts);
            hero.Health.CurrentHealth = 40f;
            // 40% is under the 0.5 threshold, so "low" (5) casts and "follow" (6) casts after it.
            // The limit of one use keeps low from firing again in the 2 s that follow.
            EngineLoop.Step(20, 0.1f);
            Assert.Equal(new[] { 5, 6 }, casts);

            for (int i = 0; i < 4; i++) Messenger.Broadcast("hit", hero, heroId, -1);
            // Four hits at chance 0 add no cast.
            Assert.Equal(2, casts.Count);
            Messenger.Broadcast("killby", hero, hero, 7);
            Messenger.Broadcast("killby", hero, hero, 7);
            // After two kills the chance has gone up by 2 × 0.5. These hits add exactly one cast
            // of 7.
            for (int i = 0; i < 4; i++) Messenger.Broadcast("hit", hero, heroId, -1);
            Messenger.RemoveListener("cast", onCast);
            Assert.Equal(new[] { 5, 6, 7 }, casts);
        }

        [Fact]
        public void ACastOnHitOnItsOwnCastsOnEverySecondHitOnItsCaster()
        {
            var hero = Object.Instantiate(Prefab(Hero("",
                Instant("onhit", 7, 0, @",{""type"":""Framework.Skill.CastOnHit"",""fields"":{""_hitNumberPeriod"":2}}")))).GetComponent<Actor>();
            var casts = new List<int>();
            System.Action<Actor, BaseSkill> onCast = (a, s) => casts.Add(s.Id);
            Messenger.AddListener("cast", onCast);
            EngineLoop.Step(2, 0.1f);
            // With a period of 2, five hits cast on the second and fourth hit, giving two casts.
            for (int i = 0; i < 5; i++) Messenger.Broadcast("hit", hero, hero.gameObject.GetInstanceID(), -1);
            Messenger.RemoveListener("cast", onCast);
            Assert.Equal(new[] { 7, 7 }, casts);
        }

        [Fact]
        public void SilenceLeavesOnlyTheNormalAttackAndALockedEngineCastsNothing()
        {
            // "normal" has id -1 and "big" has id 1. Both are auto-cast from their slots with a 1
            // s cooldown.
            var hero = Object.Instantiate(Prefab(Hero(@"{""ref"":""normal""},{""ref"":""big""}",
                Instant("normal", -1, 1) + "," + Instant("big", 1, 1)))).GetComponent<Actor>();
            var casts = new List<int>();
            System.Action<Actor, BaseSkill> onCast = (a, s) => casts.Add(s.Id);
            Messenger.AddListener("cast", onCast);

            hero.SkillEngine.SetSilence(true);
            EngineLoop.Step(1, 0.1f);
            // While silenced, only the id -1 skill casts.
            Assert.Equal(new[] { -1 }, casts);
            hero.SkillEngine.SetSilence(false);
            hero.SkillEngine.IsLocked = true;
            // 1.5 s with the engine locked adds no cast, even though normal's cooldown has passed.
            EngineLoop.Step(15, 0.1f);
            Assert.Single(casts);
            hero.SkillEngine.IsLocked = false;
            EngineLoop.Step(1, 0.1f);
            Messenger.RemoveListener("cast", onCast);
            // One step after unlocking, both ready skills cast, normal first.
            Assert.Equal(new[] { -1, -1, 1 }, casts);
        }
    }
}
