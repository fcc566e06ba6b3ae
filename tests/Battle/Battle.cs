/*
 * Builds a small battle for the tests. The constructor makes an inactive HUD object with its
 * controller, land, blink image and three currency texts, seeds Random, loads the game data and
 * resets the static GameManager fields an earlier test could have changed. Hero and Enemy spawn
 * prefabs from Resources and register them in GameManager's hero and enemy lists. Listen records
 * event payloads. Dispose unregisters those listeners and fails the test if the log holds any
 * exception or error line.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tests.Battle
{
    /// <summary>
    /// A small campaign battle: heroes and enemies placed from their prefabs the way the stage HUD
    /// and the spawner place them. The HUD (issue 8) is there but not started: an inactive
    /// UIGamePlayController with the land and the blink button, which keeps the skill cooldowns.
    /// </summary>
    public abstract class BattleTest : EngineTest
    {
        /// <summary>
        /// Each entry is { event name, data, data2 }, in the order the events were raised.
        /// </summary>
        protected readonly List<object[]> Events = new List<object[]>();
        /// <summary>
        /// Kept so Dispose can remove every listener, since EventManager is static and a listener
        /// left registered would outlive this test.
        /// </summary>
        readonly List<(string, System.Action<EventParam>)> listeners = new List<(string, System.Action<EventParam>)>();

        protected readonly UIGamePlayController Hud;

        protected BattleTest()
        {
            var hud = new GameObject("HUD");
            hud.SetActive(false);
            Hud = hud.AddComponent<UIGamePlayController>();
            Hud.Land = new GameObject("Land").transform;
            Hud.BtnBlink = new GameObject("Blink").AddComponent<UnityEngine.UI.Image>();
            Hud.textGoldGemSoul = new[] { new GameObject("Gold").AddComponent<UnityEngine.UI.Text>(), new GameObject("Gem").AddComponent<UnityEngine.UI.Text>(), new GameObject("Soul").AddComponent<UnityEngine.UI.Text>() };
            // A fixed seed makes spawn and AI choices repeat from run to run.
            Random.InitState(7);
            DataController.LoadData();
            GameManager.Tutorial = 8;
            GameManager.stage = 3;
            GameManager.key_EasyHardHelll = 0;
            GameManager.isLose = false;
            GameManager.NextWave = false;
            GameManager.isStop = 0;
            // Resetting these statics is needed because GameManager keeps them between tests.
            GameManager.heroesBattle = new[] { 0, -1, -1 };
            GameManager.AllHeroes.Clear();
            GameManager.AllEnemies.Clear();
            for (int i = 0; i < 5; i++) GameManager.levelHero[i] = 1;
        }

        /// <summary>The HUD parts a lost stage hides (a hero's death may end the battle).</summary>
        protected void HudCanLose()
        {
            Hud.ImageAutoMode = new GameObject("Auto").AddComponent<UnityEngine.UI.Image>();
            Hud.btnSetting = new GameObject("Setting");
            Hud.BtnMission = new GameObject("Mission").AddComponent<UnityEngine.UI.Button>();
        }

        /// <summary>Records the named event's values.</summary>
        protected void Listen(string name)
        {
            System.Action<EventParam> l = p => Events.Add(new[] { name, p.data, p.data2 });
            EventManager.RegisterListener(name, l);
            listeners.Add((name, l));
        }

        protected T Hero<T>(int id, float x, float y, bool ai = true) where T : PlayerController
        {
            // The prefab path is "PlayerGP/" plus the id, so id 3 loads "PlayerGP/3".
            var go = (GameObject)Object.Instantiate(Resources.Load("PlayerGP/" + id), new Vector3(x, y, 0), Quaternion.identity);
            go.GetComponent<PlayerController>().isPlayerCom = ai;
            go.GetComponent<PlayerController>()._UIGamePlay = Hud;
            // Set before the hero is added to AllHeroes, so idPos is its index there: the first
            // hero gets 0 and the second gets 1.
            go.GetComponent<PlayerController>().idPos = GameManager.AllHeroes.Count;
            go.transform.SetParent(Hud.Land);
            GameManager.AllHeroes.Add(go);
            return go.GetComponent<T>();
        }

        protected static T Enemy<T>(string path, float x, float y, int level = 1) where T : EnemyController
        {
            var go = (GameObject)Object.Instantiate(Resources.Load(path), new Vector3(x, y, 0), Quaternion.identity);
            // Set right after Instantiate, before the next engine step.
            go.GetComponent<EnemyController>().lvEnemy = level;
            GameManager.AllEnemies.Add(go);
            return go.GetComponent<T>();
        }

        /// <summary>Steps the battle in 0.02 s frames.</summary>
        protected static void Run(float seconds) => EngineLoop.Step(Mathf.RoundToInt(seconds / 0.02f), 0.02f);

        public override void Dispose()
        {
            foreach (var (n, l) in listeners) EventManager.RemoveListener(n, l);
            // The errors are collected before base.Dispose and asserted after it, so a failing
            // assertion still lets the base cleanup run.
            string[] errors = Log.FindAll(l => l.StartsWith("Exception") || l.StartsWith("Error")).ToArray();
            base.Dispose();
            Xunit.Assert.Empty(errors);
        }
    }
}
