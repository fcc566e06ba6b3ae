/*
 * These tests each build a small fight from heroes, enemies or loaded prefabs. They step the
 * engine and check a single mechanic: a bouncing ball, a boss's hit window, pulls that hit once
 * and clean-up on death. They also cover a blast that fires once, an armour break, healing and a
 * delayed slow. Until is the shared stepper for waits whose length isn't fixed.
 */
using UnityEngine;
using Xunit;

namespace Tests.Battle
{
    public class EnemyFindsTests : BattleTest
    {
        /// <summary>Steps until the condition holds (at most the limit in seconds); returns the time taken.</summary>
        static float Until(System.Func<bool> condition, float limit)
        {
            // The time is counted in 0.1 s steps, so the result is a multiple of 0.1. It comes
            // back at the limit when the condition never held, which callers can test with "<
            // limit".
            float t = 0f;
            for (; t < limit && !condition(); t += 0.1f) Run(0.1f);
            return t;
        }

        [Fact]
        public void DesertBossBallRunsOnInALoopAfterBouncingOffAWall()
        {
            var wall = new GameObject("Left wall") { tag = "ChanLeft" };
            // The ball starts 2 units right of the wall and moves left at 5 units a second. Its
            // 0.4 radius meets the wall's 0.25 half-width once its centre is at x = -1.35, after
            // about 0.27 s, well inside Until's 1 s.
            wall.transform.position = new Vector3(-2f, 0f, 0f);
            wall.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 8f);
            var ball = ((GameObject)Object.Instantiate(Resources.Load("EnemyOther/Bag5"), Vector3.zero, Quaternion.identity)).GetComponent<Bag5>();
            // The ball's solid body meets the walls (its trigger circle is for the heroes).
            ball.gameObject.AddComponent<CircleCollider2D>().radius = 0.4f;
            ball.GetComponent<Rigidbody2D>().velocity = Vector2.left * 5f;
            var skeleton = ball.GetComponent<global::Spine.Unity.SkeletonAnimation>();
            int runs = 0;
            skeleton.state.Complete += e => { if (e.animation.name == "run") runs++; };
            Until(() => skeleton.AnimationName == "hit1", 1f);
            // A positive x velocity once the hit clip plays shows that the ball bounced back off
            // the wall.
            Assert.True(ball.GetComponent<Rigidbody2D>().velocity.x > 0f);
            // The count starts again so that only run clips completed after the bounce count; 3 s
            // must hold at least three of them.
            runs = 0;
            Run(3f);
            // The wall hit's clip ends and the run clip keeps playing round.
            Assert.Equal("run", skeleton.AnimationName);
            Assert.True(runs >= 3, "run clip completed " + runs + " times");
        }

        [Fact]
        public void DesertBossUnderThirtyPercentShieldsOnlyForAWhileAfterEachHit()
        {
            HudCanLose();
            var tank = Hero<Tank>(2, -4f, -1f, ai: false);
            var boss = Enemy<BossDesert>("Enemy/29", 4f, -1f);
            Run(0.1f);
            // A hit worth 75% of the maximum health leaves at most 25% if the boss takes it in
            // full. The next assertion checks that it really fell under 30%.
            boss.get_hitPlayer((int)(boss.hpMaxEnemy * 0.75f), tank, 1, false, 0f, false, 0f, false, 0);
            Assert.True(boss.curHpEnemy < boss.hpMaxEnemy * 0.3f);
            // Each hit that lands leaves it untouchable for 2 s; then the next one lands.
            for (int i = 0; i < 3; i++)
            {
                // The wait of 2.1 s is just past the 2 s window that the last landed hit opened,
                // so the next hit should land.
                Run(2.1f);
                float hp = boss.curHpEnemy;
                boss.get_hitPlayer(100, tank, 1, false, 0f, false, 0f, false, 0);
                Assert.True(boss.curHpEnemy < hp, "hit " + i + " did no damage");
                // This second hit comes at once, inside the new window. The bound of 200 below
                // allows the first hit but not two full 100-point hits.
                boss.get_hitPlayer(100, tank, 1, false, 0f, false, 0f, false, 0);
                Assert.True(boss.curHpEnemy < hp && boss.curHpEnemy > hp - 200f);
            }
            Log.RemoveAll(l => l.Contains("Coroutine couldn't be started"));
        }

        [Fact]
        public void LightBossPullsHitEachPulledHeroOnce()
        {
            HudCanLose();
            // Slots 0 and 2 are the sword's and the tank's, as the Hero calls below pass them.
            GameManager.levelHero[0] = GameManager.levelHero[2] = 40;
            var tank = Hero<Tank>(2, -5.5f, -1f, ai: false);
            var sword = Hero<SwordHero>(0, -4.5f, -1f, ai: false);
            var boss = Enemy<BossLight>("Enemy/26", 2f, -1f);
            // It bombs its way to the sword hero; its pull then takes both heroes on the side it faces.
            Assert.True(Until(() => boss.skeletonEnemy.AnimationName == "skill4_1", 40f) < 40f);
            float tank1 = tank.curHealth, sword1 = sword.curHealth;
            Run(1f);
            // The pull ends with the tank at the boss's x, compared to 3 decimals.
            Assert.Equal(boss.transform.position.x, tank.transform.position.x, 3);
            // These differences record what one pull hit costs each hero; the full pull is checked
            // against them.
            float tankPull = tank1 - tank.curHealth, swordPull = sword1 - sword.curHealth;
            Assert.True(tankPull > 0f && swordPull > 0f);
            // Its full pull draws every hero in and hits each once.
            Assert.True(Until(() => boss.skeletonEnemy.AnimationName == "skill4_2", 40f) < 40f);
            tank1 = tank.curHealth;
            sword1 = sword.curHealth;
            Run(1.9f);
            // The full pull takes exactly one pull hit's damage from each hero, so each was hit
            // once and not on every frame it spent in range.
            Assert.Equal(tankPull, tank1 - tank.curHealth);
            Assert.Equal(swordPull, sword1 - sword.curHealth);
            Log.RemoveAll(l => l.Contains("Coroutine couldn't be started"));
        }

