using UnityEngine;
using Xunit;

namespace Tests.Battle
{
    public class MonsterTests : BattleTest
    {
        [Theory]
        [InlineData("Enemy/3")]  // archer
        [InlineData("Enemy/4")]  // fire caster: its ball flies to where the hero stood and bursts
        [InlineData("Enemy/8")]  // tree shooter
        [InlineData("Enemy/9")]  // tree shooter that also calls trees
        [InlineData("Enemy/18")] // ice shooter: aimed shots
        [InlineData("Enemy/24")] // ghost shooter
        public void ShooterKeepsItsDistanceHitsTheHeroAndLeavesTheFieldWhenKilled(string path)
        {
            Listen("EnemyKiller");
            var sword = Hero<SwordHero>(0, -2f, -1f, ai: false);
            var shooter = Enemy<EnemyController>(path, 5f, -0.5f);
            Run(5f);
            // The gap starts at 7. Ending between 2 and 4.5 means the shooter closed in but stayed
            // at range.
            Assert.InRange(shooter.transform.position.x - sword.transform.position.x, 2f, 4.5f);
            Assert.True(sword.curHealth < sword.hpMax);
            shooter.get_hitPlayer(5000, sword, 1, false, 0f, false, 0f, false, 0);
            Run(4f);
            Assert.True(shooter == null);
            Assert.Empty(GameManager.AllEnemies);
            Assert.Contains(Events, e => (string)e[0] == "EnemyKiller" && (int)e[1] == 0);
            // No shot outlives the shooter on the field.
            Assert.Empty(Object.FindObjectsOfType<BulletController>());
        }

        [Fact]
        public void SummonerCallsItsKinAndTheIceGiantFallsApartIntoHeadAndLeg()
        {
            var sword = Hero<SwordHero>(0, -4f, -1f, ai: false);
            var summoner = Enemy<MonsterSwamp5>("Enemy/14", 4f, -1f, level: 3);
            Run(4.5f);
            // Relies on list order: the summoner is at 0 and its first kin at 1.
            var kin = Assert.IsType<MonsterSwamp1>(GameManager.AllEnemies[1].GetComponent<EnemyController>());
            Assert.True(kin.isChild);
            // The kin takes the summoner's level, which is 3 here.
            Assert.Equal(summoner.lvEnemy, kin.lvEnemy);

            var giant = Enemy<MonsterIce2>("Enemy/16", 0f, -1f);
            Run(0.1f);
            giant.get_hitPlayer(5000, sword, 1, false, 0f, false, 0f, false, 0);
            Run(1.5f);
            Assert.True(giant == null);
            var head = Object.FindObjectOfType<HeadIce2>();
            // The giant is gone, so the leg follows the summoner and its kin at index 2.
            var leg = GameManager.AllEnemies[2].GetComponent<LegIce2>();
            Assert.Same(head.gameObject, leg.Head);
            leg.get_hitPlayer(5000, sword, 1, false, 0f, false, 0f, false, 0);
            Run(1f);
            // Killing the leg takes the head with it.
            Assert.True(leg == null && head == null);
        }

        [Fact]
        public void ChargerKnocksTheHeroBackAndCallsMinionsWhileTheIceAuraSlowsHeroesNearIt()
        {
            var tank = Hero<Tank>(2, 0f, -1f, ai: false);
            Enemy<MonsterIce3>("Enemy/17", 3f, -1f);
            Enemy<MonsterIce1>("Enemy/15", -1f, -1f);
            Run(0.1f);
            float normal = tank.BaseSpeed(), lastX = tank.transform.position.x;
            bool pushed = false, slowed = false;
            // At most 250 steps of 0.1 s (25 s), stopping early once both effects have been seen.
            for (int i = 0; i < 250 && !(pushed && slowed); i++)
            {
                Run(0.1f);
                // A drop of more than 0.1 in x within one 0.1 s step counts as being knocked back.
                pushed |= tank.transform.position.x < lastX - 0.1f;
                lastX = tank.transform.position.x;
                slowed |= tank.BaseSpeed() < normal;
            }
            Assert.True(pushed && slowed);
            // The charger, the aura monster and the two minions it called; the minions fill
            // indexes 2 and 3.
            Assert.Equal(4, GameManager.AllEnemies.Count);
            Assert.All(GameManager.AllEnemies.GetRange(2, 2), m => Assert.IsType<MinionTanker>(m.GetComponent<EnemyController>()));
        }

