using Framework.Character;
using Framework.Status;
using LanrarixGames.EventSystem;
using UnityEngine;
using Xunit;
using static Tests.Framework.ActorParts;

namespace Tests.Framework
{
    public class StatusTests : EngineTest
    {
        static string Unit(int team, string extra = "") => @"{""name"":""Unit"",""layer"":8,""components"":[" + Body("Framework.Character.Actor",
            @"{""_teamId"":" + team + @",""_enemyLayerMask"":{""m_Bits"":256}}",
            @"{""Key"":""hp"",""BaseValue"":100},{""Key"":""attack"",""BaseValue"":40},{""Key"":""speed"",""BaseValue"":1},{""Key"":""dmg receive mul"",""BaseValue"":1}",
            @",{""type"":""UnityEngine.BoxCollider2D"",""fields"":{""m_Size"":{""x"":1,""y"":1}}}" + extra) + "]}";

        static GameObject Status(string type, string fields = "{}", string extra = "") =>
            Prefab(@"{""name"":""" + type + @""",""components"":[{""type"":""Framework.Status." + type + @""",""fields"":" + fields + "}" + extra + "]}");

        [Fact]
        public void StunClearsPanicAndTauntAndLocksTheActorUntilItEnds()
        {
            var actor = Object.Instantiate(WithSkeleton(Prefab(Unit(1)))).GetComponent<Actor>();
            var engine = actor.StatusEngine;
            engine.AddStatus(null, 1, Status("Panic", @"{""_duration"":5}"));
            // A composite (2 s) puts a zombie and a speed-halving status on; they end with it.
            var slow = Status("AttributeStatus", @"{""_mod"":{""_attributeName"":{""Value"":""speed""},""_mod"":{""Value"":-0.5,""Type"":200}},""_tags"":[1]}");
            var composite = Prefab(@"{""name"":""Curse"",""components"":[{""type"":""Framework.Status.CompositeStatus"",""fields"":{""_duration"":2,""_subStatuses"":[{""ref"":""z""},{""ref"":""s""}]}}],
                ""children"":[{""name"":""z"",""components"":[{""type"":""Framework.Status.Zombie""}]},{""name"":""s"",""components"":[{""type"":""Framework.Status.AttributeStatus"",""fields"":{""_mod"":{""_attributeName"":{""Value"":""speed""},""_mod"":{""Value"":-0.5,""Type"":200}},""_tags"":[1]}}]}]}");
            int zombies = 0;
            System.Action onZombie = () => zombies++;
            Messenger.AddListener("shisc", onZombie);
            engine.AddStatus(null, 2, composite);
            Messenger.RemoveListener("shisc", onZombie);
            Assert.Equal(1, zombies);
            Assert.Equal(0.5f, actor.MovementEngine.Speed);
            Assert.True(engine.HasStatusWithTag(StatusTag.SLOW_MS));

            engine.AddStatus(null, 3, Status("StunStopMotion", @"{""_duration"":1}"));
            EngineLoop.Step(2, 1f / 60f);
            Assert.False(engine.HasStatus<Panic>());
            Assert.Null(engine.AddStatus(null, 1, Status("Taunt", @"{""_duration"":5}")));
            Assert.True(actor.SkillEngine.IsLocked);
            Assert.False(actor.MovementEngine.MoveTo(new Vector3(3, 0, 0)));
            Assert.Equal(0.1f, actor.AnimationEngine.TimeScale, 3);

            EngineLoop.Step(60, 1f / 60f);
            Assert.False(actor.SkillEngine.IsLocked);
            Assert.True(actor.MovementEngine.MoveTo(new Vector3(3, 0, 0)));
            Assert.NotNull(engine.AddStatus(null, 1, Status("Taunt", @"{""_duration"":5}")));
            EngineLoop.Step(70, 1f / 60f);
            Assert.False(engine.HasStatus<Zombie>());
            Assert.Equal(1f, actor.MovementEngine.Speed);
        }

        [Fact]
        public void DiceGoesOffLeavingAPoisonSurfaceAndLifeStealFollowsItsChain()
        {
            var thrower = Object.Instantiate(WithSkeleton(Prefab(Unit(1)))).GetComponent<Actor>();
            var holder = Object.Instantiate(WithSkeleton(Prefab(Unit(2)))).GetComponent<Actor>();
            holder.CachedTransform.position = new Vector3(3, 0, 0);
            // The surface poisons (10 per second) whoever stands on it, the thrower's enemies.
            var poison = Status("DamageOvertime", @"{""_duration"":5,""_period"":1}");
            var surface = Prefab(@"{""name"":""Surface"",""components"":[" + Body("Framework.Character.Actor",
                @"{""_defaultState"":{""_classRef"":""Framework.Character.StatusSurfaceIdleState""}}", @"{""Key"":""hp"",""BaseValue"":1}") + "]}");
            surface.AddComponent<StatusSurfaceIdleState>();
            typeof(StatusSurfaceIdleState).GetField("_statusPrefab", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(surface.GetComponent<StatusSurfaceIdleState>(), poison);
            var dice = Status("AwakeRiskyDiceStatus", @"{""_duration"":1,""_spawnChance"":1,""_damagePercentage"":0.25,""_maxSpawnCard"":1}",
                @",{""type"":""Framework.Damage.DamageDealer"",""fields"":{""_source"":{""_value"":30,""CannotEvade"":true}}}");
            typeof(AwakeRiskyDiceStatus).GetField("_surfacePrefab", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(dice.GetComponent<AwakeRiskyDiceStatus>(), WithSkeleton(surface));
            AwakeRiskyDiceStatus.CardCount = 0;
            holder.StatusEngine.AddStatus(thrower.gameObject, 9, dice);

            EngineLoop.Step(61, 1f / 60f);
            Assert.Equal(70f, holder.Health.CurrentHealth, 3);
            var ticks = new System.Collections.Generic.List<int>();
            System.Action<Actor, Actor, float, int> onResult = (a, d, dmg, id) => ticks.Add(id);
            Messenger.AddListener("damresult", onResult);
            EngineLoop.Step(62, 1f / 60f);
            Messenger.RemoveListener("damresult", onResult);
            Assert.True(holder.StatusEngine.HasStatus<DamageOvertime>());
            Assert.Equal(60f, holder.Health.CurrentHealth, 3);
            // A poison tick comes from no skill.
            Assert.Equal(new[] { -1 }, ticks);

            // The holder drains 5 + 10% of the thrower's health per second along a chain while within 4.
            var chain = new GameObject("Beam").AddComponent<Chains>();
            var steal = Status("LifeStealOvertime", @"{""_duration"":10,""_lifeStealPerSec"":5,""_lifeStealPercentagePerSec"":0.1,""_maxDistance"":4,""_linkEffect"":{""ref"":""""}}",
                @",{""type"":""Framework.Character.Chains""}");
            thrower.Health.CurrentHealth = 50f;
            holder.StatusEngine.AddStatus(thrower.gameObject, 9, steal);
            var link = holder.GetComponentInChildren<Chains>();
            Assert.Equal(holder.CachedTransform.position, link.EndPosition);
            EngineLoop.Step(61, 1f / 60f);
            Assert.Equal(65f, thrower.Health.CurrentHealth, 3);
            holder.MovementEngine.Teleport(new Vector3(5, 0, 0));
            EngineLoop.Step(2, 1f / 60f);
            Assert.False(holder.StatusEngine.HasStatus<LifeStealOvertime>());
        }
    }
}
