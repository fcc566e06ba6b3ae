using UnityEngine;
using Xunit;

namespace Tests.Battle
{
    public class BossTests : BattleTest
    {
        [Fact]
        public void SwampBossAuraSlowsTheHeroesUntilItBurrowsAndSleepsThenComesBack()
        {
            GameManager.stage = 35;
            var assassin = Hero<Assassin>(3, 0f, -1f, ai: false);
            var boss = Enemy<BossSwamp>("Enemy/28", -1.2f, -1f);
            Run(0.1f);
            Assert.Equal(0.3f, assassin.dAtkSpeed);
            // Under a quarter of its health it drops the aura, burrows and comes up asleep mid-field.
            boss.get_hitPlayer(4000, assassin, 1, false, 0f, false, 0f, false, 0);
            Run(0.1f);
            Assert.False(boss.isAura);
            Assert.Equal(1f, assassin.dAtkSpeed);
            Run(1.3f);
            Assert.Equal(new Vector2(0f, -0.5f), (Vector2)boss.transform.position);
            Assert.Equal("sleep", boss.skeletonEnemy.AnimationName);
            Run(20f);
            Assert.True(boss.isAura);
        }

        [Fact]
        public void LightBossThrowsDonutsAndCheeseThenRollsToAThirdDonutAndExplodesOnTheHero()
        {
            HudCanLose();
            var tank = Hero<Tank>(2, -2f, -1f, ai: false);
            var boss = Enemy<BossLight>("Enemy/26", 2f, -1f);
            Run(6f);
            // The donuts have hit the hero; the cheese and the poisoned cheese lie where they landed.
            Assert.True(tank.curHealth < tank.hpMax);
            TrapController[] traps = Object.FindObjectsOfType<TrapController>();
            Assert.Equal(2, traps.Length);
            Assert.All(traps, t => Assert.Same(boss.gameObject, t.parent));
            bool rolled = false;
            for (int i = 0; i < 600 && boss.skeletonEnemy.AnimationName != "boomB"; i++)
            {
                Run(0.1f);
                rolled |= boss.skeletonEnemy.AnimationName == "runB";
            }
            // The second donut left the field; the boss went after it, rolled at the hero and blew up.
            Assert.True(rolled);
            Run(1f);
            Assert.True(tank.isDeath);
            Assert.Equal("victory", boss.skeletonEnemy.AnimationName);
            Log.RemoveAll(l => l.Contains("Coroutine couldn't be started"));
        }

        [Fact]
        public void TreeBossRaisesCotsComesOutAtABrokenOneHealsFromItsUltimateCotsAndRootsTheHeroes()
        {
            var tank = Hero<Tank>(2, -2f, -1f, ai: false);
            var boss = Enemy<BossTree>("Enemy/27", 2f, -1f);
            Run(1f);
            // Its first strike raises three cots; behind its shield it takes no damage.
            Assert.Equal(4, GameManager.AllEnemies.Count);
            boss.get_hitPlayer(100, tank, 1, false, 0f, false, 0f, false, 0);
            Assert.Equal(5000f, boss.curHpEnemy);
            // Ten hits break a cot: the boss comes out there without its shield and strikes around it.
            var cot = GameManager.AllEnemies[1].GetComponent<CotController>();
            Vector2 at = cot.transform.position;
            for (int i = 0; i < 10; i++) cot.getHit(5);
            Run(2f);
            Assert.True(Vector2.Distance(at, boss.transform.position) < 0.05f);
            Assert.False(boss.Shield.activeSelf);
            Assert.Same(boss.gameObject, tank._target);
            Assert.True(tank.curHealth < tank.hpMax);
            // Under a quarter it rises mid-field and five cots heal it.
            boss.get_hitPlayer(4000, tank, 1, false, 0f, false, 0f, false, 0);
            Run(1.5f);
            Assert.Equal(new Vector2(0f, -0.5f), (Vector2)boss.transform.position);
            Assert.Equal(8, GameManager.AllEnemies.Count);
            float hp = boss.curHpEnemy;
            Run(2f);
            Assert.True(boss.curHpEnemy > hp);
            // Later its roots spring where the heroes stand, holding them.
            for (int i = 0; i < 400 && !tank.isRope; i++) Run(0.1f);
            Assert.True(tank.isRope);
            Assert.NotNull(tank.GetComponentInChildren<TrapTreeBoss2>());
        }

        [Fact]
        public void BehindItsShieldTheTreeBossIsAGhostThatAHeroLeftToTheAiPassesOverForACot()
        {
            var tank = Hero<Tank>(2, 1f, -1f, ai: false);
            var boss = Enemy<BossTree>("Enemy/27", 2f, -1f);
            Run(1f);
            Assert.True(boss.isGhost);
            // Auto mode hands the hero to the AI (as the HUD does): it takes a cot, not the nearer boss.
            tank.isPlayerCom = true;
            Run(0.1f);
            Assert.NotNull(tank._target.GetComponent<CotController>());
        }

        [Fact]
        public void DesertBossThrowsBagsThatStunAndChaseThenBouncesABallThatLetsOutSmallBags()
        {
            HudCanLose();
            var tank = Hero<Tank>(2, -2f, -1f, ai: false);
            var boss = Enemy<BossDesert>("Enemy/29", 2f, -1f);
            Run(1f);
            Assert.Equal(2, Object.FindObjectsOfType<TrapController>().Length);
            // Below 80% its burrow ends with the ball rather than a grin.
            boss.get_hitPlayer(1500, tank, 1, false, 0f, false, 0f, false, 0);
            for (int i = 0; i < 150 && !tank.isSock; i++) Run(0.1f);
            // The big bag burst on the hero: stunned, hurt, four more bags and a chaser let out.
            Assert.True(tank.curHealth < tank.hpMax);
            Assert.True(Object.FindObjectsOfType<TrapController>().Length >= 6);
            Assert.NotEmpty(Object.FindObjectsOfType<Bag2>());
            for (int i = 0; i < 150 && Object.FindObjectOfType<Bag5>() == null; i++) Run(0.1f);
            Assert.Equal("skill6", boss.skeletonEnemy.AnimationName);
            Run(16f);
            Assert.Equal(4, GameManager.AllEnemies.Count);
            Assert.All(GameManager.AllEnemies.GetRange(1, 3), b => Assert.True(b.GetComponent<Bag4>().isChild));
            Log.RemoveAll(l => l.Contains("Coroutine couldn't be started"));
        }
    }
}
