/*
 * Gives the mode-lobby tests a shared base. Each test instance gets a canvas, a hook that appends
 * requested scene names to Scenes, and a MissionEvent listener that appends each event's data to
 * Missions. The constructor loads game data and sets a common team, hero levels and tutorial
 * progress, and Dispose removes both hooks. Gold, DeadCity and WorldBoss build their lobby
 * inactive under the canvas, fill its fields including a team panel, then activate it; RunLoading
 * creates the Loading scene root once a lobby has asked for it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Tests.Menu.MenuUi;

namespace Tests.Modes
{
    /// <summary>
    /// The mode lobbies as the main scene holds them (a panel under the canvas with its team panel),
    /// the scenes they load recorded, and the mission events they fire.
    /// </summary>
    public abstract class LobbyTest : EngineTest
    {
        /// <summary>
        /// Scene names in request order; tests match the whole list, such as Loading followed by
        /// the mode's scene.
        /// </summary>
        protected readonly List<string> Scenes = new List<string>();
        /// <summary>
        /// Holds the data object of each MissionEvent, for example mission id 9 for a gold dungeon
        /// start.
        /// </summary>
        protected readonly List<object> Missions = new List<object>();
        /// <summary>
        /// Created per test instance, so each test's lobbies and pointParent panels sit under a
        /// canvas of their own.
        /// </summary>
        protected readonly Transform Canvas = Panel("Canvas", null).transform;
        /// <summary>
        /// Six shared sprites: 0–4 serve as hero sprites and 5 as the empty slot, while mode
        /// buttons take 0–1 and day tabs 2–3. This lets tests compare sprites by reference.
        /// </summary>
        protected static readonly Sprite[] Sprites = { new Sprite(), new Sprite(), new Sprite(), new Sprite(), new Sprite(), new Sprite() };
        /// <summary>
        /// Kept in a field so Dispose can pass the very delegate it registered to RemoveListener.
        /// </summary>
        readonly System.Action<EventParam> onMission;

        protected LobbyTest()
        {
            SceneManager.SceneLoader = Scenes.Add;
            onMission = p => Missions.Add(p.data);
            EventManager.RegisterListener("MissionEvent", onMission);
            DataController.LoadData();
            Ads();
            GameManager.Tutorial = 8;
            // Hero 0 is in slot 0 and the other slots are empty (-1). idHrOtherMode -1 is the
            // state that RefusalTests sees as having no guardian.
            GameManager.heroesBattle = new[] { 0, -1, -1 };
            GameManager.maxHeroBattle = 2;
            GameManager.idHrOtherMode = -1;
            // Heroes 0–4 are at level 1, one for each hero sprite and figure in the team panel.
            for (int i = 0; i < 5; i++) GameManager.levelHero[i] = 1;
        }

        public override void Dispose()
        {
            EventManager.RemoveListener("MissionEvent", onMission);
            SceneManager.SceneLoader = null;
            base.Dispose();
        }

        /// <summary>
        /// The cast requires Panel to give a RectTransform; the lobbies use these for their left,
        /// right and top edges.
        /// </summary>
        static RectTransform Rect(string name, Transform parent) => (RectTransform)Panel(name, parent).transform;

        /// <summary>The team panel: three slot boxes, a figure per hero, the power text.</summary>
        static PickHero Pick(Transform lobby)
        {
            var pick = Ui<PickHero>("PickHero", lobby);
            Transform t = pick.transform;
            pick.boxHero = Many<Image>(3, "Box", t);
            pick.spriteHero = Sprites[..5];
            pick.spriteEmpty = Sprites[5];
            pick.skeletonHero = Panels(5, "Hero", t);
            // Three slot positions, one per box; a picked hero's figure is reparented under the
            // position of its slot.
            pick.posHero = System.Array.ConvertAll(Panels(3, "Pos", t), g => g.transform);
            pick.textPower = Ui<Text>("Power", t);
            pick._setDataHeroes = Ui<SetDataHeroesGamePlay>("Stats", t);
            return pick;
        }

        protected GoldDungeon Gold()
        {
            // The root stays inactive during wiring so the lobby's startup sees every field.
            // pointParent is a sibling under the canvas, where pickers and notices open.
            GameObject root = Panel("GoldDungeon", Canvas);
            root.SetActive(false);
            var gold = root.AddComponent<GoldDungeon>();
            gold.pointParent = Panel("PointParent", Canvas).transform;
            // Three mode buttons, indexed like OnclickBtnNormalHardHell: 0 normal, 1 hard, 2 hell.
            gold.btnNormalHardHell = Many<Image>(3, "Mode", root.transform);
            gold.spriteBtn = Sprites[..2];
            gold.TextKey = Ui<Text>("Key", root.transform);
            gold.left = Rect("Left", root.transform);
            gold.right = Rect("Right", root.transform);
            gold.top = Rect("Top", root.transform);
            gold._pickHero = Pick(root.transform);
            root.SetActive(true);
            return gold;
        }

        protected DeadCityController DeadCity()
        {
            GameObject root = Panel("DeadCity", Canvas);
            root.SetActive(false);
            var city = root.AddComponent<DeadCityController>();
            Transform t = root.transform;
            city.systemHero = Resources.Load<GameObject>("SelectMap/systemHero");
            city.pointParent = Panel("PointParent", Canvas).transform;
            city.TextKey = Ui<Text>("Key", t);
            city.left = Rect("Left", t);
            city.right = Rect("Right", t);
            city.top = Rect("Top", t);
            city.btnNormalHardHell = Many<Image>(3, "Mode", t);
            // Seven day tabs: tab 0 (Sunday) lights imageBgDay[6], and day d lights imageBgDay[d −
            // 1], as DeadCityTests checks.
            city.imageBgDay = Many<Image>(7, "Day", t);
            city.imageMaterial = Many<Image>(3, "Material", t);
            city.bonusMaterial = Panels(3, "Bonus", t);
            city._textNumberMaterial = Many<Text>(3, "Number", t);
            city.spriteBtn = Sprites[..2];
            city.spriteBtnDay = Sprites[2..4];
            city._pickHero = Pick(t);
            root.SetActive(true);
            return city;
        }

        /// <summary>The world-boss lobby, opened with the season record its opener hands in.</summary>
        protected WorldBossController WorldBoss(int dayOfWeek, string dataBoss)
        {
            GameObject root = Panel("WorldBoss", Canvas);
            root.SetActive(false);
            var boss = root.AddComponent<WorldBossController>();
            Transform t = root.transform;
            // The season record as the lobby receives it; dataBoss carries per-boss currentHP and
            // maxHP, which drive the health bars and percentages.
            boss._dataServer = new ServerWorldBoss { dataBoss = dataBoss, timeEndSeason = 3000, timeStartSeason = 7080 };
            boss.dayOfWeek = dayOfWeek;
            boss.pointParent = Panel("PointParent", Canvas).transform;
            boss.textKey = Many<Text>(3, "Key", t);
            boss.selectBoss = Panel("Select", t).transform;
            boss.left = Rect("Left", t);
            boss.right = Rect("Right", t);
            boss.ImageBoss = Many<Image>(3, "Boss", t);
            boss.textBoss = Many<Text>(3, "Days", t);
            boss.posBoss = System.Array.ConvertAll(Panels(3, "PosBoss", t), g => g.transform);
            boss._Gray = new Material();
            boss._progressSeason = Ui<Image>("Season", t);
            boss._timeEndSeason = Ui<Text>("SeasonEnd", t);
            boss.healthBarObjects = Panels(3, "HealthBar", t);
            boss.healthBars = Many<Image>(3, "Health", t);
            boss.healthPercent = Many<Text>(3, "HealthPercent", t);
            // The world-boss team panel has a single slot box and three lock marks instead of
            // three slots.
            var pick = Ui<PickHeroWorldBoss>("PickHero", t);
            pick.boxHero = Ui<Image>("Box", pick.transform);
            pick.spriteHero = Sprites[..5];
            pick.spriteEmpty = Sprites[5];
            pick.lockHero = Panels(3, "Lock", pick.transform);
            pick.skeletonHero = Panels(5, "Hero", pick.transform);
            pick.textPower = Ui<Text>("Power", pick.transform);
            pick._setDataHeroes = Ui<SetDataHeroesGamePlay>("Stats", pick.transform);
            boss._pickHero = pick;
            root.SetActive(true);
            return boss;
        }

        /// <summary>The Loading scene's root, which goes on by GameManager.indexLoading.</summary>
        protected void RunLoading()
        {
            Panel("Loading", null).AddComponent<LoadingController>();
            // One step starts the controller, which issues the next load request.
            EngineLoop.Step();
        }
    }
}