        [Fact]
        public void TreeRagesBelowHalfHealthAndTheGhostLeavesAfterTwentySeconds()
        {
            Listen("EnemyKiller");
            var tank = Hero<Tank>(2, 0f, -1f, ai: false);
            var tree = Enemy<MonsterTree1>("Enemy/5", 1.2f, -1f);
            var ghost = Enemy<Ghost1>("Enemy/21", -1.2f, -1f);
            Run(0.1f);
            tree.get_hitPlayer(200, tank, 1, false, 0f, false, 0f, false, 0);
            int swings = 0;
            // A 4 s window. Only changes into "attackagry" are counted, so one swing that spans
            // several steps counts once.
            for (int i = 0; i < 40; i++)
            {
                string before = tree.skeletonEnemy.AnimationName;
                Run(0.1f);
                if (before != "attackagry" && tree.skeletonEnemy.AnimationName == "attackagry") swings++;
            }
            // Enraged it swings about every 1.8 s (1 s rest, 0.8 s swing) instead of every 4 s.
            Assert.True(swings >= 2);
            // At 20 s the ghost runs off the field (2 a second) and is gone without a kill.
            Run(20f);
            Assert.True(ghost == null);
            Assert.Single(GameManager.AllEnemies);
            // -1 stands in place of a hero id: no hero got the kill.
            Assert.Contains(Events, e => (string)e[0] == "EnemyKiller" && (int)e[1] == -1);
        }

        [Fact]
        public void EnragedTreeTurnsOnWhoeverHitsItAtOnce()
        {
            var tank = Hero<Tank>(2, 0f, -1f, ai: false);
            var tree = Enemy<MonsterTree3>("Enemy/7", 1.2f, -1f);
            Run(5.2f);
            Until(() => tree.skeletonEnemy.AnimationName == "idle", 5f);
            // The tank is to its left, so it faces left before the sword hero appears behind it at
            // x 4.
            Assert.False(tree.isRight);
            var sword = Hero<SwordHero>(0, 4f, -1f, ai: false);
            // The hit that takes it below half enrages it; it swings round at the hitter behind it.
            tree.get_hitPlayer(300, sword, 1, false, 0f, false, 0f, false, 0);
            // Checked with no time stepped: the turn and the swing start on the hit itself.
            Assert.Equal("attackagry2", tree.skeletonEnemy.AnimationName);
            Assert.True(tree.isRight);
        }

        [Fact]
        public void EnragedTreeShooterFiresThreeSeedsASwingAndTheCallerCallsATreeEveryFifteenSeconds()
        {
            var tank = Hero<Tank>(2, -2f, -1f, ai: false);
            var shooter = Enemy<MonsterTree4>("Enemy/8", 2f, -1f);
            Run(0.1f);
            shooter.get_hitPlayer(200, tank, 1, false, 0f, false, 0f, false, 0);
            Until(() => shooter.skeletonEnemy.AnimationName == "attackagry", 5f);
            // 0.7 s into the enraged swing, all three seeds are in the air together.
            Run(0.7f);
            Assert.Equal(3, Object.FindObjectsOfType<BulletController>().Length);
            shooter.get_hitPlayer(5000, tank, 1, false, 0f, false, 0f, false, 0);
            Run(2f);

            // Enraged too, the caller keeps shooting; its call comes every 15 s.
            var caller = Enemy<MonsterTree5>("Enemy/9", 2f, -1f);
            Run(0.1f);
            caller.get_hitPlayer(200, tank, 1, false, 0f, false, 0f, false, 0);
            float hp = tank.curHealth;
            // 13 s is short of the 15 s call, so no tree yet. Only the caller is left, since the
            // shooter was killed above.
            Run(13f);
            Assert.True(tank.curHealth < hp);
            Assert.Single(GameManager.AllEnemies);
            // With 3 s more, 16.1 s in all, the first call has come.
            Run(3f);
            var called = Assert.IsType<MonsterTree1>(GameManager.AllEnemies[1].GetComponent<EnemyController>());
            Assert.True(called.isChild);
        }

