using UnityEngine;
using Xunit;

namespace Tests.Battle
{
    public class HeroTests : BattleTest
    {
        /// <summary>Each hero under its AI, skills 1 to 3 learned, against two enemies.</summary>
        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        [InlineData(4)]
        public void EachHeroFindsItsTargetsUsesItsSkillsAndKillsThem(int id)
        {
            Listen("EnemyKiller");
            Listen("UseSkill");
            // Battle slot 0 gets the hero under test.
            GameManager.heroesBattle[0] = id;
            HeroInfo info = DataController.GetHeroByID(id);
            // Learns skills 1 to 3 at level 1, so the UseSkill check below has skills to fire.
            info.lvlSk[0] = 1;
            info.lvlSk[1] = 1;
            info.lvlSk[2] = 1;
            var hero = Hero<PlayerController>(id, -3f, -1f);
            Enemy<MonsterLight1>("Enemy/0", 3f, 0f);
            Enemy<MonsterLight1>("Enemy/0", 4f, -2f);
            // At most 60 half-second steps, that is 30 game seconds.
            for (int i = 0; i < 60 && GameManager.AllEnemies.Count > 0; i++) Run(0.5f);
            Assert.Empty(GameManager.AllEnemies);
            Assert.False(hero.isDeath);
            // Exactly two kills, both credited to this hero's id.
            Assert.Equal(2, Events.FindAll(e => (string)e[0] == "EnemyKiller" && (int)e[1] == id).Count);
            Assert.Contains(Events, e => (string)e[0] == "UseSkill");
        }
    }
}
