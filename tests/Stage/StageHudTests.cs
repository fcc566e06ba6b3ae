using UnityEngine;
using Xunit;

namespace Tests.Stage
{
    public class StageHudTests : StageTest
    {
        /// <summary>The pause button stops time under the setting panel; resume lets it run, quit goes home through Loading.</summary>
        [Fact]
        public void TheSettingPanelPausesResumesAndQuits()
        {
            Play(0, 0, 0);
            Hud.OnclickPause();
            EngineLoop.Step();
            Assert.Equal(0, Time.timeScale);
            float clock = Hud.curTimeBattle;
            EngineLoop.Step(10, 0.1f);
            Assert.Equal(clock, Hud.curTimeBattle);
            Panel<SystemSettingController>().OnclickResume();
            EngineLoop.Step(10, 0.1f);
            Assert.Equal(1, Time.timeScale);
            Assert.Null(Panel<SystemSettingController>());
            Assert.True(Hud.curTimeBattle < clock);
            Hud.OnclickPause();
            EngineLoop.Step();
            Panel<SystemSettingController>().OnclickQuit();
            EngineLoop.Step(3);
            Assert.Equal(1, Time.timeScale);
            Assert.Equal(new[] { "Loading", "GamePlay", "Loading", "Main" }, Scenes);
        }

        /// <summary>The last second of the 300 s clock runs out: the stage is lost.</summary>
        [Fact]
        public void TheStageIsLostWhenTheClockRunsOut()
        {
            Play(0, 0, 0);
            Assert.InRange(Hud.curTimeBattle, 299.9f, 300f);
            Hud.curTimeBattle = 1.5f;
            RunUntil(() => false, 1);
            Assert.Equal("0:00", Hud.TextTime.text);
            RunUntil(() => Panel<SystemLoseController>() != null, 2);
            Assert.True(GameManager.isLose);
            Assert.False(Hud.btnSetting.activeSelf);
        }

        /// <summary>
        /// A hero walks over the loot: gold with its talent's bonus goes to the coins and the HUD
        /// counter, a material to the materials, a hard stage's upgrade drop (type 19) to upgrade slot 4, gear to the bag; with the bag full the gear stays
        /// and the HUD says so.
        /// </summary>
        [Fact]
        public void TheHeroPicksUpLootWithItsGoldBonusUntilTheBagIsFull()
        {
            GameManager.levelTalentSupport[1] = 3;
            GameManager.NumberMaterial[2] = 0;
            GameManager.MaterialUpgrade[4] = 0;
            GameManager.totalSlotBag = 40;
            Play(0, 0, 0);
            EngineLoop.Step();
            Vector3 at = GameManager.AllHeroes[0].transform.position;
            Drop("UIGP/GoldDrop", at).GetComponent<AllDrop>().number = 20;
            Drop("UIGP/materialDrop", at).GetComponent<MaterialDrop>().type = 2;
            Drop("UIGP/materialUpDrop", at).GetComponent<MaterialDrop>().type = 19;
            Drop("UIGP/ItemDrop", at);
            RunUntil(() => false, 0.5f);
            Assert.Equal(23, (int)GameManager.totalCoin);
            Assert.Equal(23, (int)GameManager.coinStage);
            Assert.Equal("23", Hud.textGoldGemSoul[0].text);
            Assert.Equal(1, (int)GameManager.NumberMaterial[2]);
            Assert.Contains(2, GameManager.AllDropMaterial);
            Assert.Equal(1, (int)GameManager.MaterialUpgrade[4]);
            Assert.Contains(104, GameManager.AllDropMaterial);
            Assert.Single(DataController.ItemBags);
            Assert.Single(DataController.ItemDropShow);
            Assert.Equal(1, DataController.ItemBags[0].levelID);

            GameManager.totalSlotBag = 1;
            GameObject gear = Drop("UIGP/ItemDrop", at);
            RunUntil(() => false, 0.5f);
            Assert.Single(DataController.ItemBags);
            Assert.True(gear != null);
            Assert.Equal(14, Panel<NotificeController>().typeNotifice);
            GameManager.totalSlotBag = 40;
        }

        /// <summary>Stage 1 on hard carries its first challenge: 20% less health for every hero.</summary>
        [Fact]
        public void AHardStagesChallengeCutsTheHeroesStats()
        {
            GameManager.key_stageHard = 0;
            GameManager.idChallenge[0][0] = 0;
            GameManager.conditionChallenge[0][0] = 20;
            Play(0, 1, 0, 1);
            EngineLoop.Step();
            foreach (PlayerController hero in Heroes) Assert.Equal(hero._StatHr.hp * 0.8f, hero.hpMax);
            Assert.Equal(3, Spawner.Monsterlevel);
        }

        static GameObject Drop(string path, Vector3 at) => (GameObject)Object.Instantiate(Resources.Load(path), at, Quaternion.identity);
    }
}
