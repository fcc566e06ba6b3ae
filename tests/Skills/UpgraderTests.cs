/*
 * One test sets upgrade levels on three upgraders and checks the values they write into strike
 * damage, blocking, reflection, a status duration and a cooldown. The hero prefab holds the
 * upgraders and the skills they reference. OnSetUpgrade is called once per (upgrader, skill,
 * level), and damage is dealt directly through DealDamage so the health changes can be computed. A
 * final check scans the log for exceptions.
 */
using Framework.Attributes;
using Framework.Character;
using Framework.Damage;
using Framework.Skill;
using Framework.Status;
using UnityEngine;
using Xunit;
using static Tests.Framework.ActorParts;

namespace Tests.Skills
{
    public class UpgraderTests : EngineTest
    {
        /// <summary>
        /// Builds a damage dealer prefab with a fixed source value, CannotEvade set, and one
        /// modifier of value 0 with type number 200.
        /// </summary>
        static string Dealer(string name, float value) => @"{""name"":""" + name + @""",""components"":[{""type"":""Framework.Damage.DamageDealer"",""fields"":{""_source"":{""_value"":" + value +
            @",""CannotEvade"":true,""_modifiers"":[{""Value"":0,""Type"":200}]}}}]}";

        [Fact]
        public void UpgradersWriteTheirLevelTablesIntoDamageStatusesAndCooldowns()
        {
            // A tank's heavy upgrader (its tables built in), a witch's and a bard's, over the
            // skills they name; the bard's clock table is the prefab's.
            var prefab = WithSkeleton(Prefab(@"{""name"":""Hero"",""components"":[" + Body("Framework.Character.Actor", @"{""_teamId"":0}",
                @"{""Key"":""hp"",""BaseValue"":100},{""Key"":""attack"",""BaseValue"":20},{""Key"":""dmg receive mul"",""BaseValue"":1}") + @"],""children"":[
                {""name"":""heavy"",""components"":[{""type"":""Framework.Attributes.HeroHeavyUpgrade"",""fields"":{""_devastatingStrikeDamage"":{""ref"":""strike""},
                    ""_reflectDamage"":{""ref"":""reflect""},""_blockingDamage"":{""ref"":""block""}}}]},
                {""name"":""witch"",""components"":[{""type"":""Framework.Attributes.HeroWitchUpgrader"",""fields"":{""_fireShield"":{""ref"":""shield""}}}]},
                {""name"":""bard"",""components"":[{""type"":""Framework.Attributes.HeroBradUpgrader"",""fields"":{""_memoryClock"":{""ref"":""clock""},""_cooldownReductionBuff"":[-2,-4]}}]},
                " + Dealer("strike", 0) + @",
                {""name"":""reflect"",""components"":[{""type"":""Framework.Skill.ReflectDamage"",""fields"":{""_id"":3,""_damageDealer"":{""ref"":""reflect""}}},
                    {""type"":""Framework.Damage.DamageDealer""}]},
                {""name"":""block"",""components"":[{""type"":""Framework.Skill.BlockingDamage"",""fields"":{""_id"":4,""_blockedChance"":1}}]},
                {""name"":""shield"",""components"":[{""type"":""Framework.Skill.Buff"",""fields"":{""_id"":1,""_selfBuff"":true}}]},
                " + SkillTests.Instant("clock", 2, 10) + "]}"));
            // Gives the shield buff a 1 s MagicResistance; the witch's level 4 is expected to
            // stretch it to 9 s.
            typeof(Buff).GetField("_statuses", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(prefab.transform.Find("shield").GetComponent<Buff>(),
                new[] { Prefab(@"{""name"":""Shield"",""components"":[{""type"":""Framework.Status.MagicResistance"",""fields"":{""_duration"":1}}]}") });
            var hero = Object.Instantiate(prefab).GetComponent<Actor>();
            var monster = Object.Instantiate(Prefab(SkillTests.Monster)).GetComponent<Actor>();
            var claw = Object.Instantiate(Prefab(Dealer("claw", 50))).GetComponent<DamageDealer>();
            var strike = hero.transform.Find("strike").GetComponent<DamageDealer>();
            EngineLoop.Step(1, 0.25f);
            // The strike's base damage is read from the hero's attributes, which have an attack of
            // 20.
            strike.BaseDamageAttribute = hero.Attribute;

            // Each tuple is an upgrader, a skill index and a level. The bard's level 1 picks the
            // second entry of its table, -4.
            foreach (var (upgrader, skill, level) in new[] { ("heavy", 0, 9), ("heavy", 3, 2), ("heavy", 4, 0), ("witch", 1, 4), ("bard", 2, 1) })
                hero.transform.Find(upgrader).GetComponent<BaseLevelUpgrader>().OnSetUpgrade(skill, level);

            // Strike: 311.24% of the attack. A hit on the tank: 10% blocked, 12% of the rest reflected.
            Assert.True(strike.DealDamage(hero, monster, 0, out bool lastHit));
            // Worked numbers: the strike deals 3.1124 × 20 = 62.248, leaving the monster at
            // 37.752. The claw's 50 is 10% blocked, so the hero takes 45 and keeps 55. Then 12% of
            // 45, which is 5.4, is reflected, leaving the monster at 32.352.
            Assert.Equal(100f - 0.2f * 311.24f, monster.Health.CurrentHealth, 2);
            Assert.True(claw.DealDamage(monster, hero, -1, out lastHit));
            Assert.Equal(55f, hero.Health.CurrentHealth, 3);
            Assert.Equal(100f - 0.2f * 311.24f - 0.12f * 45f, monster.Health.CurrentHealth, 2);

            // The shield lasts 9 s at level 4; the clock cools down in 10 - 4 s.
            hero.SkillEngine.ForceCastSkillById(1);
            hero.SkillEngine.ForceCastSkillById(2);
            // 35 frames of 0.25 s make 8.75 s: the 9 s shield is still on and the 6 s clock
            // cooldown is over. One more frame reaches 9 s, and the shield is gone.
            EngineLoop.Step(35, 0.25f);
            Assert.True(hero.StatusEngine.HasStatus<MagicResistance>());
            Assert.False(hero.SkillEngine.GetSkillById(2).IsCooldowning);
            EngineLoop.Step(1, 0.25f);
            Assert.False(hero.StatusEngine.HasStatus<MagicResistance>());
            // The shield names no animation event (the prefab omits it: ""), which its start accepts.
            Assert.DoesNotContain(Log, l => l.StartsWith("Exception"));
        }
    }
}
