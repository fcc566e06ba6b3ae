/*
 * Drives damage dealers through their effect components and checks the numbers they produce. The
 * sword's stacked effects change the damage, hurt the defender, push it, make it flicker and
 * respect its immunity. The pooled bullet's damage grows with distance, doubles for one skill id,
 * and the bullet pushes only overlapped enemies. Each test builds prefabs from JSON, advances the
 * engine loop by fixed steps and asserts on health, position, alpha and attributes at chosen
 * frames, so the step counts and durations together fix which effects have run.
 */
using Framework.Character;
using Framework.Damage;
using UnityEngine;
using Xunit;
using static Tests.Framework.ActorParts;

namespace Tests.Framework
{
    public class DamageEffectTests : EngineTest
    {
        /// <summary>
        /// Builds a team-1 fighter prefab with 200 health, 20 attack, a taken-damage multiplier of
        /// 1 and a hurt chance of 0; any component JSON in extra is appended after the actor's own
        /// components, and its callers pass it with a leading comma.
        /// </summary>
        static string Fighter(string extra = "") => @"{""name"":""Fighter"",""components"":[" + Body("Framework.Character.Actor", @"{""_teamId"":1}",
            @"{""Key"":""hp"",""BaseValue"":200},{""Key"":""attack"",""BaseValue"":20},{""Key"":""dmg receive mul"",""BaseValue"":1},{""Key"":""hurt chance"",""BaseValue"":0}", extra) + "]}";

