/*
 * Runs the Dead City mode end to end. The LobbyTest lobby picks difficulty and weekday tab and
 * spends a key. Arena builds the battle scene's HUD and spawner inactive and then activates them,
 * and EngineLoop steps drive the waves. GameManager.AllEnemies is the shared list every test reads
 * for the monsters on the field, and ClearWave empties it by zeroing health. Rewards depend on the
 * current weekday, so the expected material slot is computed from DateTime.Now.
 */
using System;
using Framework.Attributes;
using Framework.Character;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Menu.MenuUi;

namespace Tests.Modes
{
    public class DeadCityTests : LobbyTest
    {
        [Fact]
        public void LobbyShowsTheWeekdayBonusOfTheModeAndStartsWithAKey()
        {
            // Team level 30 clears the hard-mode level of 25 seen in RefusalTests, and two keys
            // leave one after the start.
            GameManager.levelTeam = 30;
            GameManager.key_dailyDungeon = 2;
            DeadCityController city = DeadCity();
            EngineLoop.Step();

            city.OnclickBtnNormalHardHell(1);
            // Tab 2 is Tuesday: its background is imageBgDay[1] (day − 1), and its material slot
            // is (2 − 1) % 3 = 1, matching the formula in AssertTodaysMaterial.
            city.OnclickBtnAllDay(2);
            // Tuesday: the second material only, seven of it in hard mode; tab 1 lit.
            Assert.Equal(new[] { false, true, false }, Array.ConvertAll(city.bonusMaterial, b => b.activeSelf));
            Assert.Equal("x7", city._textNumberMaterial[1].text);
            Assert.Same(city.spriteBtnDay[0], city.imageBgDay[1].sprite);
            Assert.Same(city.spriteBtnDay[1], city.imageBgDay[0].sprite);
            // Tab 0 is Sunday: every material shows, and its background is the last of the seven,
            // imageBgDay[6].
            city.OnclickBtnAllDay(0);
            Assert.Equal(new[] { true, true, true }, Array.ConvertAll(city.bonusMaterial, b => b.activeSelf));
            Assert.Same(city.spriteBtnDay[0], city.imageBgDay[6].sprite);

            // Start takes the key at once and fires the DAILYDUNGEON mission event; the scene
            // request only follows on the next step.
            city.OnclickStart();
            Assert.Equal(1, (int)GameManager.key_dailyDungeon);
            Assert.Equal(new object[] { (int)MISSTION_ID.DAILYDUNGEON }, Missions);
            EngineLoop.Step();
            RunLoading();
            Assert.Equal(new[] { "Loading", "DeadCity" }, Scenes);
        }

        /// <summary>The DeadCity scene as the engine holds it: the HUD and the spawner with its prefabs, wired to each other.</summary>
        static SpawnEnemiesDeadCity Arena()
        {
            // The scene stays inactive while wired, so the HUD and spawner start only once every
            // reference and prefab is set.
            GameObject scene = Panel("DeadCity", null);
            scene.SetActive(false);
            var hud = scene.AddComponent<DeadCityGamePlay>();
            var spawner = hud._spawnEnemies = Ui<SpawnEnemiesDeadCity>("SpawnEnemies", scene.transform);
            spawner._startPanel = Ui<Image>("StartPanel", scene.transform);
            spawner._setDataEnemies = scene.AddComponent<SetDataEnemiesGamePlay>();
            spawner._UIGamePlay = hud;
            spawner.AllPrefab = new GameObject[4];
            // Monster500 to Monster503 form the regular pool, and Monster504 is the elite, which
            // is how the run test finds it by name.
            for (int i = 0; i < 4; i++) spawner.AllPrefab[i] = Resources.Load<GameObject>("DeadCity/Monster" + (500 + i));
            spawner.Elite = Resources.Load<GameObject>("DeadCity/Monster504");
            scene.SetActive(true);
            return spawner;
        }

