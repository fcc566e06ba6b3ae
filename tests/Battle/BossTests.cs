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
    }
}
