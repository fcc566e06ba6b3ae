/*
 * Checks that passive and triggered skills on a hero end when a stun interrupts them, and that
 * they behave correctly when cast again. Each test builds a hero prefab from JSON with Hero, which
 * is an Actor on team 0 with 40 attack. Spawn instantiates the prefab and runs one engine step,
 * and the test then forces a cast, changes health or broadcasts messages. After stepping the loop
 * it reads "attack" or "armor". StunAndRecover and Recast must run in that order: the stun lands
 * first, and Recast waits it out before casting again.
 */
using System.Collections.Generic;
using Framework.Character;
using Framework.Skill;
using LanrarixGames.EventSystem;
using UnityEngine;
using Xunit;
using static Tests.Framework.ActorParts;

namespace Tests.Skills
{
    public class PassiveSkillFindsTests : EngineTest
    {
        /// <summary>
        /// Builds one attribute-modifier JSON object from a name, a value and an integer Type. In
        /// these tests Type 200 scales by the value: 0.5 on attack 40 gives 60. Type 100 adds a
        /// flat amount: 10 armour per counted ally.
        /// </summary>
        static string Mod(string key, float value, int type) => @"{""_attributeName"":{""Value"":""" + key + @"""},""_mod"":{""Value"":" + value + @",""Type"":" + type + "}}";

        /// <summary>
        /// Only hp varies. The attack of 40 is the base every assert here measures against, and
        /// armour 0 lets flat armour buffs be read directly.
        /// </summary>
        static string Stats(float hp) => @"{""Key"":""hp"",""BaseValue"":" + hp + @"},{""Key"":""attack"",""BaseValue"":40},{""Key"":""armor"",""BaseValue"":0},{""Key"":""dmg receive mul"",""BaseValue"":1},{""Key"":""speed"",""BaseValue"":2},{""Key"":""hurt chance"",""BaseValue"":0}";

        // A hero on team 0 (attack 40, armour 0); its skills are children.
        static GameObject Hero(string skills) => WithSkeleton(Prefab(@"{""name"":""Hero"",""components"":[" + Body("Framework.Character.Actor",
            @"{""_teamId"":0,""_enemyLayerMask"":{""m_Bits"":256}}", Stats(100)) + @"],""children"":[" + skills + "]}"));

        static Actor Spawn(GameObject prefab)
        {
            var actor = Object.Instantiate(prefab).GetComponent<Actor>();
            // One 0.1 s step lets the new actor's components start before a test casts or reads
            // attributes.
            EngineLoop.Step(1, 0.1f);
            return actor;
        }

        // A 1 s stun: it interrupts the running skills; then the stun runs out.
        static void StunAndRecover(Actor actor)
        {
            actor.StatusEngine.AddStatus(null, 1, Prefab(@"{""name"":""Stun"",""components"":[{""type"":""Framework.Status.StunStopMotion"",""fields"":{""_duration"":1}}]}"));
            // A single 0.1 s step is enough for the interruption to show in the caller's next
            // assert. The 1 s stun itself only runs out inside Recast.
            EngineLoop.Step(1, 0.1f);
        }

        static void Recast(Actor actor, int id)
        {
            // Twelve 0.1 s steps give 1.2 s, which outlasts the 1 s stun. The assert proves the
            // engine is unlocked, so a failed recast can't be blamed on a leftover lock.
            EngineLoop.Step(12, 0.1f);
            Assert.False(actor.SkillEngine.IsLocked);
            actor.SkillEngine.ForceCastSkillById(id);
            EngineLoop.Step(1, 0.1f);
        }

        [Fact]
        public void AHealthBuffCastAgainAfterAStunWhileHealthIsStillLowBuffsAgain()
        {
            // A 0.5 health threshold, with a +50% attack modifier that applies while health is at
            // or under it.
            var hero = Spawn(Hero(@"{""name"":""low"",""components"":[{""type"":""Framework.Skill.BuffOnHealthThreshold"",""fields"":{""_id"":1,""_buffThresholds"":[
                {""_healthThreshold"":0.5,""_modData"":" + Mod("attack", 0.5f, 200) + "}]}}]}"));
            hero.SkillEngine.ForceCastSkillById(1);
            // 40 of 100 hp is 0.4, below 0.5, so one step raises attack from 40 to 40 + 20 = 60.
            hero.Health.CurrentHealth = 40f;
            EngineLoop.Step(1, 0.1f);
            Assert.Equal(60f, hero.Attribute.GetAttributeValue("attack"), 3);

            StunAndRecover(hero);
            // The stun removes the buff even though health is still 40.
            Assert.Equal(40f, hero.Attribute.GetAttributeValue("attack"), 3);
            Recast(hero, 1);
            // The recast restores the buff with no new health change, so the skill re-checks
            // current health when cast.
            Assert.Equal(60f, hero.Attribute.GetAttributeValue("attack"), 3);
        }

        [Fact]
        public void AnAlliesBuffEndsWithAStunAndKeepsItsSizeWhenCastAgain()
        {
            // +10 armour per ally in sight at half health or less.
            var hero = Spawn(Hero(@"
                {""name"":""los"",""layer"":10,""components"":[{""type"":""UnityEngine.CircleCollider2D"",""fields"":{""m_Radius"":3,""m_IsTrigger"":true}},{""type"":""UnityEngine.Rigidbody2D""},{""type"":""Framework.Character.TargetFinder""}]},
                {""name"":""allies"",""components"":[{""type"":""Framework.Skill.BuffOnAlliesHealthThreshold"",""fields"":{""_id"":2,""_allyHealthThreshold"":0.5,""_modData"":[" + Mod("armor", 10, 100) + "]}}]}"));
            // Two allies with 10 hp at x = 1 and x = -1, both inside the hero's sight radius of 3.
            var allies = new List<Actor>();
            foreach (float x in new[] { 1f, -1f })
            {
                var ally = Object.Instantiate(WithSkeleton(Prefab(@"{""name"":""Ally"",""components"":[" + Body("Framework.Character.Actor", @"{""_teamId"":0}", Stats(10),
                    @",{""type"":""UnityEngine.BoxCollider2D"",""fields"":{""m_Size"":{""x"":1,""y"":1}}}") + "]}"))).GetComponent<Actor>();
                ally.CachedTransform.position = new Vector3(x, 0, 0);
                allies.Add(ally);
            }
            EngineLoop.Step(1, 0.1f);
            hero.SkillEngine.ForceCastSkillById(2);
            // 5 of 10 hp is exactly 0.5, which counts as half or less. Both allies count, so
            // armour becomes 2 × 10 = 20.
            foreach (var ally in allies) ally.Health.CurrentHealth = 5f;
            EngineLoop.Step(1, 0.1f);
            Assert.Equal(20f, hero.Attribute.GetAttributeValue("armor"));

            StunAndRecover(hero);
            // The stun takes the whole bonus away, down to the base armour of 0.
            Assert.Equal(0f, hero.Attribute.GetAttributeValue("armor"));
            Recast(hero, 2);
            Assert.Equal(20f, hero.Attribute.GetAttributeValue("armor"));
            // Healing one ally to full leaves one counted ally, so the recast buff drops to 10.
            // That shows it still tracks allies after the recast.
            allies[0].Health.CurrentHealth = 10f;
            EngineLoop.Step(1, 0.1f);
            Assert.Equal(10f, hero.Attribute.GetAttributeValue("armor"));
        }

        [Fact]
        public void KillStacksEndWithAStunAndStartAfreshWhenCastAgain()
        {
            // +50% attack a kill; the stacks last 5 s after the last kill.
            var hero = Spawn(Hero(@"{""name"":""stack"",""components"":[{""type"":""Framework.Skill.StackableBuffOnKill"",""fields"":{""_id"":3,
                ""_duration"":5,""_buffPercentage"":0.5,""_buffData"":" + Mod("attack", 0, 200) + "}}]}"));
            var victim = Object.Instantiate(Prefab(SkillTests.Monster)).GetComponent<Actor>();
            hero.SkillEngine.ForceCastSkillById(3);
            // Two kills credited to the hero give two stacks of +50%, doubling attack from 40 to
            // 80.
            Messenger.Broadcast("killby", victim, hero, 0);
            Messenger.Broadcast("killby", victim, hero, 0);
            Assert.Equal(80f, hero.Attribute.GetAttributeValue("attack"), 3);

            StunAndRecover(hero);
            Assert.Equal(40f, hero.Attribute.GetAttributeValue("attack"), 3);
            Recast(hero, 3);
            // The recast brings back none of the old stacks.
            Assert.Equal(40f, hero.Attribute.GetAttributeValue("attack"), 3);
            Messenger.Broadcast("killby", victim, hero, 0);
            // One new kill gives 40 + 20 = 60, so the count restarted from zero.
            Assert.Equal(60f, hero.Attribute.GetAttributeValue("attack"), 3);
        }

        [Fact]
        public void ASelfCastAuraWithAClipEndsWithItsClipAndFreesTheHero()
        {
            var prefab = Hero(@"{""name"":""aura"",""components"":[{""type"":""UnityEngine.CircleCollider2D""},
                {""type"":""Framework.Skill.Aura"",""fields"":{""_id"":4,""_selfCastOnly"":true,""_castingAnimation"":""victory""}}]},
                " + SkillTests.Instant("strike", 5, 100));
            // The private ally-status list is filled by reflection with a status that has no
            // duration and +100% attack (Type 200, value 1). It lasts only while the aura does, so
            // attack reads 80.
            typeof(Aura).GetField("_allyStatusPrefabs", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(prefab.GetComponentInChildren<Aura>(),
                new[] { Prefab(@"{""name"":""Rally"",""components"":[{""type"":""Framework.Status.AttributeStatus"",""fields"":{""_ignoreDuration"":true,""_mod"":" + Mod("attack", 1, 200) + "}}]}") });
            var hero = Spawn(prefab);
            // An instant skill with a 100 s cooldown, so IsCooldowning shows whether a cast went
            // through.
            var strike = hero.SkillEngine.GetSkillById(5);

            hero.SkillEngine.ForceCastSkillById(4);
            EngineLoop.Step(1, 0.1f);
            Assert.Equal(80f, hero.Attribute.GetAttributeValue("attack"));
            Assert.True(hero.MovementEngine.BlockMovement);
            // While the aura clip plays, movement is blocked and this cast is refused: the strike
            // does not start its cooldown.
            hero.SkillEngine.CastSkillById(5);
            Assert.False(strike.IsCooldowning);

            // Once the clip ends, the rally bonus is gone, movement is free, and the same cast now
            // starts the strike's cooldown.
            EngineLoop.Step(12, 0.1f);   // the 1 s clip plays out
            Assert.Equal(40f, hero.Attribute.GetAttributeValue("attack"));
            Assert.False(hero.MovementEngine.BlockMovement);
            hero.SkillEngine.CastSkillById(5);
            Assert.True(strike.IsCooldowning);
        }

        [Fact]
        public void ACastOnHitWhileInAStatusStopsCastingOnceTheStatusEnds()
        {
            var hero = Spawn(Hero(SkillTests.Instant("onhit", 7, 0, @",{""type"":""Framework.Skill.CastOnHit"",""fields"":{""_whileInStatus"":true,
                ""_triggerStatus"":{""_classRef"":""Framework.Status.AttributeStatus""}}}")));
            var casts = new List<int>();
            System.Action<Actor, BaseSkill> onCast = (a, s) => casts.Add(s.Id);
            Messenger.AddListener("cast", onCast);
            // A hit on the hero with its own instance id and -1 as the last argument.
            void Hit() => Messenger.Broadcast("hit", hero, hero.gameObject.GetInstanceID(), -1);

            // With no status on, this hit must not cast.
            Hit();
            hero.StatusEngine.AddStatus(null, 1, Prefab(@"{""name"":""Rage"",""components"":[{""type"":""Framework.Status.AttributeStatus"",""fields"":{""_duration"":1,""_mod"":" + Mod("attack", 1, 200) + "}}]}"));
            EngineLoop.Step(1, 0.1f);
            // The Rage status is an AttributeStatus, which matches the trigger class, so this hit
            // casts skill 7.
            Hit();
            EngineLoop.Step(15, 0.1f);   // the status runs out
            Assert.Equal(40f, hero.Attribute.GetAttributeValue("attack"));
            // Attack is back at 40, so the status has ended, and this hit must not cast.
            Hit();
            // The listener is removed before the assert, so a failing assert does not leave it
            // attached to Messenger.
            Messenger.RemoveListener("cast", onCast);
            Assert.Equal(new[] { 7 }, casts);
        }
    }
}
