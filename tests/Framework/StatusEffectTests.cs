/*
 * Exercises statuses end to end on units built from JSON. The cases are periodic healing, silence,
 * hurt and a rage that grows with lost health; statuses that change damage dealt and taken,
 * including magic resistance; a gravity aura that hits, slows and is lengthened by kills; and the
 * lookup that maps a status to its icon. The engine loop is stepped in 0.25 s frames, so each
 * assertion sits at a known game time and the expected values follow from the durations and
 * periods in the JSON.
 */
using System.Collections.Generic;
using System.IO;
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
            ""children"":[{""name"":""center"",""position"":[0,1,0]},
              {""name"":""los"",""layer"":10,""components"":[{""type"":""UnityEngine.CircleCollider2D"",""fields"":{""m_Radius"":3,""m_IsTrigger"":true}},{""type"":""UnityEngine.Rigidbody2D""},{""type"":""Framework.Character.TargetFinder""}]}," + Skills.SkillTests.Instant("skill", 1, 0) + "]}"))).GetComponent<Actor>();

        /// <summary>
        /// Wraps one status component in a prefab named after its type, with optional extra
        /// components and child objects.
        /// </summary>
        static GameObject Status(string type, string fields, string extra = "", string children = "") =>
            Prefab(@"{""name"":""" + type + @""",""components"":[{""type"":""" + type + @""",""fields"":" + fields + "}" + extra + @"],""children"":[" + children + "]}");

        [Fact]
        public void PeriodicStatusesHealSilenceHurtAndRageWithLostHealth()
        {
            var actor = Unit(1);
            actor.SkillEngine.ActiveSkills.Add(actor.SkillEngine.GetSkillById(1));
            var casts = new List<float>();
            // Every skill cast is recorded with its game time through the global messenger.
            System.Action<Actor, BaseSkill> onCast = (a, s) => casts.Add(Time.time);
            Messenger.AddListener("cast", onCast);
            // Half health leaves room for both the healing and the rage to act.
            actor.Health.CurrentHealth = 50f;
            var engine = actor.StatusEngine;
            // Healing is 10% of the 100 maximum, so +10 per tick.
            engine.AddStatus(null, 1, Status("Framework.Status.PeriodicalHealing", @"{""_duration"":10,""_healingPercentage"":0.1,""_period"":1}"));
            engine.AddStatus(null, 1, Status("Framework.Status.PeriodicalSilence", @"{""_duration"":10,""_period"":1,""_silentDuration"":0.5}"));
            engine.AddStatus(null, 1, Status("Framework.Status.PeriodicHurt", @"{""_duration"":2,""_period"":0.5}"));
            // Rage adds 0.5 of attack per full quarter of health lost: at 60 health 40% is lost,
            // one quarter, giving 0.5; at 30 health 70% is lost, two quarters, giving 1.
            var rage = (TankerRage)engine.AddStatus(null, 1, Status("TankerRage", @"{""_duration"":10,""_healthPercentStep"":0.25,""_percentAttackAdd"":0.5,""_mod"":{""_attributeName"":{""Value"":""attack""},""_mod"":{""Value"":0,""Type"":200}}}"));
            var bleeding = engine.AddStatus(null, 1, Status("Framework.Status.Bleeding", @"{""_duration"":10}", @",{""type"":""Framework.Status.StatusAtCenter"",""fields"":{""_offset"":{""x"":1,""y"":0,""z"":0}}}", @"{""name"":""drops"",""components"":[{""type"":""UnityEngine.ParticleSystem""}]}"));
            // The particles sit at the actor's centre with radius 1, half the unit's width of 2,
            // while the status object sits at local (1, 1, 0), the centre height plus the offset.
            Assert.Equal(actor.CenterPosition, bleeding.GetComponentInChildren<ParticleSystem>().transform.position);
            Assert.Equal(1f, bleeding.GetComponentInChildren<ParticleSystem>().shape.radius);
            Assert.Equal(new Vector3(1, 1, 0), bleeding.transform.localPosition);

            // Healing comes at once, then each second; the rage grows with each quarter of health lost.
            EngineLoop.Step(1, 0.25f);
            Assert.Equal(60f, actor.Health.CurrentHealth, 3);
            Assert.Equal(0.5f, rage.Mod.Value);
            // PeriodicHurt marks the actor hurt on its first frame; clearing it by hand shows the
            // next mark comes at 0.75 s, one 0.5 s period later, and not at 0.5 s.
            Assert.True(actor.IsHurt);
            actor.IsHurt = false;   // the hurt animation has played
            EngineLoop.Step(1, 0.25f);
            Assert.False(actor.IsHurt);
            EngineLoop.Step(1, 0.25f);
            Assert.True(actor.IsHurt);
            // At 0.75 s health is set to 20; the heal due at 1.25 s brings it to 30.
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
    
        static string Mod(string key, float value, int type) => @"{""_attributeName"":{""Value"":""" + key + @"""},""_mod"":{""Value"":" + value + @",""Type"":" + type + "}}";

        [Fact]
        public void DamageStatusesChangeWhatIsDealtAndTaken()
        {
            Actor attacker = Unit(1), defender = Unit(2);
            // At x = 5, outside the attacker's 3-unit line of sight.
            defender.CachedTransform.position = new Vector3(5, 0, 0);
            var dealer = Object.Instantiate(Prefab(@"{""name"":""Sword"",""components"":[{""type"":""Framework.Damage.DamageDealer"",""fields"":{""_source"":{""_value"":5,""CannotEvade"":true}}}]}")).GetComponent<DamageDealer>();
            EngineLoop.Step(1, 0.25f);
            dealer.BaseDamageAttribute = attacker.Attribute;
            // With attack 5, an undoubled hit is 5 before the defender's taken multiplier of 1 +
            // 0.5 − 0.3 = 1.2.
            attacker.Attribute.SetBaseValue("attack", 5f);

            // Taken: +50% (vulnerable) -30% (barrage). Dealt: the next two normal attacks at twice
            // the attack; each hit of skill 1 stacks a quarter of the attack.
            defender.StatusEngine.AddStatus(null, 1, Status("Framework.Status.Vulnerable", @"{""_duration"":10,""_receiveMoreDamagePercentage"":0.5}"));
            defender.StatusEngine.AddStatus(null, 1, Status("Framework.Status.SpiritBarrageStatus", @"{""_duration"":1,""_reduceDamagePercentage"":0.3}"));
            attacker.StatusEngine.AddStatus(null, 1, Status("Framework.Status.TemporaryBuffAttackCount", @"{""_hitNumber"":2,""_modData"":" + Mod("attack", 1, 200) + "}"));
            attacker.StatusEngine.AddStatus(null, 1, Status("Framework.Skill.StackableBuffOnHitTarget", @"{""_duration"":10,""_skillId"":1,""_buffPercentage"":0.25,""_buffData"":" + Mod("attack", 0, 200) + "}"));
            // Hits 1 and 2 use the doubled attack, 10 × 1.2 = 12 each; hits 3 and 4 are 5 × 1.2 =
            // 6 each, the fourth with skill id 1; 100 − 12 − 12 − 6 − 6 = 64.
            float[] expected = { 88f, 76f, 70f, 64f };
            for (int i = 0; i < 4; i++)
            {
                Assert.True(dealer.DealDamage(attacker, defender, i < 3 ? -1 : 1, out bool lastHit));
                Assert.Equal(expected[i], defender.Health.CurrentHealth, 3);
            }
            // The skill-1 hit stacked a quarter of 5, raising attack to 6.25, after that hit's own
            // damage was computed from 5.
            Assert.Equal(6.25f, attacker.Attribute.GetAttributeValue("attack"), 3);
            EngineLoop.Step(4, 0.25f);
            // The barrage saw 12 + 12 + 6 + 6 = 36 while its 1 s ran.
            Assert.Equal(64f + 0.2f * 36f, defender.Health.CurrentHealth, 3);   // a fifth of what the barrage saw

            // Magic resistance: no magic damage, no negative status, until it ends.
            defender.StatusEngine.AddStatus(null, 1, Status("Framework.Status.MagicResistance", @"{""_duration"":1}"));
            dealer.DamageSource.Type = DamageType.MAGIC;
            // Magic damage against magic resistance is refused.
            Assert.False(dealer.DealDamage(attacker, defender, 1));
            // A Vulnerable added while resistance runs is refused, so AddStatus returns null.
            Assert.Null(defender.StatusEngine.AddStatus(null, 2, Status("Framework.Status.Vulnerable", @"{""_duration"":10}")));
            EngineLoop.Step(4, 0.25f);
            // Once the 1 s resistance has run out, the same magic hit lands.
            Assert.True(dealer.DealDamage(attacker, defender, 1));
        }

        [Fact]
        public void GravityAuraHitsAndSlowsNearEnemiesWithItsSourcesAttackAndLastsLongerPerKill()
        {
            Actor tank = Unit(1), near = Unit(2), far = Unit(2);
            near.CachedTransform.position = new Vector3(1, 0, 0);
            // At 2.5 the far unit is inside line of sight (3) but outside the aura radius (2).
            far.CachedTransform.position = new Vector3(2.5f, 0, 0);
            var aura = Status("Framework.Status.GravityShieldAura", @"{""_duration"":2,""_dealDamagePeriod"":0.5,""_radius"":2,
                ""_damageReductionMod"":" + Mod("dmg receive mul", -0.5f, 200) + @",""_damageDealer"":{""ref"":""""}}",
                @",{""type"":""Framework.Damage.DamageDealer"",""fields"":{""_source"":{""_value"":0}}},
                  {""type"":""Framework.StatusDamageAdapter"",""fields"":{""_status"":{""ref"":""""},""_damageDealer"":{""ref"":""""}}},
                  {""type"":""Framework.Util.IncreaseStatusDurationOnKill"",""fields"":{""_amount"":1}}");
            // The slow prefab is a private field, so it is set by reflection; it lasts 0.5 s and
            // halves speed.
            typeof(GravityShieldAura).GetField("_slowStatus", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(aura.GetComponent<GravityShieldAura>(), Status("Framework.Status.AttributeStatus", @"{""_duration"":0.5,""_mod"":" + Mod("speed", -0.5f, 200) + "}"));
            EngineLoop.Step(1, 0.25f);
            var shield = tank.StatusEngine.AddStatus(tank.gameObject, 1, aura);
            // While the aura runs, the tank's taken multiplier drops from 1 to 0.5.
            Assert.Equal(0.5f, tank.Attribute.GetAttributeValue("dmg receive mul"));

            EngineLoop.Step(2, 0.25f);
            // Half a second in, one hit of the tank's 20 attack takes near to 80 and slows it to
            // 0.5; far is untouched.
            Assert.Equal(80f, near.Health.CurrentHealth, 3);
            Assert.Equal(0.5f, near.MovementEngine.Speed);
            Assert.Equal(100f, far.Health.CurrentHealth);
            tank.Attribute.SetBaseValue("attack", 40f);   // the aura deals its source's attack of the moment
            // With attack 40, the next hits take near's remaining 80 to zero.
            EngineLoop.Step(4, 0.25f);
            Assert.True(near.Die);
            EngineLoop.Step(5, 0.25f);   // 2.75 s: the kill gave it one more second
            Assert.True(shield.IsRunning);
            // One more frame makes 3 s since the aura was added, its 2 s plus the kill's 1 s: it
            // has ended and the tank's multiplier is back to 1.
            EngineLoop.Step(1, 0.25f);
            Assert.False(shield.IsRunning);
            Assert.Equal(1f, tank.Attribute.GetAttributeValue("dmg receive mul"));
        }
    
        [Fact]
        public void StatusImagesAreFoundByTheStatusTypeBeforeItsTags()
        {
            // The lookup asset is written as JSON under a temporary resources folder, and
            // UNITY_RESOURCES points Resources.Load at it.
            string res = Path.Combine(TempDir, "res");
            Directory.CreateDirectory(Path.Combine(res, "UI"));
            // Entry one matches tag 1 and names Icons/slow; entry two matches the StunStopMotion
            // type and names Icons/stun.
            File.WriteAllText(Path.Combine(res, "UI", "StatusImages.asset"), @"{""type"":""Framework.UI.StatusImageLookup"",""_statusImages"":[
                {""Types"":[],""Tags"":[1],""Image"":{""resource"":""Icons/slow""}},
                {""Types"":[{""_classRef"":""Framework.Status.StunStopMotion""}],""Tags"":[],""Image"":{""resource"":""Icons/stun""}}]}");
            System.Environment.SetEnvironmentVariable("UNITY_RESOURCES", res);
            try
            {
                var lookup = Resources.Load<global::Framework.UI.StatusImageLookup>("UI/StatusImages");
                var engine = Unit(1).StatusEngine;
                var stun = engine.AddStatus(null, 1, Status("Framework.Status.StunStopMotion", @"{""_duration"":1,""_tags"":[1]}"));
                var hurt = engine.AddStatus(null, 1, Status("Framework.Status.PeriodicHurt", @"{""_duration"":1,""_tags"":[1]}"));
                var heal = engine.AddStatus(null, 1, Status("Framework.Status.Healing", @"{""_duration"":1}"));
                // Stun also carries tag 1 yet gets the stun image, so a type match is taken before
                // a tag match.
                Assert.Equal("stun", lookup.GetImage(stun).name);
                Assert.Equal("slow", lookup.GetImage(hurt).name);
                // Healing matches neither entry, so there is no image.
                Assert.Null(lookup.GetImage(heal));
            }
            finally
            {
                // Cleared even when an assert fails, so later tests do not load from this folder.
                System.Environment.SetEnvironmentVariable("UNITY_RESOURCES", null);
            }
        }
    }
}
