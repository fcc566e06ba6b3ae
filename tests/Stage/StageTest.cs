using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Tests.Stage
{
    /// <summary>
    /// A campaign stage started as the stage window starts it: the window sets the stage and the
    /// difficulty and loads "Loading", which goes on to "GamePlay". The scenes are built as the
    /// engine loads them: GamePlay's two roots, the HUD (UIGamePlayController, its widgets under
    /// it) and the spawner (SpawnEnemyController), each pointing at the other.
    /// </summary>
    public abstract class StageTest : EngineTest
    {
        /// <summary>
        /// Hud and Spawner stay null until BuildGamePlay runs; Play polls Hud to tell that GamePlay
        /// has loaded.
        /// </summary>
        protected UIGamePlayController Hud;
        protected SpawnEnemyController Spawner;
        protected readonly List<string> Scenes = new List<string>();
        /// <summary>
        /// Each entry holds one event's data and data2, in the order the events arrive.
        /// </summary>
        protected readonly List<object[]> Events = new List<object[]>();
        /// <summary>
        /// The exact delegate instances are kept so that Dispose can remove the same ones it
        /// registered.
        /// </summary>
        readonly List<(string, Action<EventParam>)> listeners = new List<(string, Action<EventParam>)>();

        /// <summary>Records the named event's values.</summary>
        protected void Listen(string name)
        {
            Action<EventParam> l = p => Events.Add(new[] { p.data, p.data2 });
            EventManager.RegisterListener(name, l);
            listeners.Add((name, l));
        }

        protected StageTest()
        {
            // The base constructor runs first and seeds 12345, so this seed of 7 is the one the
            // stage runs with.
            UnityEngine.Random.InitState(7);
            DataController.LoadData();
            GameManager.Tutorial = 8;
            // -1 marks an empty team slot, as Play also uses it: only hero 0 fights unless a test
            // changes this.
            GameManager.heroesBattle = new[] { 0, -1, -1 };
            GameManager.key_stageEasy = 0;
            GameManager.key_starEasy[0] = 0;
            GameManager.totalCoin = 0;
            GameManager._saveDayDoubleGold = 0;
            for (int i = 0; i < 5; i++) GameManager.levelHero[i] = 1;
            // From here on, every scene load in the test goes through Load instead of a real
            // scene.
            SceneManager.SceneLoader = Load;
        }

        /// <summary>The player opens map 0's stage window, picks the difficulty and the stage; the game loads it.</summary>
        protected void Play(int stage, int difficulty, params int[] team)
        {
            // A team of one, such as {0}, becomes {0, -1, -1}; entries past the third are ignored.
            for (int i = 0; i < 3; i++) GameManager.heroesBattle[i] = i < team.Length ? team[i] : -1;
            var window = new GameObject("WindowStage").AddComponent<WindowStageController>();
            window.btnStage = new Button[0];
            // One frame first, so the window's start-up code runs before the clicks.
            EngineLoop.Step();
            window.OnclickDifficult(difficulty);
            window.OnclickStage(stage);
            // Waits at most five frames for Loading to hand over to GamePlay and stops once Hud is
            // set; if GamePlay never loads, Hud stays null with no failure here.
            for (int i = 0; i < 5 && Hud == null; i++) EngineLoop.Step();
            EngineLoop.Step();
        }

        void Load(string scene)
        {
            Scenes.Add(scene);
            // Only Loading and GamePlay get objects; any other scene, such as Main, is just
            // recorded.
            if (scene == "Loading") new GameObject("Loading").AddComponent<LoadingController>();
            if (scene == "GamePlay") BuildGamePlay();
        }

        void BuildGamePlay()
        {
            var canvas = new GameObject("GamePlay", typeof(RectTransform));
            // Kept inactive so the HUD's and the spawner's start-up code waits until the links and
            // widgets below are in place.
            canvas.SetActive(false);
            Hud = canvas.AddComponent<UIGamePlayController>();
            var spawner = new GameObject("SpawnEnemy");
            spawner.SetActive(false);
            Spawner = spawner.AddComponent<SpawnEnemyController>();
            Spawner._UIGamePlay = Hud;
            Hud._SpawnEnemy = Spawner;
            foreach (FieldInfo f in typeof(UIGamePlayController).GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type t = f.FieldType;
                // Fields that are already set are kept, but an empty array counts as unset and is
                // filled.
                if (f.GetValue(Hud) != null && !(f.GetValue(Hud) is Array a && a.Length == 0)) continue;
                if (t.IsArray && typeof(Sprite).IsAssignableFrom(t.GetElementType()))
                    f.SetValue(Hud, Enumerable.Range(0, 5).Select(i => new Sprite()).ToArray());
                else if (t.IsArray)
                {
                    Array items = Array.CreateInstance(t.GetElementType(), 3);
                    // Each element is a widget named after the field plus its index, for example
                    // iconSkills0 to iconSkills2; fields that are not arrays, components or
                    // GameObjects are left as they are.
                    for (int i = 0; i < 3; i++) items.SetValue(Widget(t.GetElementType(), f.Name + i, canvas.transform), i);
                    f.SetValue(Hud, items);
                }
                else if (typeof(Component).IsAssignableFrom(t) || t == typeof(GameObject))
                    f.SetValue(Hud, Widget(t, f.Name, canvas.transform));
            }
            // Widget only adds the declared component, so the extra components the HUD expects on
            // these objects are added here.
            foreach (GameObject icon in Hud.iconSkills) { icon.AddComponent<Image>(); icon.AddComponent<Button>(); }
            Hud.HandMove.AddComponent<Image>();
            Hud.bgTutorial.AddComponent<Image>();
            // The mission box gets three text lines, one for each of the stage's three missions.
            Hud._MissionGP.AddComponent<TextMissionGamePlay>().textDesMission = Enumerable.Range(0, 3).Select(i => (Text)Widget(typeof(Text), "Mission" + i, Hud._MissionGP.transform)).ToArray();
            Hud._MissionGP.AddComponent<UIMissionChallenge>();
            Hud.LetGo.SetActive(false);
            var shake = Hud._cam1.gameObject.AddComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake>();
            // Two shake presets and one camera target are supplied because a bare component comes
            // without them.
            for (int i = 0; i < 2; i++) shake.ShakePresets.Add(ScriptableObject.CreateInstance<Com.LuisPedroFonseca.ProCamera2D.ShakePreset>());
            Hud._cam1.CameraTargets.Add(new Com.LuisPedroFonseca.ProCamera2D.CameraTarget());
            // The HUD is activated before the spawner.
            canvas.SetActive(true);
            spawner.SetActive(true);
        }

        static object Widget(Type type, string name, Transform parent)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            // A GameObject field gets the new object itself; a Transform or RectTransform field
            // gets its RectTransform.
            if (type == typeof(GameObject)) return go;
            if (type == typeof(Transform) || type == typeof(RectTransform)) return go.transform;
            // A Button also gets an Image, so it has a graphic.
            if (type == typeof(Button)) go.AddComponent<Image>();
            return go.AddComponent(type);
        }

        protected PlayerController[] Heroes => GameManager.AllHeroes.Select(h => h.GetComponent<PlayerController>()).ToArray();

        /// <summary>Steps 0.02 s frames until the condition holds or the game time runs out.</summary>
        protected static void RunUntil(Func<bool> done, float seconds)
        {
            // Runs at most seconds / 0.02 frames, for example 75 frames for 1.5 s, and checks the
            // condition before each frame; it does not fail when time runs out, so a condition of
            // () => false simply advances that much game time.
            for (int i = 0; i < seconds / 0.02f && !done(); i++) EngineLoop.Step(1, 0.02f);
        }

        /// <summary>
        /// Returns null when no such panel is open under pointMid.
        /// </summary>
        protected T Panel<T>() where T : Component => Hud.pointMid.GetComponentInChildren<T>();

        public override void Dispose()
        {
            SceneManager.SceneLoader = null;
            foreach (var (n, l) in listeners) EventManager.RemoveListener(n, l);
            // Log entries read as "Exception: …" or "Error: …" because OnLog prefixes every entry
            // that is not a plain log with its type.
            string[] errors = Log.FindAll(l => l.StartsWith("Exception") || l.StartsWith("Error")).ToArray();
            base.Dispose();
            // The assertion comes after base.Dispose, so the engine is cleared and the temp folder
            // removed even when it fails.
            Xunit.Assert.Empty(errors);
        }
    }
}