        [Fact]
        public void EnemyArcherAndEnemyTankUseTheirSkillsOnTheHero()
        {
            var tank = Hero<Tank>(2, 0f, -1f, ai: false);
            var bow = Enemy<BowEnemy>("Enemy/101", 3.5f, -1f);
            var foe = Enemy<TankEnemy>("Enemy/102", -1.5f, -1f);
            float speed = 0f;
            bool roped = false, slowed = false, taunted = false, raged = false;
            // 170 steps of 0.1 s (17 s) reach past the rage at 15 s.
            for (int i = 0; i < 170; i++)
            {
                Run(0.1f);
                // The normal speed is taken after the first step, before any slam.
                if (i == 0) speed = tank.BaseSpeed();
                roped |= tank.isRope;
                slowed |= tank.BaseSpeed() < speed;
                taunted |= tank.isHowling && tank._target == foe.gameObject;
                // A time scale above 1.5 marks the rage.
                raged |= foe.skeletonEnemy.timeScale > 1.5f;
            }
            // The archer's rope arrow, the tank's slowing slam, its taunt and (at 15 s) its rage.
            Assert.True(roped && slowed && taunted && raged);
            Assert.True(tank.curHealth < tank.hpMax);
        }

        [Fact]
        public void EnemyAssassinGhostsThenBlinksToEachHeroStrikingThrice()
        {
            var tank = Hero<Tank>(2, 0f, -1f, ai: false);
            var sword = Hero<SwordHero>(0, -3f, 0f, ai: false);
            var assassin = Enemy<AssassinEnemy>("Enemy/103", 1.5f, -1f);
            bool ghosted = false;
            var visited = new System.Collections.Generic.HashSet<PlayerController>();
            // Steps of 0.02 s, at most 900 of them (18 s). The fine step catches the assassin on
            // each hero's spot to within 0.01.
            for (int i = 0; i < 900 && visited.Count < 2; i++)
            {
                Run(0.02f);
                ghosted |= assassin.GetComponent<global::Spine.Unity.Modules.SkeletonGhost>().ghostingEnabled;
                foreach (var h in new PlayerController[] { tank, sword })
                    if (assassin.skeletonEnemy.AnimationName == "skill3" && Vector2.Distance(h.transform.position, assassin.transform.position) < 0.01f) visited.Add(h);
            }
            Assert.True(ghosted);
            Assert.Equal(2, visited.Count);
            Run(1f);
            Assert.True(sword.curHealth < sword.hpMax);
        }

        [Fact]
        public void LobbedMushroomBurstsWhereTheHeroStoodAndPoisonsIt()
        {
            var sword = Hero<SwordHero>(0, -1f, -1f, ai: false);
            Enemy<MonsterSwamp4>("Enemy/13", 2.5f, -1f);
            Run(0.02f);
            float before = sword.curHealth;
            // Polls for up to 2 s until the burst lands.
            for (int i = 0; i < 100 && sword.curHealth == before; i++) Run(0.02f);
            // The burst, then poison: 20% of 500 over 2 s, 50 a second.
            float burst = sword.curHealth;
            Assert.True(burst < before);
            // 1.1 s rather than 1 lets the one-second tick fall inside the step. The two ticks
            // make 100, which is 20% of 500.
            Run(1.1f);
            Assert.Equal(burst - 50f, sword.curHealth);
            Run(1f);
            Assert.Equal(burst - 100f, sword.curHealth);
        }

        [Fact]
        public void IceCasterAlternatesItsShotWithSkillsAndItsFrostBurstHitsTheHeroWhereItStands()
        {
            var tank = Hero<Tank>(2, -1f, -1f, ai: false);
            Enemy<MonsterIce5>("Enemy/19", 3f, -1f);
            Run(1f);
            // Its opening shot flies at the hero; the skills follow every 6 s.
            float shot = tank.curHealth;
            Assert.True(shot < tank.hpMax);
            CompleteSkeletonAnim burst = null;
            // Waits up to 30 s for the burst effect to appear.
            for (int i = 0; i < 300 && burst == null; i++)
            {
                Run(0.1f);
                burst = Object.FindObjectOfType<CompleteSkeletonAnim>();
            }
            // Compares x and y only; z is left out.
            Assert.Equal((Vector2)tank.transform.position, (Vector2)burst.transform.position);
            Run(1f);
            Assert.True(tank.curHealth < shot);
        }

