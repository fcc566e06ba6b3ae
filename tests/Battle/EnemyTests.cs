/*
 * A sword hero and a level-2 enemy fight to the end: the enemy walks in and hurts the hero, then
 * falls to repeated attacks. It is then removed from the field and destroyed, and an EnemyKiller
 * event is recorded.
 */
using UnityEngine;
using Xunit;

namespace Tests.Battle
{
    public class EnemyTests : BattleTest
    {
        [Fact]
        public void EnemyWalksInHitsTheHeroOnItsAttackKeyAndDiesToTheHeroDroppingAndReporting()
        {
            Listen("EnemyKiller");
            var sword = Hero<SwordHero>(0, -1f, -1f, ai: false);
            var enemy = Enemy<MonsterLight1>("Enemy/0", 3f, 0f, level: 2);
            Run(0.1f);
            // Level 2: 300 + 20 health, 40 + 4 attack.
            Assert.Equal(320f, enemy.hpMaxEnemy);
            Run(4f);
            // A gap of 0.4 or less in y shows that the enemy lined up with the hero's row before
            // attacking.
            Assert.True(Mathf.Abs(enemy.transform.position.y - sword.transform.position.y) <= 0.4f);
            Assert.True(sword.curHealth < sword.hpMax);
            int hits = 0;
            // The hero attacks every 0.2 s for at most 60 tries (12 s), so a fight that never ends
            // fails the next assertion instead of looping.
            while (!enemy.isDeath && hits++ < 60)
            {
                sword.OnclickAttack();
                Run(0.2f);
            }
            Assert.True(enemy.isDeath);
            Run(1f);
            Assert.Empty(GameManager.AllEnemies);
            Assert.True(enemy == null);
            Assert.Contains(Events, e => (string)e[0] == "EnemyKiller" && (int)e[1] == 0);
        }
    }
}
