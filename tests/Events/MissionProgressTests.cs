using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.Events
{
    public class MissionProgressTests : EngineTest
    {
        readonly List<string> scenes = new List<string>();

        /// <summary>
        /// A new game starts at the Loading scene (its first start in the program counts mission
        /// progress from then on) and goes on to the stage.
        /// </summary>
        public MissionProgressTests()
        {
            SceneManager.SceneLoader = scenes.Add;
            GameManager.indexLoading = 1;
            new GameObject("Loading").AddComponent<LoadingController>();
            EngineLoop.Step();
            DataController.LoadData();
        }

        public override void Dispose()
        {
            SceneManager.SceneLoader = null;
            base.Dispose();
        }

        static float Progress(List<MissionMain> missions, int id) => missions.Find(m => m.idMission == id).progress;

        [Fact]
        public void TheLeaderKillingAMonsterAdvancesItsMissionAndTheDailyKillCount()
        {
            Assert.Equal(new[] { "GamePlay" }, scenes);
            var hud = new GameObject("HUD");
            hud.SetActive(false);
            var ui = hud.AddComponent<UIGamePlayController>();
            ui.Land = new GameObject("Land").transform;
            ui.BtnBlink = new GameObject("Blink").AddComponent<UnityEngine.UI.Image>();
            Random.InitState(7);
            (GameManager.Tutorial, GameManager.stage, GameManager.key_EasyHardHelll, GameManager.heroesBattle) = (8, 3, 0, new[] { 0, -1, -1 });
            (GameManager.isStop, GameManager.isLose, GameManager.NextWave, GameManager.levelHero[0]) = (0, false, false, 1);
            GameManager.AllHeroes.Clear();
            GameManager.AllEnemies.Clear();
            var sword = ((GameObject)Object.Instantiate(Resources.Load("PlayerGP/0"), new Vector3(-1, -1, 0), Quaternion.identity)).GetComponent<SwordHero>();
            (sword.isPlayerCom, sword._UIGamePlay) = (false, ui);
            GameManager.AllHeroes.Add(sword.gameObject);
            var enemy = ((GameObject)Object.Instantiate(Resources.Load("Enemy/0"), new Vector3(0.5f, -1, 0), Quaternion.identity)).GetComponent<EnemyController>();
            GameManager.AllEnemies.Add(enemy.gameObject);

            for (int hits = 0; !enemy.isDeath && hits < 60; hits++)
            {
                sword.OnclickAttack();
                EngineLoop.Step(10, 0.02f);
            }
            Assert.True(enemy.isDeath);
            Assert.Equal(1f, DataController.ListMissionSystem[0].progress);
            Assert.Equal(1f, Progress(DataController.ListMissionDaily, 1001));
            Assert.Equal(0f, Progress(DataController.ListMissionDaily, 1002));
        }
    }
}
