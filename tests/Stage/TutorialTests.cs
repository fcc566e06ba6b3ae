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
        /// A new player's first battle (stage -1, tutorial step 0): move, attack the ghost, two heroes
        /// join and walk on to the worm boss, whose line holds the fight until tapped; the team loses
        /// the scripted fight, wakes alone at level 1 with tutorial step 1, and the last line's tap
        /// goes back to the menu.
        /// </summary>
        [Fact]
        public void TheTutorialBattleIsLostByScriptAndGoesOnToTheMap()
        {
            GameManager.Tutorial = 0;
            GameManager.TutorialNoSave = 0;
            GameManager.stage = StageType.Tutorial;
            GameManager.indexLoading = 1;
            SceneManager.LoadScene("Loading");
            for (int i = 0; i < 5 && Hud == null; i++) EngineLoop.Step();
            EngineLoop.Step();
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
        }
    }
}
