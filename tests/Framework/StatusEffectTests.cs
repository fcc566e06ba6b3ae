using System.Collections.Generic;
using Framework.Character;
using Framework.Damage;
using Framework.Skill;
using Framework.Status;
using LanrarixGames.EventSystem;
using UnityEngine;
using Xunit;
using static Tests.Framework.ActorParts;

namespace Tests.Framework
{
    public class StatusEffectTests : EngineTest
    {
        // A unit 2 wide with its centre 1 up, on layer Unit; its one skill casts every frame it may.
        static Actor Unit(int team, string extra = "") => Object.Instantiate(WithSkeleton(Prefab(@"{""name"":""Unit"",""layer"":8,""components"":[" + Body("Framework.Character.Actor",
            @"{""_teamId"":" + team + @",""_enemyLayerMask"":{""m_Bits"":256},""_width"":2,""_centerTransform"":{""ref"":""center""}}",
            @"{""Key"":""hp"",""BaseValue"":100},{""Key"":""attack"",""BaseValue"":20},{""Key"":""speed"",""BaseValue"":1},{""Key"":""dmg receive mul"",""BaseValue"":1}",
            @",{""type"":""UnityEngine.BoxCollider2D"",""fields"":{""m_Size"":{""x"":1,""y"":1}}}" + extra) + @"],
            ""children"":[{""name"":""center"",""position"":[0,1,0]}," + Skills.SkillTests.Instant("skill", 1, 0) + "]}"))).GetComponent<Actor>();

        static GameObject Status(string type, string fields, string extra = "", string children = "") =>
            Prefab(@"{""name"":""" + type + @""",""components"":[{""type"":""" + type + @""",""fields"":" + fields + "}" + extra + @"],""children"":[" + children + "]}");

        [Fact]
        public void PeriodicStatusesHealSilenceHurtAndRageWithLostHealth()
        {
            var actor = Unit(1);
            actor.SkillEngine.ActiveSkills.Add(actor.SkillEngine.GetSkillById(1));
            var casts = new List<float>();
            System.Action<Actor, BaseSkill> onCast = (a, s) => casts.Add(Time.time);
            Messenger.AddListener("cast", onCast);
            actor.Health.CurrentHealth = 50f;
            var engine = actor.StatusEngine;
            engine.AddStatus(null, 1, Status("Framework.Status.PeriodicalHealing", @"{""_duration"":10,""_healingPercentage"":0.1,""_period"":1}"));
            engine.AddStatus(null, 1, Status("Framework.Status.PeriodicalSilence", @"{""_duration"":10,""_period"":1,""_silentDuration"":0.5}"));
            engine.AddStatus(null, 1, Status("Framework.Status.PeriodicHurt", @"{""_duration"":2,""_period"":0.5}"));
            var rage = (TankerRage)engine.AddStatus(null, 1, Status("TankerRage", @"{""_duration"":10,""_healthPercentStep"":0.25,""_percentAttackAdd"":0.5,""_mod"":{""_attributeName"":{""Value"":""attack""},""_mod"":{""Value"":0,""Type"":200}}}"));
            var bleeding = engine.AddStatus(null, 1, Status("Framework.Status.Bleeding", @"{""_duration"":10}", @",{""type"":""Framework.Status.StatusAtCenter"",""fields"":{""_offset"":{""x"":1,""y"":0,""z"":0}}}", @"{""name"":""drops"",""components"":[{""type"":""UnityEngine.ParticleSystem""}]}"));
            Assert.Equal(actor.CenterPosition, bleeding.GetComponentInChildren<ParticleSystem>().transform.position);
            Assert.Equal(1f, bleeding.GetComponentInChildren<ParticleSystem>().shape.radius);
            Assert.Equal(new Vector3(1, 1, 0), bleeding.transform.localPosition);

            // Healing comes at once, then each second; the rage grows with each quarter of health lost.
            EngineLoop.Step(1, 0.25f);
            Assert.Equal(60f, actor.Health.CurrentHealth, 3);
            Assert.Equal(0.5f, rage.Mod.Value);
            Assert.True(actor.IsHurt);
            actor.IsHurt = false;   // the hurt animation has played
            EngineLoop.Step(1, 0.25f);
            Assert.False(actor.IsHurt);
            EngineLoop.Step(1, 0.25f);
            Assert.True(actor.IsHurt);
            actor.Health.CurrentHealth = 20f;
            EngineLoop.Step(2, 0.25f);
            Assert.Equal(30f, actor.Health.CurrentHealth, 3);
            Assert.Equal(1f, rage.Mod.Value);

            // Silence every second for half a second, counted from the frame it starts; the hurting ends with its status.
            EngineLoop.Step(11, 0.25f);
            Messenger.RemoveListener("cast", onCast);
            Assert.False(actor.IsHurt);
            Assert.Equal(new[] { 0.25f, 0.5f, 0.75f, 1f, 1.5f, 1.75f, 2f, 2.5f, 2.75f, 3f, 3.5f, 3.75f, 4f }, casts);
        }
    }
}
