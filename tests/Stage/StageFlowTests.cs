/*
 * Plays whole stages through the StageTest helpers: Play starts a stage, then the engine is
 * stepped until a panel or count appears, and waves, rewards, saves and scene loads are checked.
 * One test wins stage 1 over its waves; the other loses the stage shown as Stage 2 and replays it
 * from the lose panel, first without energy and then with it.
 */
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
            // The first sighting of a monster opens the NewMonster panel with time stopped, so it
            // is closed before waiting for the wave to end.
            RunUntil(() => Panel<NewMonster>() != null, 3);
            Assert.Equal(0, Time.timeScale);
            Panel<NewMonster>().OnclickClose();
            RunUntil(() => Hud.LetGo.activeSelf, 60);
            // While LetGo shows, one wave is counted; EndWaitNextWave ends that wait and the next
            // enemies appear.
            Assert.Equal(1, Spawner.countWave);
            Hud.EndWaitNextWave();
            RunUntil(() => GameManager.AllEnemies.Count > 0, 10);
            Assert.False(Hud.LetGo.activeSelf);
            // The team walked to its places on the scrolled land: the leader at 0, the other behind.
            Assert.Equal(new[] { 0f, -1f }, Heroes.Select(h => Mathf.Round(h.transform.localPosition.x)));
            RunUntil(() => Panel<SystemWinController>() != null, 120);
            var win = Panel<SystemWinController>();
            Assert.NotNull(win);
            Assert.Equal(2, Spawner.countWave);
            // One more step lets the win panel's pay and save land before they are read.
            EngineLoop.Step();
            Assert.Equal(1, (int)GameManager.key_stageEasy);
            Assert.Equal(3, (int)GameManager.key_starEasy[0]);
            // The coin total is 100 more than the coins collected during the stage.
            Assert.Equal(100 + (int)GameManager.coinStage, (int)GameManager.totalCoin);
            Assert.Contains("Game saved", Log);
        }
    

        /// <summary>A lone level-1 hero left standing (no auto mode) against level-8 monsters dies: the lose panel, nothing opened; replay needs the stage's energy.</summary>
        [Fact]
        public void TheLastHerosDeathLosesAndTheLosePanelReplaysTheStage()
        {
            // Records the events sent to MissionSystem into Events, checked after the loss.
            Listen("MissionSystem");
            GameManager.key_stageEasy = 1;
            Play(1, 0, 0);
            // Monster 0 is listed as already met, so no NewMonster panel waits to be closed.
            DataController.ListNewMonster.Add(0);
            RunUntil(() => Panel<SystemLoseController>() != null, 120);
            EngineLoop.Step();
            Assert.Empty(GameManager.AllHeroes);
            Assert.True(GameManager.isLose);
            Assert.Equal("Stage 2", Panel<SystemLoseController>().textStage.text);
            Assert.Contains(Events, e => (int)e[0] == 45);
            // A loss leaves the stage progress at 1.
            Assert.Equal(1, (int)GameManager.key_stageEasy);
            Assert.Null(Panel<SystemWinController>());
            Assert.Contains("Game saved", Log);
            // With no energy, replay only shows a notification and loads no scene.
            Panel<SystemLoseController>().OnclickReplay();
            EngineLoop.Step(3);
            Assert.Contains("Notification: Not enough energy", Log);
            Assert.Equal(2, Scenes.Count);
            DataController.GetHeroByID(0).energy = 3;
            Panel<SystemLoseController>().OnclickReplay();
            EngineLoop.Step(3);
            // A replay spends one energy, 3 down to 2, and goes through Loading again.
            Assert.Equal(2, DataController.GetHeroByID(0).energy);
            Assert.Equal(new[] { "Loading", "GamePlay", "Loading", "GamePlay" }, Scenes);
        }
    }
}