        /// <summary>Game seconds until the condition holds (at most the limit).</summary>
        static float Until(System.Func<bool> condition, float limit)
        {
            float t = 0f;
            for (; t < limit && !condition(); t += 0.1f) Run(0.1f);
            return t;
        }

        [Fact]
        public void SlimeSlowsTheHeroAsItDiesAndTheSkillsThatComeAfterAWaitSlowIt()
        {
            var tank = Hero<Tank>(2, 0f, -1f, ai: false);
            var slime = Enemy<MonsterSwamp1>("Enemy/10", 0.6f, -1f);
            Run(0.1f);
            float speed = tank.BaseSpeed(), atkSpeed = tank.BaseAtkSpeed();
            slime.get_hitPlayer(5000, tank, 1, false, 0f, false, 0f, false, 0);
            // Checked with no time stepped: the slow comes with the death itself.
            Assert.True(tank.BaseSpeed() < speed);
            // 4.1 s on, the speed is back to exactly normal.
            Run(4.1f);
            Assert.Equal(speed, tank.BaseSpeed());
            // The light monster's slowing swing comes only once 20 s have passed.
            var light = Enemy<MonsterLight3>("Enemy/2", 1.2f, -1f);
            // Not before 20 s, with up to 3 s more for the swing to land.
            Assert.InRange(Until(() => tank.BaseSpeed() < speed, 25f), 20f, 23f);
            light.get_hitPlayer(5000, tank, 1, false, 0f, false, 0f, false, 0);
            Run(8f);
            // The ice shooter's skill shot (after 8 s) slows both steps and swings.
            Enemy<MonsterIce4>("Enemy/18", 3.5f, -1f);
            // The slowed swing rate appears 8 to 11 s after this shooter spawns.
            Assert.InRange(Until(() => tank.BaseAtkSpeed() < atkSpeed, 15f), 8f, 11f);
            Assert.True(tank.BaseSpeed() < speed);
        }

        [Fact]
        public void SwampLeaperLandsOnTheHeroAndPoisonsItsHitterAndTheStalkerStrikesJumpsOffAndLandsBehindTheHero()
        {
            var tank = Hero<Tank>(2, 0f, -1f, ai: false);
            var leaper = Enemy<MonsterSwamp3>("Enemy/12", 3f, 0f);
            // One attack in three is a leap onto the hero.
            Assert.True(Until(() => leaper.skeletonEnemy.AnimationName == "jump", 20f) < 20f);
            Run(0.6f);
            // Within 0.01: the leap lands on the hero's spot.
            Assert.True(Vector2.Distance(leaper.transform.position, tank.transform.position) < 0.01f);
            Assert.True(tank.curHealth < tank.hpMax);
            // A hero that hits it is slowed and poisoned: 12% of its health over 4 s.
            float atkSpeed = tank.BaseAtkSpeed(), hp = tank.curHealth;
            leaper.get_hitPlayer(5000, tank, 1, false, 0f, false, 0f, false, 0);
            Assert.True(tank.BaseAtkSpeed() < atkSpeed);
            Run(1.1f);
            // Each tick is a quarter of 12% of max health, truncated. With 1000 max health, that
            // is 30 a tick.
            Assert.Equal(hp - (int)(tank.hpMax * 0.12f / 4f), tank.curHealth);
            Run(4f);

            var stalker = Enemy<MonsterSwamp2>("Enemy/11", 3f, 0f);
            // Every 10 s a skill: a strike that poisons, then a jump off to a random point; then a
            // leap that lands behind the hero.
            bool struck = false, jumped = false, behind = false;
            // At most 300 steps of 0.1 s (30 s).
            for (int i = 0; i < 300 && !behind; i++)
            {
                Run(0.1f);
                string anim = stalker.skeletonEnemy.AnimationName;
                struck |= anim == "skill1";
                // A jump counts only after a strike, and a landing only after a jump, so the order
                // is checked as well.
                jumped |= struck && anim == "up";
                // 0.8 on the side opposite the one the hero faces.
                float back = tank.transform.position.x + (tank.isright ? -0.8f : 0.8f);
                behind |= jumped && anim == "skill2" && Vector2.Distance(stalker.transform.position, new Vector2(back, tank.transform.position.y)) < 0.01f;
            }
            Assert.True(behind);
        }
    }
}