        // A sword whose hits add half the attack (by health), hurt, knock back (2 ahead of the
        // attacker, 3 away from it) and flicker; after a skill the next hit doubles the attack.
        const string Sword = @"{""name"":""Sword"",""components"":[
            {""type"":""Framework.Damage.DamageDealer"",""fields"":{""_source"":{""_value"":20},""_damageEffects"":[
                {""ref"":""""},{""ref"":""""},{""ref"":""""},{""ref"":""""},{""ref"":""""},{""ref"":""""}]}},
            {""type"":""Framework.Damage.BuffDamageByHealth"",""fields"":{""_healthPercentToDamage"":0.5}},
            {""type"":""Framework.Damage.DamageHurtEffect""},
            {""type"":""Framework.Damage.DamageKnockBack"",""fields"":{""_pushTargetBackDistance"":2}},
            {""type"":""Framework.Damage.DamageKnockBackDirection"",""fields"":{""_pushTargetBackDistance"":3,""_horizontalOnly"":true}},
            {""type"":""Framework.Damage.DamageFlickeringHurt"",""fields"":{""_flickerDuration"":0.1,""_amount"":2,""_opacity"":0.2}},
            {""type"":""Framework.Damage.LimitUseTempAttribute"",""fields"":{""_attackerTemp"":{""_attributeName"":{""Value"":""attack""},""_mod"":{""Value"":1,""Type"":200}}}}]}";

        /// <summary>
        /// Copies the dealer's own effect components into its DamageEffects slots in the order
        /// GetComponents returns them; the sword declares six slots for six effects, and more
        /// effects than slots would throw IndexOutOfRangeException.
        /// </summary>
        static void Wire(DamageDealer dealer)
        {
            var effects = dealer.GetComponents<BaseDamageEffect>();
            for (int i = 0; i < effects.Length; i++) dealer.DamageEffects[i] = effects[i];
        }

        [Fact]
        public void DealerAppliesItsEffectsAndTheDefenderImmunity()
        {
            // Seeds Unity's random generator so any roll made while dealing damage repeats on
            // every run.
            Random.InitState(3);
            var attacker = Object.Instantiate(WithSkeleton(Prefab(Fighter()))).GetComponent<Actor>();
            // The defender gets SetImmuneDamage over damage type 1, which is what refuses the
            // third hit once the source is switched to magic.
            var defender = Object.Instantiate(WithSkeleton(Prefab(Fighter(@",{""type"":""Framework.Util.SetImmuneDamage"",""fields"":{""_damageTypes"":[1]}}"))))
                .GetComponent<Actor>();
            // Placed at (2, 1) while the attacker stays at the origin, so the direction push has
            // both an x and a y part.
            defender.CachedTransform.position = new Vector3(2, 1, 0);
            var dealer = Object.Instantiate(Prefab(Sword)).GetComponent<DamageDealer>();
            Wire(dealer);
            // One frame lets the new objects start before the attacker's attributes become the
            // dealer's base damage attribute.
            EngineLoop.Step();
            dealer.BaseDamageAttribute = attacker.Attribute;

            // Arms the one-use attack doubling so the first hit gets it.
            dealer.GetComponent<LimitUseTempAttribute>().Reset();
            Assert.True(dealer.DealDamage(attacker, defender, 0, out bool lastHit));
            Assert.Equal(140f, defender.Health.CurrentHealth, 3);   // (20 + 10) * 2
            Assert.True(defender.IsHurt);
            // Three frames of 1/60 s fall inside the 0.1 s flicker, so the skeleton is still
            // partly transparent.
            EngineLoop.Step(3, 1f / 60f);
            Assert.True(defender.AnimationEngine.SkeletonAlpha < 1f);
            // Twenty frames in all let both pushes finish; 3 × (2, 1)/√5 moves x by 6/√5 ≈ 2.68,
            // so the defender ends near x = 4.68.
            EngineLoop.Step(17, 1f / 60f);
            // The later push: 3 along the attacker-to-defender direction, normalised before y is dropped.
            Assert.Equal(2f + 6f / Mathf.Sqrt(5f), defender.CachedTransform.position.x, 3);
            // Ten more frames, half a second after the hit, and the flicker has restored full
            // opacity.
            EngineLoop.Step(10, 1f / 60f);
            Assert.Equal(1f, defender.AnimationEngine.SkeletonAlpha);

            // Second hit without re-arming: the same hit with no doubling costs 30, and 200 − 60 −
            // 30 leaves 110.
            Assert.True(dealer.DealDamage(attacker, defender, 0, out lastHit));
            Assert.Equal(110f, defender.Health.CurrentHealth, 3);   // the doubling was used up
            dealer.DamageSource.Type = DamageType.MAGIC;
            // Switched to magic, the hit is refused by the defender's immunity: DealDamage returns
            // false and health stays at 110.
            Assert.False(dealer.DealDamage(attacker, defender, 0, out lastHit));
            Assert.Equal(110f, defender.Health.CurrentHealth, 3);
            // The temporary doubling has been taken off again, leaving the attacker's base attack
            // of 20.
            Assert.Equal(20f, attacker.Attribute.GetAttributeValue("attack"));
        }
    
        // A bullet on the Unit layer's trail: 10% more per metre from where it started, the target
        // taking double while the bullet's skill hits, and enemies it overlaps pushed along it.
        const string Bullet = @"{""name"":""Bullet"",""components"":[
            {""type"":""TelraNor.Bullet2D.Bullet2D"",""fields"":{""_enemyLayer"":{""m_Bits"":256}}},
            {""type"":""UnityEngine.BoxCollider2D"",""fields"":{""m_Size"":{""x"":1,""y"":1},""m_IsTrigger"":true}},
            {""type"":""Framework.BulletPushBack"",""fields"":{""_speed"":5}},
            {""type"":""Framework.Damage.DamageDealer"",""fields"":{""_source"":{""_value"":20,""CannotEvade"":true},""_damageEffects"":[{""ref"":""""}]}},
            {""type"":""Framework.Damage.DamageOverDistanceEffect"",""fields"":{""_buffPercentagePerMeter"":0.1}},
            {""type"":""Framework.Damage.AttributeDamageEffect"",""fields"":{""_defenderModData"":{""_attributeName"":{""Value"":""dmg receive mul""},""_mod"":{""Value"":1,""Type"":100}}}}]}";

        [Fact]
        public void BulletHitsHarderWithDistanceDoublesForItsSkillAndPushesOnlyEnemies()
        {
            var shooter = Object.Instantiate(WithSkeleton(Prefab(Fighter()))).GetComponent<Actor>();
            var monster = Object.Instantiate(Prefab(Skills.SkillTests.Monster)).GetComponent<Actor>();
            var friend = Object.Instantiate(Prefab(@"{""name"":""Friend"",""components"":[{""type"":""UnityEngine.BoxCollider2D"",""fields"":{""m_Size"":{""x"":1,""y"":1}}},{""type"":""UnityEngine.Rigidbody2D""}]}"));
            var bullet = PoolFactory.Spawn(Prefab(Bullet), Vector3.zero);
            bullet.GetComponent<TelraNor.Bullet2D.Bullet2D>().Owner = shooter;
            var dealer = bullet.GetComponent<DamageDealer>();
            var doubling = bullet.GetComponent<AttributeDamageEffect>();
            // Skill id 5 is the one the test expects to double; the later hit with id 4 is not
            // doubled.
            doubling.Attacker = shooter;
            doubling.SkillId = 5;
            // One 0.1 s frame starts the bullet before its dealer takes the shooter's attributes.
            EngineLoop.Step(1, 0.1f);
            dealer.BaseDamageAttribute = shooter.Attribute;

            bullet.transform.position = new Vector3(2, 0, 0);
            monster.CachedTransform.position = new Vector3(2, 0, 0);
            friend.transform.position = new Vector3(2, 0.2f, 0);
            // Two 0.1 s frames at speed 5 push the overlapped monster along the bullet, past x =
            // 2.4, while the friend, a plain collider and rigidbody with no actor, stays at x = 2.
            EngineLoop.Step(2, 0.1f);
            float x = monster.CachedTransform.position.x;
            Assert.True(x > 2.4f);
            Assert.Equal(2f, friend.transform.position.x);

            Assert.True(dealer.DealDamage(shooter, monster, 5, out bool lastHit));
            // The expected loss is 20 × (1 + 0.1 × x), doubled for skill 5; for x = 3 that is 20 ×
            // 1.3 × 2 = 52, leaving 48.
            Assert.Equal(100f - 2f * 20f * (1f + 0.1f * x), monster.Health.CurrentHealth, 3);
            // The taken multiplier is back to 1 after the hit, so the doubling lasted only for it.
            Assert.Equal(1f, monster.Attribute.GetAttributeValue("dmg receive mul"));
            // A skill-4 hit adds one more undoubled share, three shares in total taken from 100.
            Assert.True(dealer.DealDamage(shooter, monster, 4, out lastHit));
            Assert.Equal(100f - 3f * 20f * (1f + 0.1f * x), monster.Health.CurrentHealth, 3);
        }
    }
}
