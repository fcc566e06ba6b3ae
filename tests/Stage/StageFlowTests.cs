using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests.Stage
{
    public class StageFlowTests : StageTest
    {
        /// <summary>Stage 1 on normal with two heroes: three waves, the team walks on between them, the win panel pays and saves.</summary>
        [Fact]
        public void AStageIsPlayedWaveByWaveToTheWinPanel()
        {
            Play(0, 0, 0, 1);
            Hud.OnclickAutoMode();
            Assert.Equal(new[] { "Loading", "GamePlay" }, Scenes);
            Assert.Equal(2, GameManager.AllHeroes.Count);
            Assert.Equal("Stage 1", Hud.TextStage.text);
            RunUntil(() => GameManager.AllEnemies.Count > 0, 5);
            Assert.Single(GameManager.AllEnemies);
            RunUntil(() => Panel<NewMonster>() != null, 3);
            Assert.Equal(0, Time.timeScale);
            Panel<NewMonster>().OnclickClose();
            RunUntil(() => Hud.LetGo.activeSelf, 60);
            Assert.Equal(1, Spawner.countWave);
            Hud.EndWaitNextWave();
            RunUntil(() => GameManager.AllEnemies.Count > 0, 10);
            Assert.False(Hud.LetGo.activeSelf);
            RunUntil(() => Panel<SystemWinController>() != null, 120);
            var win = Panel<SystemWinController>();
            Assert.NotNull(win);
            Assert.Equal(2, Spawner.countWave);
            EngineLoop.Step();
            Assert.Equal(1, (int)GameManager.key_stageEasy);
            Assert.Equal(100 + (int)GameManager.coinStage, (int)GameManager.totalCoin);
            Assert.Contains("Game saved", Log);
        }
    }
}
