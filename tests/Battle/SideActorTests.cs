using System.Linq;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using Xunit;

namespace Tests.Battle
{
    public class SideActorTests : BattleTest
    {
        [Fact]
        public void WhiteGhostStrikesEnemiesThenDiesSadOrLeavesItsRewardWhenTheWaveEnds()
        {
            var enemy = Enemy<MonsterLight1>("Enemy/0", 0f, -1f);
            var helper = ((GameObject)Object.Instantiate(Resources.Load("WhiteGhost/1"))).GetComponent<WhiteGhost>();
            Run(12f);
            // Each strike takes 1% of the 300 health, armour ignored.
            Assert.True(enemy.curHpEnemy < 300f && enemy.curHpEnemy % 3 == 0);
            var wanderer = ((GameObject)Object.Instantiate(Resources.Load("WhiteGhost/0"))).GetComponent<WhiteGhost>();
            Run(9f);
            Assert.True(helper == null);
            Assert.Empty(Object.FindObjectsOfType<AllDrop>());
            GameManager.NextWave = true;
            Run(1f);
            Assert.True(wanderer == null);
            AllDrop reward = Assert.Single(Object.FindObjectsOfType<AllDrop>());
            Assert.Contains(reward.number, new[] { 2, 5 });
        }

        [Fact]
        public void ThrownSnowmanFreezesTheHeroItReachesAndTappingTheIceToPiecesFreesIt()
        {
            var sword = Hero<SwordHero>(0, 0f, -1f, ai: false);
            var thrower = Enemy<MonsterIce6>("Enemy/20", 3.5f, -1f);
            Run(5f);
            Assert.True(sword.isSnow);
            // The frozen hero still counts: another hero's death does not lose the stage.
            HudCanLose();
            var tank = Hero<Tank>(2, -6f, -1f, ai: false);
            Run(0.1f);
            tank.get_hit(100000, thrower.gameObject, false, 1, false, false, false, true);
            Assert.True(tank.isDeath);
            Assert.False(GameManager.isLose);
            Assert.Null(Object.FindObjectsOfType<Snowman>().FirstOrDefault(s => s.type == 0));
            sword.OnclickAttack();
            Assert.False(sword.isAttacking);
            Snowman ice = Assert.Single(Object.FindObjectsOfType<Snowman>());
            Assert.Contains(ice.gameObject, GameManager.AllEnemies);
            // Five hit points: the sixth tap breaks it.
            for (int i = 0; i < 6; i++)
            {
                EasyTouch.Tap(new Vector2(0f, -0.2f));
                Run(0.1f);
            }
            Assert.False(sword.isSnow);
            Assert.Contains(sword.gameObject, GameManager.AllHeroes);
            Run(1f);
            Assert.True(ice == null);
            Assert.Equal(new[] { thrower.gameObject }, GameManager.AllEnemies);
        }
    }
}
