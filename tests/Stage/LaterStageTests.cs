/*
 * Two stage tests load a stage through Play and inspect the HUD texts, the spawned enemies and the
 * spawner's wave count. Enemies rebuilds its EnemyController array from GameManager.AllEnemies on
 * every read.
 */
using System.Linq;
using Xunit;

namespace Tests.Stage
{
    public class LaterStageTests : StageTest
    {
        EnemyController[] Enemies => GameManager.AllEnemies.Select(e => e.GetComponent<EnemyController>()).ToArray();

        /// <summary>Stage 30 (the HUD's "Stage 31", on the third map): its banner, background and swamp monsters.</summary>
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

        /// <summary>Stage 5 the first time: the hero clears the waves, and the last brings enemy 100, a bowman.</summary>
        [Fact]
        public void StageFivesLastWaveBringsTheEnemyBowman()
        {
            GameManager.key_stageEasy = 5;
            Play(5, 0, 0);
            PlayerController hero = Heroes[0];
            // Each pass closes the new-monster panel if it is open, hits every enemy for 100000
            // and lets 0.1 s run. The 600 passes cap the loop at 60 s of game time, and it ends
            // early once enemy 100 appears.
            for (int i = 0; i < 600 && !Enemies.Any(e => e.typeEnemy == 100); i++)
            {
                if (Panel<NewMonster>() != null) Panel<NewMonster>().OnclickClose();
                foreach (EnemyController e in Enemies) e.get_hitPlayer(100000, hero, 0, false, 0f, false, 0f, false, 0);
                RunUntil(() => false, 0.1f);
            }
            Assert.Equal(2, Spawner.countWave);
            Assert.Contains(Enemies, e => e.typeEnemy == 100 && e is BowEnemy);
        }
    }
}
