using Framework.Character;
using Framework.Skill;
using UnityEngine;
using Xunit;
using static Tests.Framework.ActorParts;

namespace Tests.Skills
{
    public class SummonTests : EngineTest
    {
        static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(target, value);

        static string Stats(float hp) => @"{""Key"":""hp"",""BaseValue"":" + hp + @"},{""Key"":""attack"",""BaseValue"":40},{""Key"":""armor"",""BaseValue"":0},{""Key"":""dmg receive mul"",""BaseValue"":1}";

        // A caster on team 0 hunting layer Unit; its skills are children.
        static string Caster(string skills) => @"{""name"":""Caster"",""components"":[" + Body("Framework.Character.Actor",
            @"{""_teamId"":0,""_enemyLayerMask"":{""m_Bits"":256}}", Stats(100)) + @"],""children"":[" + skills + "]}";

        static GameObject Creature(string name, string extra = "", string children = "") => WithSkeleton(Prefab(@"{""name"":""" + name + @""",""components"":[" +
            Body("Framework.Character.Actor", @"{""_teamId"":3}", Stats(10), extra) + @"],""children"":[" + children + "]}"));

        [Fact]
        public void SummonedImpsTakeTheMastersAttributesBurnAlongTheirChainsAndDieWithTheirMaster()
        {
            // Two imps 4 to the right, at half the master's attributes, 1.5 times its attack and 10
            // more health; a fire chain to each burns what stands between (10 a hit every 0.5 s).
            var caster = Prefab(Caster(@"
                {""name"":""summon"",""components"":[{""type"":""Framework.Skill.Summon"",""fields"":{""_id"":1,""_cooldown"":100,""_autoCast"":true,""_lockOtherSkill"":false,
                    ""_killMinionOnCasterDie"":true,""_limitMinionNumber"":2,""_localBound"":{""XLow"":4,""XHigh"":4,""YLow"":0,""YHigh"":0},
                    ""_monsterPrefabs"":[{""Amount"":2,""AttributeSetter"":{""ref"":""summon""}}]}},
                  {""type"":""Framework.Attributes.MinionAttributePercentage"",""fields"":{""_globalPercentage"":0.5,""_mods"":[{""ModifierName"":{""Value"":""attack""},""Percentage"":1.5}]}}]},
                {""name"":""enhance"",""components"":[{""type"":""Framework.Skill.EnhanceSummon"",""fields"":{""_id"":2,""_summonSkill"":[{""ref"":""summon""}],
                    ""_minionBuff"":[{""_attributeName"":{""Value"":""hp""},""_mod"":{""Value"":10,""Type"":100}}]}}]},
                {""name"":""chains"",""components"":[{""type"":""Framework.Skill.FireChains"",""fields"":{""_id"":3,""_cooldown"":100,""_autoCast"":true,""_lockOtherSkill"":false,
                    ""_damagePeriod"":0.5,""_damageDealer"":{""ref"":""chains""},""_chainConnect"":{""ref"":""chains""},""_summonSkill"":[{""ref"":""summon""}]}},
                  {""type"":""Framework.Damage.DamageDealer"",""fields"":{""_source"":{""_value"":10,""CannotEvade"":true}}}]}"));
            var summon = caster.transform.Find("summon").GetComponent<Summon>();
            summon.MinionPrefabs[0].Prefab = Creature("Imp", @",{""type"":""Framework.Character.Minion""}", @"{""name"":""FireChain""}");
            Set(caster.transform.Find("chains").GetComponent<FireChains>(), "_chainsPrefab", Prefab(@"{""name"":""Chain"",""components"":[{""type"":""Framework.Character.Chains""}]}"));
            Set(caster.transform.Find("chains").GetComponent<FireChains>(), "_fireAuraPrefab", Prefab(@"{""name"":""Aura""}"));
            var master = Object.Instantiate(WithSkeleton(caster)).GetComponent<Actor>();
            summon = master.GetComponentInChildren<Summon>();
            master.SkillEngine.ActiveSkills.AddRange(new BaseSkill[] { summon, master.GetComponentInChildren<FireChains>() });
            var victim = Object.Instantiate(Prefab(SkillTests.Monster)).GetComponent<Actor>();
            victim.CachedTransform.position = new Vector3(2, 0, 0);

            EngineLoop.Step(1, 0.1f);
            Assert.Equal(2, summon.Minions.Count);
            foreach (Actor imp in summon.Minions)
            {
                Assert.Equal(new Vector3(4, 0, 0), imp.CachedTransform.position);
                Assert.Equal(0, imp.TeamId);
                Assert.Same(master, imp.GetComponent<Minion>().Master);
                Assert.Equal(60f, imp.Attribute.GetAttributeValue("attack"));
                Assert.Equal(60f, imp.Health.MaxHealth);
            }
            Assert.Equal(2, Object.FindObjectsOfType<Chains>().Length);

            EngineLoop.Step(5, 0.1f);
            float burnt = 100f - victim.Health.CurrentHealth;
            Assert.True(burnt > 0f);
            summon.Minions[0].Health.CurrentHealth = 0f;
            Assert.Single(summon.Minions);
            EngineLoop.Step(5, 0.1f);
            Assert.Equal(100f - 1.5f * burnt, victim.Health.CurrentHealth, 3);

            Actor last = summon.Minions[0];
            master.Health.CurrentHealth = 0f;
            Assert.True(last.Die);
            Assert.Empty(summon.Minions);
            Assert.Empty(Object.FindObjectsOfType<Chains>());
        }
    }
}