        [Fact]
        public void WavesSpawnMonsterActorsWithTheModesStatsInsideTheArena()
        {
            // A fixed seed makes the spawner's random choices repeat on every run.
            UnityEngine.Random.InitState(3);
            GameManager.key_EasyHardHelllOtherMode = 1;
            SpawnEnemiesDeadCity spawner = Arena();
            // 271 frames is about 4.5 s, enough for the first wave of eight to appear.
            EngineLoop.Step(271, 1f / 60f);
            Assert.Equal(8, GameManager.AllEnemies.Count);
            foreach (GameObject enemy in GameManager.AllEnemies)
            {
                Actor actor = enemy.GetComponent<Actor>();
                Assert.Equal((int)TeamManager.Team.monster, actor.TeamId);
                Assert.Equal(7f, actor.MovementEngine.MovementBound.XHigh);
                Assert.Equal(-4f, actor.MovementEngine.MovementBound.YLow);
                // Monsters appear at x = ±9, outside the movement bound whose right edge is 7.
                Assert.Equal(9f, Mathf.Abs(enemy.transform.position.x));
            }
            // Hard mode: hp level 40, attack level 3, armour level 5 on the 500 row.
            Actor first = GameManager.AllEnemies[0].GetComponent<Actor>();
            AttributeGroup att = first.Attribute;
            // The 500 row adds 30 health per level above 1, so level 40 gives 200 + 39 × 30 =
            // 1370.
            Assert.Equal(200f + 39 * 30, first.Health.MaxHealth);
            // Attack level 3 gives 30 + 2 × 4 = 38, and armour level 5 gives 5 + 4 × 1 = 9.
            Assert.Equal(30f + 2 * 4, att.GetAttributeValue("attack"));
            Assert.Equal(5f + 4 * 1, att.GetAttributeValue("armor"));
            Assert.Equal(0.05f, att.GetAttributeValue("crit"), 4);
            Assert.Equal(0.3f, att.GetAttributeValue("moving_chance"), 4);
            // Its movement follows the speed that the spawner set.
            Assert.Equal(1.5f, first.MovementEngine.Speed, 4);

            spawner.SpawnElite();
            GameObject elite = GameManager.AllEnemies[8];
            Assert.Equal(new Vector3(9, -1, 0), elite.transform.position);
            // In hard mode the elite gets 1500 + 7 × 200 = 2900 health.
            Assert.Equal(1500f + 7 * 200, elite.GetComponent<Actor>().Health.MaxHealth);

            // Stopped, the next wave (20 s after the first) never comes.
            spawner.StopSpawn();
            // 1260 frames is 21 s, past the 20 s wave interval.
            EngineLoop.Step(1260, 1f / 60f);
            Assert.Equal(9, GameManager.AllEnemies.Count);
        }

        /// <summary>Kills every monster on the field and steps 3 s: death clips (1 s), then a wave's eight (1.6 s).</summary>
        static void ClearWave()
        {
            // Iterates over a copy so the loop does not depend on AllEnemies changing as monsters
            // die; the 180 frames then cover the 3 s.
            foreach (GameObject enemy in GameManager.AllEnemies.ToArray()) enemy.GetComponent<Actor>().Health.CurrentHealth = 0f;
            EngineLoop.Step(180, 1f / 60f);
        }

        /// <summary>Today's material slot (all three on Sunday) got count; the others nothing.</summary>
        static void AssertTodaysMaterial(int count)
        {
            DayOfWeek day = DateTime.Now.DayOfWeek;
            for (int i = 0; i < 3; i++)
                Assert.Equal(day == DayOfWeek.Sunday || i == ((int)day - 1) % 3 ? count : 0, (int)GameManager.MaterialUpgrade[i]);
        }

