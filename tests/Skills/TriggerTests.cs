/*
 * Three tests check skills that react to statuses, other casts, periods and broadcast messages.
 * Each test instance subscribes to the "cast" message in its constructor and records every cast
 * skill id in order, unsubscribing in Dispose, so whole cast sequences can be asserted exactly.
 * Private fields that the JSON prefabs leave empty are set by reflection before instantiation.
 */
using System.Collections.Generic;
using Framework.Character;
using Framework.Skill;
using LanrarixGames.EventSystem;
using UnityEngine;
using Xunit;
using static Tests.Skills.SkillTests;

namespace Tests.Skills
{
    public class TriggerTests : EngineTest
    {
        /// <summary>
        /// Sets a private instance field by name. A misspelled name makes GetField return null and
        /// the call throw, failing the test during setup.
        /// </summary>
        static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(target, value);

        /// <summary>
        /// Ids of cast skills in broadcast order; xUnit builds a new instance for each test, so
        /// every test starts with an empty list.
        /// </summary>
        readonly List<int> _casts = new List<int>();

        void OnCast(Actor caster, BaseSkill skill) => _casts.Add(skill.Id);

        public TriggerTests() => Messenger.AddListener<Actor, BaseSkill>("cast", OnCast);

        public override void Dispose()
        {
            // The listener is removed before base.Dispose so that casts from later tests do not
            // land in this instance's list.
            Messenger.RemoveListener<Actor, BaseSkill>("cast", OnCast);
            base.Dispose();
        }

