/*
 * Three tests run JSON-built prefabs through EngineLoop.Step and check health, attributes,
 * statuses and the static experience table. The first test runs a multi-task skill that copies
 * base damage, hits an area on a period, and then moves a marker. The second writes talent prefabs
 * to a temporary resources folder and hands levels to teams through SetTalent. The third
 * broadcasts experience gains to a bonus item. Each test sets the static GameManager arrays and
 * the UNITY_RESOURCES variable it relies on.
 */
using System;
using System.IO;
using Framework.Character;
using Framework.Status;
using Framework.Talent;
using UnityEngine;
using Xunit;
using static Tests.Skills.SkillTests;

namespace Tests.Skills
{
    public class TaskAndTalentTests : EngineTest
    {
        /// <summary>
        /// Builds one attribute modifier entry as JSON from a key, an amount and a type number,
        /// which is passed through unchanged. For example, Mod("attack", 8, 100) yields
        /// {"_attributeName":{"Value":"attack"},"_mod":{"Value":8,"Type":100}}.
        /// </summary>
        static string Mod(string key, float value, int type) =>
            @"{""_attributeName"":{""Value"":""" + key + @"""},""_mod"":{""Value"":" + value + @",""Type"":" + type + "}}";

        [Fact]
        public void TaskSkillSyncsDamageHitsTheAreaEachPeriodThenMovesAndCoolsDown()
        {
            // The skill auto-casts with a 10 s cooldown. Its sync step copies the skill's own base
            // damage of 10 into hit's dealer, which starts at 0, so the area hits carry the copied
            // value instead of 0.
            var hero = UnityEngine.Object.Instantiate(Prefab(Hero(@"{""ref"":""area""}",
                @"{""name"":""area"",""components"":[{""type"":""Framework.Skill.MultiTaskSkill"",""fields"":{""_id"":0,""_cooldown"":10,""_autoCast"":true}},
                    {""type"":""Framework.Damage.DamageDealer"",""fields"":{""_source"":{""_value"":10}}}],
                  ""children"":[
                    {""name"":""sync"",""components"":[{""type"":""Framework.Tasks.SyncBaseDamage"",""fields"":{""_source"":{""ref"":""area""},""_target"":{""ref"":""area/hit""}}}]},
                    {""name"":""hit"",""components"":[{""type"":""Framework.Damage.DamageDealer"",""fields"":{""_source"":{""_value"":0}}},
                        {""type"":""Framework.Tasks.AreaDamageTask"",""fields"":{""_radius"":2,""_duration"":1,""_period"":0.5}}]},
                    {""name"":""move"",""components"":[{""type"":""Framework.Tasks.SetLocalPosition"",""fields"":{""_transform"":{""ref"":""area/marker""},""_localPosition"":{""x"":0,""y"":3,""z"":0}}}]},
                    {""name"":""marker""}]}"))).GetComponent<Actor>();
            var near = UnityEngine.Object.Instantiate(Prefab(Monster)).GetComponent<Actor>();
            var far = UnityEngine.Object.Instantiate(Prefab(Monster)).GetComponent<Actor>();
            // near sits 1 from the hero, inside the area step's radius of 2; far sits 5 away,
            // outside it.
            near.transform.position = new Vector3(1, 0, 0);
            far.transform.position = new Vector3(5, 0, 0);
            Transform marker = hero.transform.Find("area/marker");

            // Trace at 0.1 s per frame: at 0.1 s no period has passed. By 0.6 s one 0.5 s period
            // has hit. By 1.1 s the second period has hit, and the 1 s duration is over, so the
            // move step has run. At 3.1 s the 10 s cooldown still blocks a recast.
            EngineLoop.Step(1, 0.1f);
            Assert.Equal(100f, near.Health.CurrentHealth);
            EngineLoop.Step(5, 0.1f);
            // The loss from the first period is measured rather than fixed, and the later checks
            // use it as the unit per hit.
            float hit = 100f - near.Health.CurrentHealth;
            Assert.True(hit > 0f);
            Assert.Equal(Vector3.zero, marker.localPosition);
            EngineLoop.Step(5, 0.1f);
            // Precision 3 compares to three decimal places, absorbing float rounding over the two
            // hits.
            Assert.Equal(100f - 2 * hit, near.Health.CurrentHealth, 3);
            Assert.Equal(new Vector3(0, 3, 0), marker.localPosition);
            EngineLoop.Step(20, 0.1f);
            Assert.Equal(100f - 2 * hit, near.Health.CurrentHealth, 3);
            Assert.Equal(100f, far.Health.CurrentHealth);
        }

        [Fact]
        public void TalentsGoToTheirTeamBeginOnceAndRunEachFrame()
        {
            // Writes talent prefabs into a temporary res/Talents folder. atk0 and atk1 are attack
            // modifiers of 5 and 8. heal0 applies regen (3 s, 1 flat health) when health is under
            // half, with a 1 s cooldown.
            string res = Path.Combine(TempDir, "res");
            Directory.CreateDirectory(Path.Combine(res, "Talents"));
            File.WriteAllText(Path.Combine(res, "Talents", "atk0.prefab"), @"{""name"":""atk0"",""components"":[{""type"":""Framework.Talent.AttributeTalent"",""fields"":{""_modifierData"":[" + Mod("attack", 5, 100) + "]}}]}");
            File.WriteAllText(Path.Combine(res, "Talents", "atk1.prefab"), @"{""name"":""atk1"",""components"":[{""type"":""Framework.Talent.AttributeTalent"",""fields"":{""_modifierData"":[" + Mod("attack", 8, 100) + "]}}]}");
            File.WriteAllText(Path.Combine(res, "Talents", "heal0.prefab"), @"{""name"":""heal0"",""components"":[{""type"":""Framework.Talent.CooldownBuffTalent"",""fields"":{
                ""_cooldown"":1,""_healthBelowPercentage"":0.5,""_status"":{""resource"":""Talents/regen""}}}]}");
            File.WriteAllText(Path.Combine(res, "Talents", "regen.prefab"), @"{""name"":""regen"",""components"":[{""type"":""Framework.Status.Healing"",""fields"":{""_duration"":3,""_healthFlat"":1}}]}");
            // Points resource lookups at this folder so the "Talents/..." references resolve; the
            // finally block clears the variable so it does not carry into later tests.
            Environment.SetEnvironmentVariable("UNITY_RESOURCES", res);
            try
            {
                // Talent Id 3 has two levels (atk0, atk1) and Id 5 has one (heal0); these Ids
                // match the array indexes set below.
                UnityEngine.Object.Instantiate(Prefab(@"{""name"":""Talents"",""components"":[{""type"":""Framework.Talent.TalentManager"",""fields"":{""_talents"":[
                    {""Set"":0,""Id"":3,""Levels"":[{""resource"":""Talents/atk0""},{""resource"":""Talents/atk1""}]},
                    {""Set"":2,""Id"":5,""Levels"":[{""resource"":""Talents/heal0""}]}]}}]}"));
                var hurt = UnityEngine.Object.Instantiate(Prefab(Hero("", ""))).GetComponent<Actor>();
                var well = UnityEngine.Object.Instantiate(Prefab(Hero("", ""))).GetComponent<Actor>();
                var monster = UnityEngine.Object.Instantiate(Prefab(Monster)).GetComponent<Actor>();
                // One frame lets the talent manager and the actors start before any talents are
                // applied.
                EngineLoop.Step(1, 0.1f);

                // The arena hands the player's unlocked levels (stored one above the talent level) to
                // team 0 and the opponent's to team 1; a level of 0 is locked.
                Array.Clear(GameManager.levelTalentAtkFake);
                // These arrays are static and keep values between tests, so all three are cleared
                // before the levels below are set.
                Array.Clear(GameManager.levelTalentDefFake);
                Array.Clear(GameManager.levelTalentSupportFake);
                // A stored 2 unlocks talent level 1, atk1 with its modifier of 8, for team 0;
                // opponentAtk[3] = 1 gives the opponent's side atk0.
                GameManager.levelTalentAtkFake[3] = 2;
                GameManager.levelTalentSupportFake[5] = 1;
                var opponentAtk = new int[14];
                opponentAtk[3] = 1;
                new GameObject("SetTalent").AddComponent<SetTalent>().SetTalentHeroesArena(opponentAtk, new int[14], new int[14]);
                // Both team 0 heroes read 28, so each hero of the team received atk1; the monster
                // is checked separately at 25.
                Assert.Equal(28f, hurt.Attribute.GetAttributeValue("attack"));
                Assert.Equal(28f, well.Attribute.GetAttributeValue("attack"));
                Assert.Equal(25f, monster.Attribute.GetAttributeValue("attack"));

                // Health of 40 puts hurt under heal0's 0.5 threshold while well stays untouched.
                // Eleven frames of 0.1 s pass the 1 s cooldown, so only hurt should gain Healing.
                hurt.Health.CurrentHealth = 40f;
                EngineLoop.Step(11, 0.1f);
                Assert.True(hurt.StatusEngine.HasStatus<Healing>());
                Assert.False(well.StatusEngine.HasStatus<Healing>());
            }
            finally
            {
                Environment.SetEnvironmentVariable("UNITY_RESOURCES", null);
            }
        }

        [Fact]
        public void ExpItemAddsItsShareOfGainedExpToItsOwnHeroOnly()
        {
            var hero = UnityEngine.Object.Instantiate(Prefab(Hero("", ""))).GetComponent<Actor>();
            var other = UnityEngine.Object.Instantiate(Prefab(Hero("", ""))).GetComponent<Actor>();
            // Id 2 ties this hero to GameManager.expHero[2], the entry the test reads back.
            hero.Id = 2;
            var item = UnityEngine.Object.Instantiate(Prefab(@"{""name"":""Book"",""components"":[{""type"":""Framework.Item.ModifyExpItem"",""fields"":{""_buffPercentage"":0.25}}]}"))
                .GetComponent<global::Framework.Item.ModifyExpItem>();
            item.Actor = hero;
            // Worked case: the hero's own gain of 50 adds 25% of it, 12.5, to 100, and the int
            // cast reads 112. The broadcast for the other hero's instance id must add nothing;
            // otherwise the total would reach 125.
            GameManager.expHero[2] = 100;
            LanrarixGames.EventSystem.Messenger.Broadcast("gexp", hero.gameObject.GetInstanceID(), 50);
            LanrarixGames.EventSystem.Messenger.Broadcast("gexp", other.gameObject.GetInstanceID(), 50);
            Assert.Equal(112, (int)GameManager.expHero[2]);
        }
    }
}
