using UnityEngine;
using Xunit;

namespace Tests.Battle
{
    public class ProjectileTests : BattleTest
    {
        /// <summary>
        /// Loads the prefab at the path, places it at (x, y) and returns its T component.
        /// </summary>
        static T Spawn<T>(string path, float x, float y) where T : Component =>
            ((GameObject)Object.Instantiate(Resources.Load(path), new Vector3(x, y, 0f), Quaternion.identity)).GetComponent<T>();

        [Fact]
        public void HeroShotsHitEnemiesAndEnemyShotsHitHeroesWithTheirEffects()
        {
            var sword = Hero<SwordHero>(0, -3f, -1f, ai: false);
            var enemy = Enemy<MonsterLight1>("Enemy/0", 2f, -1f);
            Run(0.1f);
            float speed = sword.BaseSpeed(), atkSpeed = sword.BaseAtkSpeed();
            // A pushing shot pierces: 50 as a skill hit (no armour), 1.4 knockback.
            var push = Spawn<BulletController>("EffGP/ArrowPush", enemy.transform.position.x, -1f);
            push._object = sword.gameObject;
            push.damage = 50;
            push.isRight = true;
            float x = enemy.transform.position.x;
            Run(0.4f);
            // 50 off 300 leaves 250: a skill hit, with no armour taken off.
            Assert.Equal(250f, enemy.curHpEnemy);
            // The 1.4 knockback, with 0.2 slack either way.
            Assert.InRange(enemy.transform.position.x, x + 1.2f, x + 1.5f);
            // Still alive after the hit: the shot pierces.
            Assert.True(push != null);
            // An enemy's ice skill shot flies into the hero, hurts and slows it for 3 s.
            var ice = Spawn<BulletController>("EffGP/BulletIce", -1f, -0.5f);
            ice.type = 19;
            ice._object = enemy.gameObject;
            ice.damage = 30;
            // Pushes the shot left, from x -1 towards the sword hero at -3.
            ice.GetComponent<Rigidbody2D>().AddForce(Vector2.left * 500f);
            Run(0.3f);
            Assert.True(ice == null);
            Assert.True(sword.curHealth < sword.hpMax);
            // Speed is halved and swing rate drops to 0.8 times, compared to four decimals.
            Assert.Equal(speed / 2f, sword.BaseSpeed());
            Assert.Equal(atkSpeed * 0.8f, sword.BaseAtkSpeed(), 4);
            // After the 3 s, the speed is back to exactly normal.
            Run(3f);
            Assert.Equal(speed, sword.BaseSpeed());
        }

        [Fact]
        public void FireCircleRainsStonesOnEnemiesAndEnemyEffectsHitHeroesUntilTheyEnd()
        {
            var witch = Hero<Witch>(4, -4f, -1f, ai: false);
            var sword = Hero<SwordHero>(0, 2.5f, -1.2f, ai: false);
            var enemy = Enemy<MonsterLight1>("Enemy/0", 2f, -1f);
            Run(0.1f);
            enemy.Sock(6f);
            var circle = Spawn<CircleFireController>("CircleFire", 2f, -1f);
            circle._object = witch.gameObject;
            Run(1f);
            Assert.True(enemy.curHpEnemy < enemy.hpMaxEnemy);
            Run(4.5f);
            // The heroes' own fire spares the hero standing in it.
            Assert.Equal(sword.hpMax, sword.curHealth);
            Assert.True(circle == null);
            // Every effect the circle made has ended with it.
            Assert.Empty(Object.FindObjectsOfType<CompleteSkeletonAnim>());

            // An enemy's effect (type 12) hits the heroes under it at once and on its "attack" key.
            var blast = Spawn<CompleteSkeletonAnim>("EffGP/EffIceSkill", -4f, -1f);
            blast._object = enemy.gameObject;
            Run(0.1f);
            float once = witch.curHealth;
            Assert.True(once < witch.hpMax);
            // The second hit comes on the clip's "attack" key.
            Run(0.5f);
            Assert.True(witch.curHealth < once);
            Run(0.5f);
            Assert.True(blast == null);
            // Type 20 stays, looping "idle" after its clip.
            var lasting = Spawn<CompleteSkeletonAnim>("EffGP/EffIceSkill", 0f, 1f);
            lasting.type = 20;
            Run(2f);
            // 2 s on, the type 20 effect is still there.
            Assert.True(lasting != null);
            Assert.Equal("idle", lasting.anim.AnimationName);
        }
    }
}