        [Fact]
        public void AMarkAtHalfHealthSwapsInAFuryThatSkipsItsStepWhileTheMarkLasts()
        {
            // At half health the hero marks itself (vulnerable, 1 s); the mark puts the fury in the
            // plain skill's slot and casts it once, its move step skipped while the mark lasts.
            const string vulnerable = @"{""_classRef"":""Framework.Status.Vulnerable""}";
            // plain is id 1 and the only active skill. fury is id 2, with _lockOtherSkill false.
            // marker is the transform that fury's move step targets.
            var prefab = Prefab(Hero(@"{""ref"":""plain""}", Instant("plain", 1, 100) + @",
                {""name"":""fury"",""components"":[{""type"":""Framework.Skill.MultiTaskSkill"",""fields"":{""_id"":2,""_lockOtherSkill"":false}},
                    {""type"":""Framework.Skill.CastOnStatus"",""fields"":{""_statusType"":" + vulnerable + @",""_originalSkill"":{""ref"":""plain""}}},
                    {""type"":""Framework.Skill.IgnoreTaskOnStatus"",""fields"":{""_statusType"":" + vulnerable + @",""_task"":{""ref"":""fury/move""},""_listener"":{""ref"":""""}}}],
                  ""children"":[{""name"":""move"",""components"":[{""type"":""Framework.Tasks.SetLocalPosition"",""fields"":{""_transform"":{""ref"":""marker""},""_localPosition"":{""x"":0,""y"":3,""z"":0}}}]}]},
                {""name"":""below"",""components"":[{""type"":""Framework.Skill.StatusOnHealthBelow"",""fields"":{""_threshold"":0.5}}]},
                {""name"":""marker""}"));
            Set(prefab.GetComponentInChildren<StatusOnHealthBelow>(), "_statuses", new[] { Prefab(@"{""name"":""Mark"",""components"":[{""type"":""Framework.Status.Vulnerable"",""fields"":{""_duration"":1}}]}") });
            var hero = Object.Instantiate(prefab).GetComponent<Actor>();
            Transform marker = hero.transform.Find("marker");

            // Trace at 0.1 s: by 0.4 s at 60 health, only plain's cast (1) is recorded. Dropping
            // to 50 triggers the 1 s Vulnerable mark, which casts fury (2) once with its move
            // skipped, so the marker stays at zero and slot 0 holds plain again.
            EngineLoop.Step(2, 0.1f);
            hero.Health.CurrentHealth = 60f;
            EngineLoop.Step(2, 0.1f);
            Assert.Equal(new[] { 1 }, _casts);
            hero.Health.CurrentHealth = 50f;
            EngineLoop.Step(5, 0.1f);
            Assert.True(hero.StatusEngine.HasStatus<global::Framework.Status.Vulnerable>());
            Assert.Equal(new[] { 1, 2 }, _casts);
            Assert.Equal(Vector3.zero, marker.localPosition);
            Assert.Equal(1, hero.SkillEngine.ActiveSkills[0].Id);

            // After 1 s more the mark has expired, so a forced cast of fury runs its move step and
            // the marker reaches (0, 3, 0).
            EngineLoop.Step(10, 0.1f);
            Assert.False(hero.StatusEngine.HasStatus<global::Framework.Status.Vulnerable>());
            hero.SkillEngine.ForceCastSkillById(2);
            Assert.Equal(new Vector3(0, 3, 0), marker.localPosition);
            Assert.Equal(new[] { 1, 2, 2 }, _casts);
        }

        [Fact]
        public void CastsSwapInOtherSkillsResetCooldownsAndLeaveAWindowForOneMoreCast()
        {
            // The strike's cast swaps the counter into its slot for one cast; each second the
            // trick takes the slow skill's slot for one cast, which ends the strike's cooldown;
            // the dash may be cast once more within 1 s before its cooldown starts.
            static string Ref(string name) => @"{""ref"":""" + name + @"""}";
            // Ids: dash 1, strike 2, counter 3, slow 4, trick 5; strike and slow are the two
            // active skills.
            var hero = Object.Instantiate(Prefab(Hero(Ref("strike") + "," + Ref("slow"),
                Instant("dash", 1, 10, @",{""type"":""Framework.Skill.CastOneMoreTime"",""fields"":{""_skill"":" + Ref("dash") + @",""_duration"":1}}") + "," +
                Instant("strike", 2, 10) + "," +
                Instant("counter", 3, 0, @",{""type"":""Framework.Skill.SwapSkillOnCasting"",""fields"":{""_targetSkill"":" + Ref("strike") + @",""_chance"":1}}") + "," +
                Instant("slow", 4, 100) + "," +
                Instant("trick", 5, 0, @",{""type"":""Framework.Skill.AutoSwap"",""fields"":{""_targetSkill"":" + Ref("slow") + @",""_period"":1}},
                    {""type"":""Framework.Skill.ResetCooldownOnCast"",""fields"":{""_castSkill"":" + Ref("trick") + @",""_resetSkill"":" + Ref("strike") + @",""_chance"":1}}")))).GetComponent<Actor>();
            var dash = hero.SkillEngine.GetSkillById(1);

            // By 0.2 s, strike (2) and slow (4) have cast, and strike's cast swapped in the
            // counter (3), which then cast in that slot.
            EngineLoop.Step(2, 0.1f);
            Assert.Equal(new[] { 2, 4, 3 }, _casts);
            // Dash is cast at 0.2 s. At 0.7 s it is still inside its 1 s window, so its cooldown
            // has not begun; by 1.5 s it has.
            hero.SkillEngine.CastSkillById(1);
            EngineLoop.Step(5, 0.1f);
            Assert.False(dash.IsCooldowning);
            EngineLoop.Step(8, 0.1f);
            Assert.True(dash.IsCooldowning);
            // Meanwhile the list gains the dash (1); the trick (5) at its 1 s period; strike (2)
            // again, since its 10 s cooldown was reset; and the counter (3), swapped in by that
            // cast. Afterwards the slots are back to strike and slow.
            Assert.Equal(new[] { 2, 4, 3, 1, 5, 2, 3 }, _casts);
            Assert.Equal(new[] { 2, 4 }, hero.SkillEngine.ActiveSkills.ConvertAll(s => s.Id));
        }

        [Fact]
        public void AnIceHouseHealsAlliesOnColdFeetCastsAtItsEndAndABombGoesOffLateOrAtADeath()
        {
            // Standing on cold feet, the ice house heals the allies it sees by a tenth of their
            // health every half second; at the end of its duration it drops a flare 2 to its right.
            var prefab = Prefab(Hero("", @"
                {""name"":""los"",""layer"":10,""components"":[{""type"":""UnityEngine.CircleCollider2D"",""fields"":{""m_Radius"":3,""m_IsTrigger"":true}},{""type"":""UnityEngine.Rigidbody2D""},{""type"":""Framework.Character.TargetFinder""}]},
                {""name"":""heal"",""components"":[{""type"":""UnityEngine.CircleCollider2D"",""fields"":{""m_Radius"":0.5,""m_IsTrigger"":true}},{""type"":""UnityEngine.Rigidbody2D""},
                    {""type"":""Framework.Skill.IceHouseHealing"",""fields"":{""_iceHouse"":{""ref"":""""},""_healthPercentage"":0.1,""_period"":0.5}}]},
                {""name"":""end"",""position"":[2,0,0],""components"":[{""type"":""Framework.Skill.CastOnEndDuration""}]}"));
            // The flare prefab goes into the private _prefabs of the end-duration step, which sits
            // 2 to the right of the house.
            Set(prefab.GetComponentInChildren<CastOnEndDuration>(), "_prefabs", new[] { Prefab(@"{""name"":""Flare""}") });
            var house = Object.Instantiate(prefab).GetComponent<Actor>();
            var ally = Object.Instantiate(Prefab(Monster)).GetComponent<Actor>();
            var foe = Object.Instantiate(Prefab(Monster)).GetComponent<Actor>();
            // ally is moved to team 0 so it counts as the house's ally, placed 2 to the right; foe
            // sits 2 to the left. Both are inside the radius of 3 of los.
            ally.ChangeTeam(0);
            ally.CachedTransform.position = new Vector3(2, 0, 0);
            foe.CachedTransform.position = new Vector3(-2, 0, 0);
            var ended = new List<GameObject>();
            System.Action<GameObject> onEnd = go => ended.Add(go);
            Messenger.AddListener("conend", onEnd);
            EngineLoop.Step(1, 0.1f);

            // hduend for foe's id must be ignored. For the house's id it ends the duration, so
            // conend lists only the house and a single flare appears at (2, 0, 0).
            Messenger.Broadcast("hduend", foe.gameObject.GetInstanceID());
            Messenger.Broadcast("hduend", house.gameObject.GetInstanceID());
            Messenger.RemoveListener("conend", onEnd);
            Assert.Equal(new[] { house.gameObject }, ended);
            var flare = System.Array.FindAll(Object.FindObjectsOfType<Transform>(), t => t.name == "Flare");
            Assert.Equal(new Vector3(2, 0, 0), Assert.Single(flare).position);

            // Without cold feet, 1 s passes with no healing. A 1 by 1 ColdFeet box at the origin
            // then overlaps the heal circle of radius 0.5, and in the next 0.8 s one 0.5 s period
            // heals the ally by a tenth, 50 to 60, while the foe is left alone. Once the box moves
            // to x = 10, healing stops.
            ally.Health.CurrentHealth = foe.Health.CurrentHealth = 50f;
            EngineLoop.Step(10, 0.1f);
            Assert.Equal(50f, ally.Health.CurrentHealth);
            var coldFeet = new GameObject("ColdFeet") { tag = "ColdFeet" };
            coldFeet.AddComponent<BoxCollider2D>().size = new Vector2(1, 1);
            EngineLoop.Step(8, 0.1f);
            Assert.Equal(60f, ally.Health.CurrentHealth, 3);
            Assert.Equal(50f, foe.Health.CurrentHealth);
            coldFeet.transform.position = new Vector3(10, 0, 0);
            EngineLoop.Step(10, 0.1f);
            Assert.Equal(60f, ally.Health.CurrentHealth, 3);

            // A bomb on the house goes off after its delay, or at once when anything dies.
            var bombPrefab = Prefab(@"{""name"":""Bomb"",""components"":[{""type"":""Framework.Skill.SecondaryEffect"",""fields"":{""_delay"":0.5,""_targetNumber"":1}}]}");
            // With its 0.5 s delay, the bomb is still active at 0.4 s and gone by 0.6 s. The
            // second bomb goes inactive as soon as foe's health is set to 0, with no frame
            // stepped.
            var bomb = PoolFactory.Spawn(bombPrefab, house.transform);
            bomb.GetComponent<SecondaryEffect>().Activate();
            EngineLoop.Step(4, 0.1f);
            Assert.True(bomb.activeSelf);
            EngineLoop.Step(2, 0.1f);
            Assert.False(bomb.activeSelf);
            bomb = PoolFactory.Spawn(bombPrefab, house.transform);
            bomb.GetComponent<SecondaryEffect>().Activate();
            foe.Health.CurrentHealth = 0f;
            Assert.False(bomb.activeSelf);
        }
    }
}
