using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests.Stage
{
    public class LaterStageTests : StageTest
    {
        EnemyController[] Enemies => GameManager.AllEnemies.Select(e => e.GetComponent<EnemyController>()).ToArray();

        /// <summary>Stage 31, the third map's seventh: its banner, background and swamp monsters.</summary>
        [Fact]
        public void AStageOfALaterMapStartsWithItsOwnMonsters()
        {
            GameManager.key_stageEasy = 30;
            Play(30, 0, 0);
            Assert.Equal("Ennutrop Kingdom", Hud.TextNameMap.text);
            Assert.Equal("Stage 31", Hud.TextStage.text);
            Assert.Equal("Bg24(Clone)", Hud.pointBG.GetChild(0).name);
            RunUntil(() => GameManager.AllEnemies.Count > 0, 5);
            Assert.Equal(3, GameManager.AllEnemies.Count);
            Assert.All(Enemies, e => Assert.InRange(e.typeEnemy, 10, 14));
            Assert.All(Enemies, e => Assert.Equal(37, e.lvEnemy));
        }

        /// <summary>Stage 6 the first time: the hero clears the waves, and the last brings the enemy bowman.</summary>
        [Fact]
        public void StageSixsLastWaveBringsTheEnemyBowman()
        {
            GameManager.key_stageEasy = 5;
            DataController.ListNewMonster.AddRange(new[] { 0, 1 });
            Play(5, 0, 0);
            PlayerController hero = Heroes[0];
            for (int i = 0; i < 60 && !Enemies.Any(e => e.typeEnemy == 100); i++)
            {
                foreach (EnemyController e in Enemies) e.get_hitPlayer(100000, hero, 0, false, 0f, false, 0f, false, 0);
                RunUntil(() => false, 1);
            }
            Assert.Equal(2, Spawner.countWave);
            Assert.Contains(Enemies, e => e.typeEnemy == 100 && e is BowEnemy);
        }
    }
}
