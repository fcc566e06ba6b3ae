/*
 * Runs actors built from JSON prefabs through the skill framework and checks the outcome by
 * stepping the engine loop in fixed time steps. Caster, Creature and Stats write the actor JSON,
 * and Set fills private skill fields by reflection on the prefab before the master is
 * instantiated. Each test places victims by position, forces casts or lets auto-cast skills fire,
 * then reads health, attributes, teams and which objects remain. The cases are summons with fire
 * chains, a head-and-leg rebirth and a returning horde, a dice, camp and hero transformation on an
 * animation key, an aura, and passive buffs.
 */
using Framework.Character;
using Framework.Skill;
using UnityEngine;
using Xunit;
using static Tests.Framework.ActorParts;

namespace Tests.Skills
{
    public class CasterSkillTests : EngineTest
    {
        /// <summary>
        /// Sets a private instance field by name. GetField with these flags finds only fields
        /// declared on the exact runtime type, not those of a base class; when nothing is found it
        /// returns null and SetValue throws.
        /// </summary>
        internal static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(target, value);

        /// <summary>
        /// Attribute list: hp as given, attack 40, armor 0, a damage-received multiplier of 1,
        /// speed 2 and hurt chance 0. The tests' expected numbers start from these, so under the
        /// aura attack 40 reads 80 and speed 2 reads 1.
        /// </summary>
        internal static string Stats(float hp) => @"{""Key"":""hp"",""BaseValue"":" + hp + @"},{""Key"":""attack"",""BaseValue"":40},{""Key"":""armor"",""BaseValue"":0},{""Key"":""dmg receive mul"",""BaseValue"":1},{""Key"":""speed"",""BaseValue"":2},{""Key"":""hurt chance"",""BaseValue"":0}";

        // A caster on team 0 hunting layer Unit; its skills are children.
        internal static string Caster(string skills) => @"{""name"":""Caster"",""components"":[" + Body("Framework.Character.Actor",
            @"{""_teamId"":0,""_enemyLayerMask"":{""m_Bits"":256}}", Stats(100)) + @"],""children"":[" + skills + "]}";

