using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.Stage
{
    public class TutorialTests : StageTest
    {
        T Shown<T>() where T : Component => Hud.pointMid.GetComponentsInChildren<T>().LastOrDefault();

        /// <summary>
        /// A new game (tutorial step 0, normal difficulty) starts: Loading goes on to the tutorial
        /// battle (stage -1). Move, attack the ghost, two heroes join and walk on to the worm boss,
        /// whose line holds the fight until tapped; the team loses the scripted fight, wakes alone
        /// at level 1 with tutorial step 1, and the last line's tap goes through Loading to the
        /// menu, which opens the map screen for step 1 (SelectMapTests plays that step).
        /// </summary>
        [Fact]
        public void ANewGameStartsWithTheTutorialBattleLostByScriptThenGoesOnToTheMap()
        {
            GameManager.Tutorial = 0;
            GameManager.TutorialNoSave = 0;
            // The difficulty is shared static state that other tests leave set (TestGame's test
            // mode sets 84, which makes the tutorial's level-10 ghosts outlast and kill the hero).
            GameManager.key_EasyHardHelll = 0;
            GameManager.indexLoading = 0;
            SceneManager.LoadScene("Loading");
            for (int i = 0; i < 5 && Hud == null; i++) EngineLoop.Step();
            EngineLoop.Step();
            Assert.Equal(new[] { "Loading", "GamePlay" }, Scenes);
            Assert.Equal(StageType.Tutorial, (int)GameManager.stage);
            Assert.Single(GameManager.AllHeroes);
            Assert.Equal(10, GameManager.AllEnemies.Single().GetComponent<Ghost2>().lvEnemy);
            Assert.False(Hud.bgTimeBattle.activeSelf);
            Assert.False(Hud.btnSetting.activeSelf);
            Assert.Equal("Drag the joystick to move.", Shown<TutorialText>().text.text);

            Hud.PlayerMove(Vector2.right);
            RunUntil(() => false, 1);
            Hud.PlayerMove(Vector2.right);
            Hud.PlayerStop();
            Assert.Single(Hud.pointMid.GetComponentsInChildren<TutorialController>());
            Assert.Same(Hud.pointMid.GetComponentInChildren<TutorialController>().transform, Hud.BtnAttack.transform.parent);
            Assert.Equal("Tap the sword to attack.", Shown<TutorialText>().text.text);

            for (int i = 0; i < 500 && GameManager.AllHeroes.Count == 1; i++) { Hud.PlayerAttack(); EngineLoop.Step(1, 0.02f); }
            Assert.Equal(new[] { 0, 1, 2 }, GameManager.heroesBattle);
            RunUntil(() => Shown<TutorialTalking>() != null, 10);
            Assert.Equal("You dare wake me? Then sleep forever!", Shown<TutorialTalking>().text.text);
            Assert.Equal(6, GameManager.AllEnemies.Count);
            Assert.Single(GameManager.AllEnemies, e => e.GetComponent<BossSwamp>() != null);
            Assert.Equal(1, GameManager.isStop);
            RunUntil(() => false, 2);
            Assert.Equal(6, GameManager.AllEnemies.Count);

            Shown<TutorialTalking>().OnclickTalking();
            Assert.Equal(0, GameManager.isStop);
            EngineLoop.Step();
            RunUntil(() => Shown<TutorialTalking>() != null, 180);
            Assert.Empty(GameManager.AllHeroes);
            Assert.Equal(1, (int)GameManager.Tutorial);
            Assert.Equal(new[] { 0, -1, -1 }, GameManager.heroesBattle);
            Assert.Equal(new[] { 1, 0 }, new[] { (int)GameManager.levelHero[0], (int)GameManager.levelHero[1] });
            Assert.Null(Panel<SystemLoseController>());
            Assert.Equal(2, GameManager.isStop);
            Assert.Equal("Sword(Clone)", Hud._cam1.CameraTargets[0].TargetTransform.name);
            Assert.DoesNotContain(GameManager.AllEnemies, e => e != null);

            Shown<TutorialTalking>().OnclickTalking();
            EngineLoop.Step(3);
            Assert.Equal(new[] { "Loading", "GamePlay", "Loading", "Main" }, Scenes);
            MainController main = Tests.Menu.MenuUi.Main(new GameObject("Canvas").transform);
            EngineLoop.Step();
            Assert.True(main.selectMap.activeSelf);
        }
    }
}