        [Fact]
        public void ARunFromTheLobbyBringsWaveAfterClearedWaveAndTheClearedCityShowsTheWinBoard()
        {
            GameManager.key_dailyDungeon = 1;
            Fill(GameManager.MaterialUpgrade, (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)0);
            DeadCityController city = DeadCity();
            EngineLoop.Step();
            city.OnclickStart();
            EngineLoop.Step();
            // The lobby path has requested DeadCity, and Arena then builds that scene.
            RunLoading();
            Assert.Equal("DeadCity", Scenes[^1]);
            SpawnEnemiesDeadCity spawner = Arena();
            EngineLoop.Step(270, 1f / 60f);
            Assert.Equal(8, GameManager.AllEnemies.Count);

            // The first wave cleared brings the second at once; the sixth brings the elite.
            ClearWave();
            // countWave counts cleared waves; the replacement wave of eight is already on the
            // field after the 3 s step.
            Assert.Equal(1, spawner.countWave);
            Assert.Equal(8, GameManager.AllEnemies.Count);
            for (int wave = 2; wave <= 5; wave++) ClearWave();
            Assert.Equal(5, spawner.countWave);
            // After the fifth clear the field holds nine: a wave of eight plus Monster504.
            Assert.Equal(9, GameManager.AllEnemies.Count);
            Assert.Contains(GameManager.AllEnemies, e => e.name == "Monster504");

            ClearWave();
            SystemClearDeadCity clear = spawner._UIGamePlay.GetComponentInChildren<SystemClearDeadCity>();
            // Clearing the sixth wave ends the run as a win, with a board under the HUD that pays
            // four of today's material.
            Assert.True(clear.isWin);
            Assert.Equal("00:20", clear.textTime.text);
            AssertTodaysMaterial(4);
        }

        [Fact]
        public void TheClockRunningOutStopsTheWavesAndShowsTheDefeatBoard()
        {
            GameManager.key_EasyHardHelllOtherMode = 0;
            Fill(GameManager.MaterialUpgrade, (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)0);
            SpawnEnemiesDeadCity spawner = Arena();
            // 479 steps of 0.25 s is 119.75 s, just under two minutes, so there is no board yet;
            // three more steps reach 120.5 s.
            EngineLoop.Step(479, 0.25f);
            Assert.Null(spawner._UIGamePlay.GetComponentInChildren<SystemClearDeadCity>());
            EngineLoop.Step(3, 0.25f);
            SystemClearDeadCity clear = spawner._UIGamePlay.GetComponentInChildren<SystemClearDeadCity>();
            Assert.False(clear.isWin);
            Assert.Equal("02:00", clear.textTime.text);
            // A defeat still pays one of today's material.
            AssertTodaysMaterial(1);
            int count = GameManager.AllEnemies.Count;
            // A further 30 s adds no monsters, so the waves stopped with the clock.
            EngineLoop.Step(120, 0.25f);
            Assert.Equal(count, GameManager.AllEnemies.Count);
        }

        /// <summary>The result board's prefab, as the HUD shows it after a run of 75 s.</summary>
        static SystemClearDeadCity Board(bool win)
        {
            var clear = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UIGP/systemClearDeadCity")).GetComponent<SystemClearDeadCity>();
            clear.isWin = win;
            // _time 45 is shown as 01:15, that is 120 − 45 = 75 s on the two-minute clock.
            clear._time = 45;
            return clear;
        }

        [Fact]
        public void ClearBoardGrantsTodaysMaterialsThenReplayReturnsToTheLobby()
        {
            GameManager.key_EasyHardHelllOtherMode = 0;
            Fill(GameManager.MaterialUpgrade, (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)0);
            SystemClearDeadCity clear = Board(true);
            // One step lets the board start and grant the materials.
            EngineLoop.Step();

            // A normal-mode win gives four of today's material (all three on Sunday).
            DayOfWeek day = DateTime.Now.DayOfWeek;
            for (int i = 0; i < 3; i++)
            {
                bool today = day == DayOfWeek.Sunday || i == ((int)day - 1) % 3;
                Assert.Equal(today ? 4 : 0, (int)GameManager.MaterialUpgrade[i]);
                Assert.Equal(today, clear.bonusMaterial[i].activeSelf);
            }
            Assert.Equal("01:15", clear.textTime.text);
            Assert.False(clear.Board.gameObject.activeSelf);
            // After 150 frames (2.5 s) the board panel shows.
            EngineLoop.Step(150, 1f / 60f);
            Assert.True(clear.Board.gameObject.activeSelf);

            clear.OnclickReplay();
            EngineLoop.Step();
            RunLoading();
            Assert.Equal(new[] { "Loading", "Main" }, Scenes);
            // This builds the main scene after the requested load. Its startup reopens the Dead
            // City lobby under pointMid, linked back to main, and indexMain reads 0.
            MainController main = Main(Panel("Canvas", null).transform);
            EngineLoop.Step();
            Assert.Same(main, main.pointMid.GetComponentInChildren<DeadCityController>()._Main);
            Assert.Equal(0, GameManager.indexMain);
        }
    }
}
