/*
 * Drives the map-selection screen through the engine loop. Open builds the screen's object tree
 * inactive, wires the controller, seven map buttons, the island and a detached stage-window
 * template, then activates it. Seconds advances time in 0.1 s ticks. Scene requests are captured
 * in the scenes list through SceneManager.SceneLoader, so each test can check which scenes the
 * screen asked for. The constructor resets GameManager progress, and each test sets stage keys and
 * unlock counters before Open, because the screen reads them at startup.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Tests.Menu.MenuUi;

namespace Tests.Menu
{
    public class SelectMapTests : EngineTest
    {
        /// <summary>
        /// Names passed to SceneManager.SceneLoader, in request order; tests compare the whole list
        /// against the expected sequence.
        /// </summary>
        readonly List<string> scenes = new List<string>();
        /// <summary>
        /// Open assigns this before any map is built, because Map copies it into each map's
        /// _selectMap.
        /// </summary>
        SelectMapController select;
        GameObject[] maps;
        GameObject island;
        /// <summary>
        /// Open also assigns this ahead of the maps, since Map hands it to each map; the island is
        /// reparented here while its unlock plays.
        /// </summary>
        Transform pointTop;

        public SelectMapTests()
        {
            // Every load request appends to scenes, and Dispose clears the hook so it no longer
            // points at this instance's list.
            SceneManager.SceneLoader = scenes.Add;
            GameManager.Tutorial = EnumThing.TutorialSweetDream.Tutorial_8;
            // All hero levels are zeroed and only hero 0 is raised to 1; the first test raises
            // hero 1 as well.
            Fill(GameManager.levelHero, (ObscuredInt)0);
            GameManager.levelHero[0] = 1;
            // The first test expects the window to replace this -1 with the chosen stage, 15.
            GameManager.indexPickStage = -1;
            // Difficulty 0 is the one whose key, key_stageEasy, the tests set; the window test
            // switches to hard itself.
            GameManager.key_EasyHardHelll = 0;
            Ads();
        }

        public override void Dispose()
        {
            SceneManager.SceneLoader = null;
            base.Dispose();
        }

        /// <summary>
        /// Creates a Spine graphic that loads its data asset from Resources at
        /// Spine/&lt;data&gt;_SkeletonData and starts looping idle. Clip later reads the track-0
        /// animation to see whether a map has moved on from idle.
        /// </summary>
        static SkeletonGraphic Skeleton(string name, string data, Transform parent)
        {
            var graphic = Ui<SkeletonGraphic>(name, parent);
            graphic.skeletonDataAsset = Resources.Load<SkeletonDataAsset>("Spine/" + data + "_SkeletonData");
            graphic.startingAnimation = "idle";
            graphic.startingLoop = true;
            return graphic;
        }

        /// <summary>
        /// Builds one map entry under the scroll content: a button, the map controller of type T,
        /// its two skeletons and name panels, and links back to the screen. pointParent is the
        /// scroll content itself, which is where the island returns after its unlock.
        /// </summary>
        GameObject Map<T>(string name, Transform content) where T : MapController
        {
            GameObject go = Panel(name, content);
            go.AddComponent<Button>();
            T map = go.AddComponent<T>();
            map.skeletonMap = Skeleton("Map", "Map", go.transform);
            map.skeletonCuon = Skeleton("Scroll", "MapScroll", go.transform);
            map.NameMap = Panel("Name", go.transform);
            map.NameMapCuon = Panel("NameScroll", go.transform);
            map.pointParent = content;
            map.pointTop = pointTop;
            map._selectMap = select;
            return go;
        }

        /// <summary>The map screen: seven maps and the island in a scroll view, and the stage window prefab.</summary>
        void Open()
        {
            // The root stays inactive while its fields are filled, so the controllers start only
            // at SetActive(true) at the end, with every reference in place.
            GameObject root = Panel("SelectMap", Panel("Canvas", null).transform);
            root.SetActive(false);
            select = root.AddComponent<SelectMapController>();
            select.pointParent = Panel("PointParent", root.transform).transform;
            select.pointTut = Panel("PointTut", root.transform).transform;
            select.btnBack = Panel("Back", root.transform);
            select.nameSoulDream = Panel("NameSoulDream", root.transform);
            select.scrollMap = Ui<ScrollRect>("Scroll", root.transform);
            pointTop = Panel("PointTop", root.transform).transform;
            Transform content = select.scrollMap.transform;
            maps = new GameObject[7];
            // maps[i] is named Map<i>, and select.map keeps the same order, so indexes in the
            // assertions and in OnclickMap refer to the same map.
            for (int i = 0; i < 7; i++) maps[i] = Map<MapController>("Map" + i, content);
            select.map = maps;
            island = Map<MapFreemanIsland>("FreemanIsland", content);
            select.mapFreemanIsland = island;
            // The window is a detached, inactive template; the copy the screen opens is looked up
            // under pointParent with GetComponentInChildren.
            GameObject window = Panel("WindowStage", null);
            window.SetActive(false);
            // There are twelve stage buttons per map, and the stage numbers asserted later fit map
            // × 12 + button: map 1, button 3 gives 15.
            window.AddComponent<WindowStageController>().btnStage = Many<Button>(12, "Stage", window.transform);
            select.WindowStage = window;
            root.SetActive(true);
        }

        /// <summary>
        /// Rounds the span to whole 0.1 s steps: 3 s runs 30 steps and 1.8 s runs 18.
        /// </summary>
        static void Seconds(float s) => EngineLoop.Step(Mathf.RoundToInt(s / 0.1f), 0.1f);

        static string Clip(GameObject map) => map.GetComponent<MapController>().skeletonMap.AnimationState.GetCurrent(0).Animation.Name;

        [Fact]
        public void MapsOpenByProgressAndTheWindowStartsTheChosenStage()
        {
            GameManager.key_stageEasy = 30;
            GameManager.key_mapExtension = 1;
            GameManager.key_UnlockMap = 2;
            GameManager.levelHero[1] = 1;
            Open();
            Seconds(0.1f);
            Assert.DoesNotContain(Log, l => l.StartsWith("Exception"));

            // With key_UnlockMap 2, maps 0–2 are clickable. Opening advances the counter to 3 and
            // holds the scroll fixed at 0.34 while map 2 unlocks.
            Assert.Equal(new[] { true, true, true, false, false, false, false }, System.Array.ConvertAll(maps, m => m.GetComponent<Button>().interactable));
            Assert.Equal(0.34f, select.scrollMap.verticalNormalizedPosition);
            Assert.False(select.scrollMap.vertical);
            Assert.Equal(3, (int)GameManager.key_UnlockMap);

            // Map 2 idles a second, then plays its unlock; when it ends the view scrolls again.
            Seconds(3f);
            Assert.Equal("idle2", Clip(maps[2]));
            Assert.True(maps[2].GetComponent<MapController>().NameMap.activeSelf);
            Assert.True(select.scrollMap.vertical);

            select.OnclickMap(1);
            Seconds(0.1f);
            var window = select.pointParent.GetComponentInChildren<WindowStageController>();
            Assert.Equal(1, window.idMap);
            window.OnclickStage(3);
            Seconds(0.1f);

            // The values are global stage 15 (map 1, button 3), the same value kept as the picked
            // stage, difficulty still 0 and loading index 1; a single request for Loading follows.
            Assert.Equal(new[] { 15, 15, 0, 1 }, new[] { (int)GameManager.stage, GameManager.indexPickStage, (int)GameManager.key_EasyHardHelll, GameManager.indexLoading });
            Assert.Equal(new[] { "Loading" }, scenes);
        }

        [Fact]
        public void IslandUnlocksOnceThenBackGoesHomeAndIslandShowsNotice()
        {
            // Stage key 20 falls short of map 2's first stage (2 × 12 = 24), so map 2 stays locked
            // even though key_UnlockMap is 5.
            GameManager.key_stageEasy = 20;
            GameManager.key_mapExtension = 0;
            GameManager.key_UnlockMap = 5;
            Open();
            Seconds(0.1f);
            Assert.Equal(0.58f, select.scrollMap.verticalNormalizedPosition);
            // key_mapExtension moves from 0 to 1 at open, and that is the run in which the
            // island's unlock plays.
            Assert.Equal(1, (int)GameManager.key_mapExtension);
            Assert.False(maps[2].GetComponent<Button>().interactable);

            // Unlock starts after a second; between its start and end keys the island draws on top.
            Seconds(1.8f);
            // At 1.9 s, inside the unlock, the island sits under pointTop.
            Assert.Same(pointTop, island.transform.parent);
            // At 3.2 s the unlock has ended, and the island is back under the scroll content with
            // scrolling re-enabled.
            Seconds(1.3f);
            Assert.Same(select.scrollMap.transform, island.transform.parent);
            Assert.Equal("idle2", Clip(island));
            Assert.True(select.scrollMap.vertical);

            // The island click only posts a notice; Back then sets indexLoading to 0 and requests
            // Loading.
            select.OnclickFreemanIsland();
            select.OnclickBack();
            Seconds(0.1f);
            Assert.Contains("Notification: Coming in the next version.", Log);
            Assert.Equal(0, GameManager.indexLoading);
            Assert.Equal(new[] { "Loading" }, scenes);
        }

        /// <summary>
        /// Tutorial step 1 (after the tutorial battle): no way back, a hint; once the first kingdom
        /// has unlocked, the overlay lifts it above the next hint, and its tap clears the overlay
        /// and opens its stages.
        /// </summary>
        [Fact]
        public void AtTutorialStepOneTheFirstKingdomIsShownThroughTheOverlay()
        {
            GameManager.Tutorial = EnumThing.TutorialSweetDream.Tutorial_1;
            GameManager.key_stageEasy = 0;
            GameManager.key_mapExtension = 0;
            GameManager.key_UnlockMap = 0;
            Open();
            // The built button has no listener of its own, so map 0's click is wired to
            // OnclickMap(0) to check that the overlay reacts to a real button click.
            maps[0].GetComponent<Button>().onClick.AddListener(() => select.OnclickMap(0));
            Seconds(0.1f);
            Assert.False(select.btnBack.activeSelf);
            Assert.Equal("Your journey starts on the map.", select.pointParent.GetComponentInChildren<TutorialText>().text.text);

            // At 3.2 s the first kingdom has unlocked: map 0 and the hint's Condition are moved
            // under the overlay in pointTut, and the hand and the hint background are hidden.
            Seconds(3.1f);
            var overlay = select.pointTut.GetComponentInChildren<TutorialController>();
            Assert.Same(overlay.transform, maps[0].transform.parent);
            Assert.False(overlay.hand.activeSelf);
            TutorialText hint = select.pointParent.GetComponentInChildren<TutorialText>();
            Assert.Equal("Tap the first kingdom.", hint.text.text);
            Assert.Same(overlay.transform, hint.Condition.transform.parent);
            Assert.False(hint.ImageBGCondition.activeSelf);

            maps[0].GetComponent<Button>().onClick.Invoke();
            // The overlay image hides within the click itself, before any frame runs; the stage
            // window appears only after the next step.
            Assert.False(overlay.Image.gameObject.activeSelf);
            Seconds(0.1f);
            select.pointParent.GetComponentInChildren<WindowStageController>().OnclickStage(0);
            Seconds(0.1f);
            Assert.Equal(0, (int)GameManager.stage);
            Assert.Equal(new[] { "Loading" }, scenes);
        }

        [Fact]
        public void WindowRefusesStagesBeyondTheKeyOfItsDifficulty()
        {
            // Easy key 30 reaches button 6 of map 2 (24 + 6 = 30); button 7 would be stage 31.
            GameManager.key_stageEasy = 30;
            GameManager.key_stageHard = 5;
            GameManager.stage = 0;
            // The window is built alone under a canvas, with no map screen, and its own startup
            // sets the button states.
            GameObject go = Panel("WindowStage", Panel("Canvas", null).transform);
            var window = go.AddComponent<WindowStageController>();
            window.btnStage = Many<Button>(12, "Stage", go.transform);
            window.idMap = 2;
            Seconds(0.1f);
            Assert.True(window.btnStage[6].interactable);
            Assert.False(window.btnStage[7].interactable);

            // Stage 8 (32) is past the easy key, so this click is ignored. Under hard, key 5 is
            // below 24, so even button 0 is locked.
            window.OnclickStage(8);
            window.OnclickDifficult(GameManager.Difficult.hard);
            Assert.False(window.btnStage[0].interactable);
            window.OnclickStage(0);
            Seconds(0.1f);

            // The stage is unchanged and nothing was requested.
            Assert.Equal(0, (int)GameManager.stage);
            Assert.Empty(scenes);
        }
    }
}