        /// <summary>
        /// Creatures are team 3 with 10 hp, against the caster's team 0. extra is appended after
        /// the Actor body's own components, children fills the children array, and the result is
        /// wrapped by WithSkeleton like the casters.
        /// </summary>
        internal static GameObject Creature(string name, string extra = "", string children = "") => WithSkeleton(Prefab(@"{""name"":""" + name + @""",""components"":[" +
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
            // The prefab fields are filled on the template before the master is instantiated, so
            // the master's copy carries them.
            var summon = caster.transform.Find("summon").GetComponent<Summon>();
            // Imps are Creatures with a Minion component and a FireChain child; their own 10 hp is
            // replaced by the attributes taken from the master.
            summon.MinionPrefabs[0].Prefab = Creature("Imp", @",{""type"":""Framework.Character.Minion""}", @"{""name"":""FireChain""}");
            Set(caster.transform.Find("chains").GetComponent<FireChains>(), "_chainsPrefab", Prefab(@"{""name"":""Chain"",""components"":[{""type"":""Framework.Character.Chains""}]}"));
            Set(caster.transform.Find("chains").GetComponent<FireChains>(), "_fireAuraPrefab", Prefab(@"{""name"":""Aura""}"));
            var master = Object.Instantiate(WithSkeleton(caster)).GetComponent<Actor>();
            summon = master.GetComponentInChildren<Summon>();
            // Only summon and chains are listed in ActiveSkills, both with _autoCast set; the
            // enhance skill acts only through its reference to summon.
            master.SkillEngine.ActiveSkills.AddRange(new BaseSkill[] { summon, master.GetComponentInChildren<FireChains>() });
            var victim = Object.Instantiate(Prefab(SkillTests.Monster)).GetComponent<Actor>();
            // The victim at x 2 stands between the master at the origin and the imps at x 4, on
            // both chains' path.
            victim.CachedTransform.position = new Vector3(2, 0, 0);

            // One 0.1 s step is enough for both auto-cast skills to have run.
            EngineLoop.Step(1, 0.1f);
            Assert.Equal(2, summon.Minions.Count);
            foreach (Actor imp in summon.Minions)
            {
                // The local bound of 4..4 on x and 0..0 on y leaves a single spot, so both imps
                // stand exactly at (4, 0).
                Assert.Equal(new Vector3(4, 0, 0), imp.CachedTransform.position);
                // Team 0 is the master's, not the Creature's team 3.
                Assert.Equal(0, imp.TeamId);
                Assert.Same(master, imp.GetComponent<Minion>().Master);
                // Attack 60 is the master's 40 times the 1.5 attack mod. Max health 60 is half the
                // master's 100 plus the enhance skill's 10.
                Assert.Equal(60f, imp.Attribute.GetAttributeValue("attack"));
                Assert.Equal(60f, imp.Health.MaxHealth);
            }
            // One chain per imp.
            Assert.Equal(2, Object.FindObjectsOfType<Chains>().Length);

            EngineLoop.Step(5, 0.1f);
            // Damage taken from two chains over 0.5 s (five steps of 0.1).
            float burnt = 100f - victim.Health.CurrentHealth;
            Assert.True(burnt > 0f);
            // Zero health kills the imp at once, and it has already left Minions by the next line.
            summon.Minions[0].Health.CurrentHealth = 0f;
            Assert.Single(summon.Minions);
            EngineLoop.Step(5, 0.1f);
            // With one chain left, the next 0.5 s add half the earlier damage, so the total is 1.5
            // × burnt. If 20 were burnt by two chains, health ends at 100 − 30 = 70.
            Assert.Equal(100f - 1.5f * burnt, victim.Health.CurrentHealth, 3);

            Actor last = summon.Minions[0];
            // _killMinionOnCasterDie takes the remaining imp with the master, and every chain
            // disappears with the imps.
            master.Health.CurrentHealth = 0f;
            Assert.True(last.Die);
            Assert.Empty(summon.Minions);
            Assert.Empty(Object.FindObjectsOfType<Chains>());
        }
    
        /// <summary>
        /// Matched by name prefix because instances get a clone suffix; Array.Find returns null
        /// while no beast exists.
        /// </summary>
        static Actor Beast() => System.Array.Find(Object.FindObjectsOfType<Actor>(), a => a.name.StartsWith("Beast"));

        [Fact]
        public void LegsRegroupIntoABeastOrDieWithTheHeadAndAHordeComesBackUnlessAllDie()
        {
            // One head and two legs; after 1 s the legs walk back to the head and, all arrived,
            // a beast with the caster's attributes (health split between the legs) takes their place.
            var caster = Prefab(Caster(@"
                {""name"":""legs"",""components"":[{""type"":""Framework.Skill.SpawnHeadLegRebirth"",""fields"":{""_id"":4,""_headPrefab"":{""Amount"":1},""_legPrefab"":{""Amount"":2}}}]},
                {""name"":""horde"",""components"":[{""type"":""Framework.Skill.KillAllMaster"",""fields"":{""_id"":5,""_duration"":1,""_monsterPrefabs"":[{""Amount"":2}]}}]}"));
            // The head is tied to its legs in both directions by TogetherDie, and RebirthMaster
            // waits 1 s before the regrouping.
            var head = Creature("Head", @",{""type"":""Framework.Skill.TogetherDie"",""fields"":{""_twoWay"":true}},{""type"":""Framework.Skill.RebirthMaster"",""fields"":{""_duration"":1}}");
            Set(head.GetComponent<RebirthMaster>(), "_rebirthPrefab", Creature("Beast"));
            var spawner = caster.GetComponentInChildren<SpawnHeadLegRebirth>();
            // The head, leg and grunt prefab fields are overwritten with these Creatures; a leg's
            // ActorRebirthState counts it as arrived within 0.01 of its target.
            Set(spawner, "_headPrefab", new Summon.MinionPrefab { Prefab = head, Amount = 1 });
            Set(spawner, "_legPrefab", new Summon.MinionPrefab { Prefab = Creature("Leg", @",{""type"":""Framework.Skill.RebirthMinion""},{""type"":""Framework.Character.ActorRebirthState"",""fields"":{""_minDist"":0.01}}"), Amount = 2 });
            // Grunts carry ActorPooling; the horde part below expects a killed grunt to return
            // with its full 10 hp.
            Set(caster.GetComponentInChildren<KillAllMaster>(), "_monsterPrefabs", new[] { new Summon.MinionPrefab { Prefab = Creature("Grunt", @",{""type"":""Framework.Character.ActorPooling""}"), Amount = 2 } });
            var master = Object.Instantiate(WithSkeleton(caster)).GetComponent<Actor>();
            EngineLoop.Step(1, 0.1f);

            master.SkillEngine.ForceCastSkillById(4);
            Actor headActor = Object.FindObjectOfType<RebirthMaster>().GetComponent<Actor>();
            Actor[] legs = System.Array.ConvertAll(Object.FindObjectsOfType<RebirthMinion>(), m => m.GetComponent<Actor>());
            Assert.Equal(2, legs.Length);
            // The legs join the master's team 0 rather than the Creature's 3.
            Assert.All(legs, leg => Assert.Equal(0, leg.TeamId));
            // Moving the head 1 away gives the legs a distance to walk back.
            headActor.MovementEngine.Teleport(new Vector3(1, 0, 0));
            // After 1.1 s the 1 s wait is over: the legs are walking in ActorRebirthState and no
            // beast exists yet.
            EngineLoop.Step(11, 0.1f);
            Assert.Null(Beast());
            Assert.All(legs, leg => Assert.True(leg.IsCurrentState(typeof(ActorRebirthState))));
            // 0.8 s more lets the legs reach the head, and the Beast replaces all three.
            EngineLoop.Step(8, 0.1f);
            // Base hp 50 is the caster's 100 split between the two legs.
            Assert.Equal(50f, Beast().Attribute.GetAttributeBaseValue("hp"));
            Assert.True(headActor.Die);
            Assert.All(legs, leg => Assert.True(leg.Die));

            // A new head killed before the ritual takes its legs with it, invincible or not.
            master.SkillEngine.ForceCastSkillById(4);
            // The first head and legs are dead but still found, so only living ones are picked.
            headActor = System.Array.Find(Object.FindObjectsOfType<RebirthMaster>(), h => !h.GetComponent<Actor>().Die).GetComponent<Actor>();
            legs = System.Array.FindAll(System.Array.ConvertAll(Object.FindObjectsOfType<RebirthMinion>(), m => m.GetComponent<Actor>()), leg => !leg.Die);
            // Making one leg invincible shows that dying with the head ignores invincibility.
            legs[0].Health.Invincible = true;
            headActor.Health.CurrentHealth = 0f;
            Assert.All(legs, leg => Assert.True(leg.Die));

            // Of a horde of two, the one killed is back 1 s later; when both die nobody comes back.
            master.SkillEngine.ForceCastSkillById(5);
            var horde = master.GetComponentInChildren<KillAllMaster>();
            // Both grunts are kept so the same objects can be checked after one returns.
            Actor first = horde.Minions[0], second = horde.Minions[1];
            first.Health.CurrentHealth = 0f;
            EngineLoop.Step(11, 0.1f);
            // 1.1 s after its death the first grunt is alive again with its full 10 hp.
            Assert.False(first.Die);
            Assert.Equal(10f, first.Health.CurrentHealth);
            first.Health.CurrentHealth = 0f;
            second.Health.CurrentHealth = 0f;
            // With both killed in the same step, neither comes back.
            EngineLoop.Step(11, 0.1f);
            Assert.True(first.Die && second.Die);
        }

        [Fact]
        public void OnTheAttackKeyADiceIsThrownABrigandAreaLaidAndTheCasterBecomesAHero()
        {
            // A caster whose attack clip has its "attack" key at 0.25 s, seeing what stands within 3.
            var caster = Prefab(@"{""name"":""Trickster"",""components"":[" + Body("Framework.Character.Actor", @"{""_teamId"":1,""_enemyLayerMask"":{""m_Bits"":256}}", Stats(100)) + @"],""children"":[
                {""name"":""los"",""layer"":10,""components"":[{""type"":""UnityEngine.CircleCollider2D"",""fields"":{""m_Radius"":3,""m_IsTrigger"":true}},{""type"":""UnityEngine.Rigidbody2D""},{""type"":""Framework.Character.TargetFinder""}]},
                {""name"":""dice"",""components"":[{""type"":""Framework.Skill.RiskyDice"",""fields"":{""_id"":1,""_castingAnimation"":""attack"",""_eventName"":""attack"",""_targetNumber"":1,""_damageDealer"":{""ref"":""dice""}}},
                    {""type"":""Framework.Damage.DamageDealer"",""fields"":{""_source"":{""_value"":30}}}]},
                {""name"":""brigand"",""components"":[{""type"":""Framework.Skill.BrigandArea"",""fields"":{""_id"":2,""_castingAnimation"":""attack"",""_eventName"":""attack"",""_damageDealer"":{""ref"":""brigand""}}},
                    {""type"":""Framework.Damage.DamageDealer"",""fields"":{""_source"":{""_value"":5,""CannotEvade"":true}}}]},
                {""name"":""transform"",""components"":[{""type"":""Framework.Skill.TransformHero"",""fields"":{""_id"":3,""_castingAnimation"":""attack""}}]}]}");
            // The trickster gets a real skeleton asset so its attack clip raises the attack event;
            // the other actors use WithSkeleton.
            caster.GetComponent<global::Spine.Unity.SkeletonAnimation>().skeletonDataAsset = Resources.Load<global::Spine.Unity.SkeletonDataAsset>("Spine/Unit_SkeletonData");
            // The dice status lasts 1 s and carries its own DamageDealer.
            Set(caster.GetComponentInChildren<RiskyDice>(), "_diceStatus", Prefab(@"{""name"":""Dice"",""components"":[{""type"":""Framework.Status.RiskyDiceStatus"",""fields"":{""_duration"":1}},{""type"":""Framework.Damage.DamageDealer""}]}"));
            // The camp is a LifeTimeActor that lives 10 s, whose default state is
            // BrigandSurfaceState with radius 1 and period 0.5.
            Set(caster.GetComponentInChildren<BrigandArea>(), "_briganSurface", WithSkeleton(Prefab(@"{""name"":""Camp"",""components"":[" + Body("Framework.Character.LifeTimeActor",
                @"{""_lifeTime"":10,""_defaultState"":{""_classRef"":""Framework.Skill.BrigandSurfaceState""}}", Stats(1), @",{""type"":""Framework.Skill.BrigandSurfaceState"",""fields"":{""_radius"":1,""_period"":0.5}}") + "]}")));
            Set(caster.GetComponentInChildren<TransformHero>(), "_effect", Prefab(@"{""name"":""Smoke""}"));
            var trickster = Object.Instantiate(caster).GetComponent<Actor>();
            var hero = Object.Instantiate(Creature("Knight")).GetComponent<Actor>();
            // 100 hp is set after instantiation, replacing the Creature's 10.
            hero.Attribute.SetBaseValue("hp", 100f);
            hero.tag = "Hero";
            // Layer 8 matches bit 256 of the trickster's enemy mask, and the 1×1 collider lets its
            // sight trigger of radius 3 detect the hero.
            hero.gameObject.layer = 8;
            hero.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1, 1);
            // At x 1 the hero is 1 from the trickster, well inside the sight radius of 3.
            hero.CachedTransform.position = new Vector3(1, 0, 0);
            EngineLoop.Step(1, 0.05f);

            // The dice goes off on the hero a second after the key, with the skill's 30.
            trickster.SkillEngine.ForceCastSkillById(1);
            // 0.5 s is past the 0.25 s key, so the dice status is now on the hero.
            EngineLoop.Step(10, 0.05f);
            Assert.True(hero.StatusEngine.HasStatus<global::Framework.Status.RiskyDiceStatus>());
            // 1 s more lets the status run out and deal the skill's 30: 100 → 70.
            EngineLoop.Step(20, 0.05f);
            Assert.Equal(70f, hero.Health.CurrentHealth, 3);

            // The camp hits what stands within 1 every half second, for its master.
            trickster.SkillEngine.ForceCastSkillById(2);
            // 0.4 s covers the key and the first tick of 5: 70 → 65.
            EngineLoop.Step(8, 0.05f);
            Assert.Equal(65f, hero.Health.CurrentHealth, 3);
            // 0.55 s more brings exactly one more tick: 65 → 60.
            EngineLoop.Step(11, 0.05f);
            Assert.Equal(60f, hero.Health.CurrentHealth, 3);

            // On the key a copy of the hero takes the caster's side, health and attributes; when it
            // dies, so does the caster.
            trickster.CachedTransform.position = new Vector3(-5, 0, 0);
            hero.CachedTransform.position = new Vector3(-4, 0, 0);
            EngineLoop.Step(1, 0.05f);
            // Set to 90 so the copy's health can be told apart as the caster's.
            trickster.Health.CurrentHealth = 90f;
            trickster.AnimationEngine.ChangeAnimation("idle", true);   // back to idle between skills, as its AI does
            trickster.SkillEngine.ForceCastSkillById(3);
            // 0.4 s is past the key: the copy exists and the trickster is invincible.
            EngineLoop.Step(8, 0.05f);
            Assert.True(trickster.Health.Invincible);
            // The copy is the Knight-named actor that is not the first hero.
            var copy = System.Array.Find(Object.FindObjectsOfType<Actor>(), a => a.name.StartsWith("Knight") && a != hero);
            // Team 1 is the trickster's.
            Assert.Equal(1, copy.TeamId);
            Assert.Equal(90f, copy.Health.CurrentHealth);
            Assert.True(copy.SkillEngine.IsLocked);
            copy.Health.CurrentHealth = 0f;
            // One step after the copy dies, the caster is dead too.
            EngineLoop.Step(1, 0.05f);
            Assert.True(trickster.Die);
        }
    
        [Fact]
        public void AuraBuffsAlliesAndSlowsEnemiesWithinItWhileItsClipPlays()
        {
            // The aura child has its own collider and rigidbody; it works within radius 2 while
            // the victory clip plays.
            var caster = WithSkeleton(Prefab(Caster(@"{""name"":""aura"",""components"":[{""type"":""UnityEngine.CircleCollider2D""},{""type"":""UnityEngine.Rigidbody2D""},
                {""type"":""Framework.Skill.Aura"",""fields"":{""_id"":1,""_radius"":2,""_castingAnimation"":""victory""}}]}")));
            // Builds an AttributeStatus with _ignoreDuration and one mod of Type 200. The
            // assertions show a value of 1 turning attack 40 into 80, and −0.5 turning speed 2
            // into 1.
            string mod(string key, float value) => @"{""_ignoreDuration"":true,""_mod"":{""_attributeName"":{""Value"":""" + key + @"""},""_mod"":{""Value"":" + value + @",""Type"":200}}}";
            Set(caster.GetComponentInChildren<Aura>(), "_allyStatusPrefabs", new[] { Prefab(@"{""name"":""Rally"",""components"":[{""type"":""Framework.Status.AttributeStatus"",""fields"":" + mod("attack", 1) + "}]}") });
            Set(caster.GetComponentInChildren<Aura>(), "_enemyStatusPrefabs", new[] { Prefab(@"{""name"":""Mud"",""components"":[{""type"":""Framework.Status.AttributeStatus"",""fields"":" + mod("speed", -0.5f) + "}]}") });
            var master = Object.Instantiate(caster).GetComponent<Actor>();
            // Local helper: a Creature with a 1×1 box collider, moved to the given team and x.
            Actor Stand(string name, int team, float x)
            {
                var actor = Object.Instantiate(Creature(name, @",{""type"":""UnityEngine.BoxCollider2D"",""fields"":{""m_Size"":{""x"":1,""y"":1}}}")).GetComponent<Actor>();
                actor.ChangeTeam(team);
                actor.CachedTransform.position = new Vector3(x, 0, 0);
                return actor;
            }
            // With the master at the origin, the ally at 1 and the enemy at 1.5 are inside radius
            // 2; far, at 5, is not.
            Actor ally = Stand("Ally", 0, 1), enemy = Stand("Enemy", 3, 1.5f), far = Stand("Far", 3, 5);
            EngineLoop.Step(1, 0.1f);
            // Speed 2 comes from Stats, before any cast.
            Assert.Equal(2f, enemy.MovementEngine.Speed);

            master.SkillEngine.ForceCastSkillById(1);
            EngineLoop.Step(1, 0.1f);
            // The master and the ally both get the buff: 40 → 80.
            Assert.Equal(80f, master.Attribute.GetAttributeValue("attack"));
            Assert.Equal(80f, ally.Attribute.GetAttributeValue("attack"));
            Assert.Equal(1f, enemy.MovementEngine.Speed);
            Assert.Equal(2f, far.MovementEngine.Speed);
            // Moved out to (5, 1); the slow is gone after the next step.
            enemy.CachedTransform.position = new Vector3(5, 1, 0);
            EngineLoop.Step(1, 0.1f);
            Assert.Equal(2f, enemy.MovementEngine.Speed);
            // 1 s later the buff has ended and attack is back at 40 for both.
            EngineLoop.Step(10, 0.1f);
            Assert.Equal(40f, master.Attribute.GetAttributeValue("attack"));
            Assert.Equal(40f, ally.Attribute.GetAttributeValue("attack"));
        }
    
        [Fact]
        public void PassivesBuffByHealthAndOnAttacksAndAKillOfAMarkedFoeShortensACooldown()
        {
            // Mod JSON with a key, a value and a Type. Per the assertions, Type 200 with 0.5 adds
            // 20 to attack 40, and Type 100 with 10 adds a flat 10 armour.
            static string Mod(string key, float value, int type) => @"{""_attributeName"":{""Value"":""" + key + @"""},""_mod"":{""Value"":" + value + @",""Type"":" + type + "}}";
            // +50% attack at half health and 50% more at a quarter; +10 armour per ally in sight at
            // half health or less; double attack on vulnerable foes; kills of those take 3 s
            // off the big skill; the sword hurts once the passive has given it the effect.
            var hero = Object.Instantiate(WithSkeleton(Prefab(Caster(@"
                {""name"":""los"",""layer"":10,""components"":[{""type"":""UnityEngine.CircleCollider2D"",""fields"":{""m_Radius"":3,""m_IsTrigger"":true}},{""type"":""UnityEngine.Rigidbody2D""},{""type"":""Framework.Character.TargetFinder""}]},
                {""name"":""low"",""components"":[{""type"":""Framework.Skill.BuffOnHealthThreshold"",""fields"":{""_id"":1,""_buffThresholds"":[
                    {""_healthThreshold"":0.5,""_modData"":" + Mod("attack", 0.5f, 200) + @"},{""_healthThreshold"":0.25,""_modData"":" + Mod("attack", 0.5f, 200) + @"}]}}]},
                {""name"":""allies"",""components"":[{""type"":""Framework.Skill.BuffOnAlliesHealthThreshold"",""fields"":{""_id"":2,""_allyHealthThreshold"":0.5,""_modData"":[" + Mod("armor", 10, 100) + @"]}}]},
                {""name"":""onattack"",""components"":[{""type"":""Framework.Skill.BuffOnAttack"",""fields"":{""_id"":3,""_requiredStatus"":{""_classRef"":""Framework.Status.Vulnerable""},""_buff"":" + Mod("attack", 1, 200) + @"}}]},
                {""name"":""reduce"",""components"":[{""type"":""Framework.Skill.ReduceCooldownOnKill"",""fields"":{""_id"":4,""_skills"":[{""ref"":""big""}],""_reduction"":3,
                    ""_requiredStatus"":{""_classRef"":""Framework.Status.Vulnerable""}}}]},
                " + SkillTests.Instant("big", 5, 10) + @",
                {""name"":""effect"",""components"":[{""type"":""Framework.Skill.AddDamageEffectPassive"",""fields"":{""_id"":6,""_cooldown"":100,""_damageDealers"":[{""ref"":""sword""}],""_damageEffect"":{""ref"":""sword""}}}]},
                {""name"":""sword"",""components"":[{""type"":""Framework.Damage.DamageDealer"",""fields"":{""_source"":{""_value"":40,""CannotEvade"":true}}},{""type"":""Framework.Damage.DamageHurtEffect""}]}")))).GetComponent<Actor>();
            var ally = Object.Instantiate(Creature("Ally", @",{""type"":""UnityEngine.BoxCollider2D"",""fields"":{""m_Size"":{""x"":1,""y"":1}}}")).GetComponent<Actor>();
            ally.ChangeTeam(0);
            ally.CachedTransform.position = new Vector3(1, 0, 0);
            var foe = Object.Instantiate(Prefab(SkillTests.Monster)).GetComponent<Actor>();
            foe.CachedTransform.position = new Vector3(2, 0, 0);
            var sword = hero.transform.Find("sword").GetComponent<global::Framework.Damage.DamageDealer>();
            EngineLoop.Step(1, 0.1f);
            // The sword takes its base damage from the hero's attributes, so its hits follow the
            // hero's current attack.
            sword.BaseDamageAttribute = hero.Attribute;
            // Casts skills 1, 2 and 5 by id; 5 is the big skill whose cooldown a kill later
            // shortens.
            foreach (int id in new[] { 1, 2, 5 }) hero.SkillEngine.ForceCastSkillById(id);

            // Worked values: hp 40 of 100 is below 0.5, so 40 + 20 = 60. hp 20 is also below 0.25,
            // so 80. hp 60 is above both thresholds, so 40.
            float[] health = { 40f, 20f, 60f };
            float[] attack = { 60f, 80f, 40f };
            for (int i = 0; i < 3; i++)
            {
                hero.Health.CurrentHealth = health[i];
                EngineLoop.Step(1, 0.1f);
                Assert.Equal(attack[i], hero.Attribute.GetAttributeValue("attack"), 3);
            }
            // The ally at 5 of 10 hp is at half health, which gives +10 armour; back at 10 hp the
            // bonus is gone.
            ally.Health.CurrentHealth = 5f;
            EngineLoop.Step(1, 0.1f);
            Assert.Equal(10f, hero.Attribute.GetAttributeValue("armor"));
            ally.Health.CurrentHealth = 10f;
            EngineLoop.Step(1, 0.1f);
            Assert.Equal(0f, hero.Attribute.GetAttributeValue("armor"));

            // No Vulnerable yet, so the hit is the plain 40 and the foe ends at 60. The hurt
            // effect the passive added to the sword makes it hurt.
            Assert.True(sword.DealDamage(hero, foe, 0, out bool lastHit));
            Assert.Equal(60f, foe.Health.CurrentHealth, 3);
            Assert.True(foe.IsHurt);
            // Vulnerable for 5 s makes BuffOnAttack double the hit to 80, more than the foe's
            // remaining 60, so the hit is the last one.
            foe.StatusEngine.AddStatus(null, 1, Prefab(@"{""name"":""Mark"",""components"":[{""type"":""Framework.Status.Vulnerable"",""fields"":{""_duration"":5}}]}"));
            Assert.True(sword.DealDamage(hero, foe, 0, out lastHit));
            Assert.True(lastHit);
            EngineLoop.Step(66, 0.1f);   // 10 s of cooldown, less 3, from the cast
            // The kill of a marked foe took 3 s off the big skill's 10, so after 6.6 s it is ready
            // again.
            Assert.False(hero.SkillEngine.GetSkillById(5).IsCooldowning);
        }
    }
}
