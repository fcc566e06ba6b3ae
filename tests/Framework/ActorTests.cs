using System.Text.Json;
using Framework.Character;
using Framework.Damage;
using Framework.Status;
using LanrarixGames.EventSystem;
using UnityEngine;
using Xunit;

namespace Tests.Framework
{
    public class ActorTests : EngineTest
    {
        /// <summary>
        /// Every prefab in these tests is built from its JSON description through this.
        /// </summary>
        static GameObject Prefab(string json) => PrefabBuilder.Build(JsonDocument.Parse(json).RootElement);

        // A monster as its prefab carries it: attributes, health, actor; evasion and crit at zero.
        const string Monster = @"{""name"":""Monster"",""components"":[
            {""type"":""Framework.Attributes.AttributeGroup"",""fields"":{""_attributes"":[
                {""Key"":""hp"",""BaseValue"":100},{""Key"":""attack"",""BaseValue"":30},{""Key"":""armor"",""BaseValue"":0},
                {""Key"":""dmg receive mul"",""BaseValue"":1}]}},
            {""type"":""Framework.Character.Health""},
            {""type"":""Framework.Character.Actor"",""fields"":{""_teamId"":1}}]}";

        // A hit of 30 physical damage with a BEFORE effect adding half the attacker's attack while
        // the defender has a debuff, and an AFTER effect putting a 2 s negative heal-over-time on.
        const string Weapon = @"{""name"":""Weapon"",""components"":[
            {""type"":""Framework.Damage.DamageDealer"",""fields"":{""_source"":{""_value"":30},
                ""_damageEffects"":[{""ref"":""before""},{""ref"":""after""}]}}],
            ""children"":[
              {""name"":""before"",""components"":[{""type"":""Framework.Damage.DamageOnDebuffTarget"",""fields"":{""_chance"":1,""_mod"":{""Value"":0.5,""Type"":200}}}]},
              {""name"":""after"",""components"":[{""type"":""Framework.Damage.StatusDamageEffect"",""fields"":{""_statusPrefab"":{""resource"":""none""}}}]}]}";

        /// <summary>
        /// A status marked negative that heals once per 1 s period by 5 plus a tenth of the 100
        /// maximum health, so each tick is 5 + 10 = 15.
        /// </summary>
        const string Regen = @"{""name"":""Regen"",""components"":[{""type"":""Framework.Status.Healing"",""fields"":{
            ""_duration"":2,""_isNegative"":true,""_healthFlat"":5,""_healthPercentage"":0.1,""_period"":1}}]}";

        [Fact]
        public void ActorSpawnsDiesDespawnsAndIsReused()
        {
            GameObject prefab = Prefab(Monster);
            Actor actor = PoolFactory.Spawn<Actor>(prefab, new Vector3(1, 2, 0), Quaternion.identity);
            Assert.Equal(100f, actor.Health.CurrentHealth);
            int zeroId = 0;
            System.Action<int> onZero = id => zeroId = id;
            Messenger.AddListener("hzero", onZero);
            // A change of -100 from full health drives it to zero. The "hzero" listener has to be
            // added before this broadcast to record the actor's instance id.
            Messenger.Broadcast("hchange", actor.gameObject.GetInstanceID(), -100f);
            Messenger.RemoveListener("hzero", onZero);
            Assert.True(actor.Die);
            Assert.Equal(actor.gameObject.GetInstanceID(), zeroId);
            Assert.True(actor.IsCurrentState(typeof(ActorDeathState)));
            // 70 frames at 1/60 s is about 1.17 s, long enough for the death state to finish and
            // hand the object back to the pool, inactive.
            EngineLoop.Step(70, 1f / 60f);
            Assert.False(actor.gameObject.activeSelf);

            // The pool hands back the same instance. Reset is what clears Die and restores the 100
            // health before reuse.
            Actor again = PoolFactory.Spawn<Actor>(prefab, Vector3.zero, Quaternion.identity);
            Assert.Same(actor, again);
            again.Reset();
            Assert.False(again.Die);
            Assert.Equal(100f, again.Health.CurrentHealth);
        }

        [Fact]
        public void HealingStatusTicksEachPeriodAndEnds()
        {
            Actor actor = Object.Instantiate(Prefab(Monster)).GetComponent<Actor>();
            actor.Health.CurrentHealth = 50f;
            actor.StatusEngine.NegativeStatusDurationMul = 1.25f;
            BaseStatus status = actor.StatusEngine.AddStatus(null, 7, Prefab(Regen));
            Assert.Same(actor.transform, status.transform.parent);
            // 62 frames is about 1.03 s, just past the first 1 s period: 50 + 15 = 65.
            EngineLoop.Step(62, 1f / 60f);
            Assert.Equal(65f, actor.Health.CurrentHealth, 3);
            Assert.True(actor.StatusEngine.IsDebuff());
            // About 3.03 s in all: one more tick, 65 + 15 = 80, and the status has ended.
            EngineLoop.Step(120, 1f / 60f);
            Assert.Equal(80f, actor.Health.CurrentHealth, 3);
            Assert.False(actor.StatusEngine.IsDebuff());
            Assert.False(status.IsRunning);

            actor.StatusEngine.IgnoreNegativeStatus = true;
            // Regen is marked negative, so with negative statuses ignored AddStatus returns null.
            Assert.Null(actor.StatusEngine.AddStatus(null, 7, Prefab(Regen)));
        }

        [Fact]
        public void DamageDealerRunsEffectsAroundTheCalculation()
        {
            // A fixed seed makes every random roll in the hits repeat from run to run.
            Random.InitState(1);
            Actor attacker = Object.Instantiate(Prefab(Monster)).GetComponent<Actor>();
            Actor defender = Object.Instantiate(Prefab(Monster)).GetComponent<Actor>();
            GameObject weapon = Object.Instantiate(Prefab(Weapon));
            weapon.transform.Find("after").GetComponent<StatusDamageEffect>().StatusPrefab = Prefab(Regen);
            var dealer = weapon.GetComponent<DamageDealer>();
            EngineLoop.Step();
            // Assigned after the first frame has run; the dealer reads the attacker's 30 attack
            // through it.
            dealer.BaseDamageAttribute = attacker.Attribute;

            float dealt = 0;
            System.Action<Actor, Actor, float, int> onResult = (a, d, dmg, id) => dealt = dmg;
            Messenger.AddListener("damresult", onResult);
            // First hit: there is no debuff yet, so the BEFORE effect adds nothing and 30 is
            // dealt. The AFTER effect then puts Regen on the defender.
            Assert.True(dealer.DealDamage(attacker, defender, 3));
            Assert.Equal(30f, dealt, 3);
            Assert.True(defender.StatusEngine.IsDebuff());
            // Second hit: the defender now has a debuff, so 30 + 0.5 × 30 = 45.
            Assert.True(dealer.DealDamage(attacker, defender, 3));
            Messenger.RemoveListener("damresult", onResult);
            Assert.Equal(45f, dealt, 3);
            // 100 − 30 − 45 = 25. No frame has passed, so Regen has not ticked.
            Assert.Equal(25f, defender.Health.CurrentHealth, 3);
            // The BEFORE bonus does not stay on the attacker's own attribute.
            Assert.Equal(30f, attacker.Attribute.GetAttributeValue("attack"));
        }
    }
}