        [Fact]
        public void LightBossDeathTakesItsFlyingDonutsWithTheirShadowsAndHolder()
        {
            HudCanLose();
            var tank = Hero<Tank>(2, -2f, -1f, ai: false);
            var boss = Enemy<BossLight>("Enemy/26", 2f, -1f);
            Until(() => Object.FindObjectOfType<DonusBoss1>() != null, 2f);
            // Instantiate adds "(Clone)" to a copy's name, so these finds look for the spinning
            // donut and its shadow as spawned copies.
            Assert.NotNull(GameObject.Find("DonutSpin(Clone)"));
            Assert.NotNull(GameObject.Find("Shadow(Clone)"));
            // The 100000 damage is far past the boss's health, so it dies at once while its donuts
            // are still in the air.
            boss.get_hitPlayer(100000, tank, 1, false, 0f, false, 0f, false, 0);
            Run(0.5f);
            Assert.Null(Object.FindObjectOfType<DonusBoss1>());
            Assert.Null(GameObject.Find("DonutSpin(Clone)"));
            Assert.Null(GameObject.Find("Shadow(Clone)"));
        }

        [Fact]
        public void FireBallExplodesOnceThoughASecondHeroWalksIntoIt()
        {
            var tank = Hero<Tank>(2, 0f, -1f, ai: false);
            var sword = Hero<SwordHero>(0, 1f, -1f, ai: false);
            var caster = Enemy<MonsterLight5>("Enemy/4", 5f, 1.5f);
            // The ball is placed on the tank at (0, -1), so it goes off on the first step. The
            // sword stands 1 unit away and is caught in the blast.
            var ball = ((GameObject)Object.Instantiate(Resources.Load("EffGP/FireBall"), new Vector3(0f, -1f, 0f), Quaternion.identity)).GetComponent<BulletController>();
            ball._object = caster.gameObject;
            ball.damage = 100;
            Run(0.1f);
            // The tank set it off; the blast hurt both heroes.
            float tankHp = tank.curHealth;
            Assert.True(tankHp < tank.hpMax && sword.curHealth < sword.hpMax);
            // The sword hero walks into it while it bursts: no second blast round it.
            sword.transform.position = new Vector3(0.1f, -1f, 0f);
            Run(0.2f);
            // An unchanged tank health shows there was no second blast that would have hit it
            // again.
            Assert.Equal(tankHp, tank.curHealth);
            Run(0.4f);
            // Unity's overloaded == makes a destroyed object compare equal to null, which proves
            // that the ball removed itself.
            Assert.True(ball == null);
        }

        [Fact]
        public void AnArmourBreakLowersTheEnemysArmourForTheNextHits()
        {
            var sword = Hero<SwordHero>(0, -4f, -1f, ai: false);
            var enemy = Enemy<MonsterLight1>("Enemy/0", 4f, -1f, level: 10);
            Run(0.1f);
            float hp = enemy.curHpEnemy;
            // Both hits use the same seed, so any random part of the damage repeats and only the
            // armour differs between them.
            Random.InitState(3);
            enemy.get_hitPlayer(100, sword, 0, false, 0f, false, 0f, false, 0);
            float armoured = hp - enemy.curHpEnemy;
            // As the bow hero's armour-breaking arrow does: all its armour off for 10 s.
            enemy.DesArmor(100, 10f);
            hp = enemy.curHpEnemy;
            Random.InitState(3);
            enemy.get_hitPlayer(100, sword, 0, false, 0f, false, 0f, false, 0);
            Assert.True(hp - enemy.curHpEnemy > armoured, "the same hit took " + armoured + " and then " + (hp - enemy.curHpEnemy));
        }

        [Fact]
        public void SwampHealerRaisesAHurtAllysHealth()
        {
            var sword = Hero<SwordHero>(0, -4f, -1f, ai: false);
            var ally = Enemy<MonsterLight1>("Enemy/0", 3f, -1f);
            var healer = Enemy<MonsterSwamp5>("Enemy/14", 4f, -1f);
            Run(0.1f);
            // The 150 damage leaves the ally hurt, so the healer has a target to raise.
            ally.get_hitPlayer(150, sword, 1, false, 0f, false, 0f, false, 0);
            float hurt = ally.curHpEnemy;
            Until(() => healer.skeletonEnemy.AnimationName == "attack2", 5f);
            Run(1f);
            Assert.True(ally.curHpEnemy > hurt);
            Run(6f);
            // Six more seconds of healing bring the ally back to full health and no higher.
            Assert.Equal(ally.hpMaxEnemy, ally.curHpEnemy);
        }

        [Fact]
        public void EnemyTankSlowsOnlyOnceItsFirstFiveSecondsHavePassed()
        {
            var tank = Hero<Tank>(2, 0f, -1f, ai: false);
            // The enemy tank stands 1.5 units from the hero, close enough to reach it.
            var foe = Enemy<TankEnemy>("Enemy/102", -1.5f, -1f);
            Run(0.1f);
            float speed = tank.BaseSpeed();
            float t = Until(() => tank.BaseSpeed() < speed, 10f);
            // The slow may begin only once the first 5 s are over. The lower bound of 4.8 leaves
            // room for Until's 0.1 s steps and the 0.1 s run before it started.
            Assert.InRange(t, 4.8f, 9f);
        }
    }
}
