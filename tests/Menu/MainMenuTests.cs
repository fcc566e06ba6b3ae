using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;
using static Tests.Menu.MenuUi;

namespace Tests.Menu
{
    public class MainMenuTests : EngineTest
    {
        [Fact]
        public void MenuShowsTotalsAndRedDotsAndOpensItsScreens()
        {
            GameManager.totalCoin = 1200;
            GameManager.totalGem = 35;
            GameManager.totalEnergy = 20;
            GameManager.levelTeam = 4;
            GameManager._saveDay = DateTime.Now.DayOfYear;
            Fill(GameManager.BonusDailyRewards, (ObscuredInt)2);
            GameManager.BonusDailyRewards[3] = 1;
            Fill(GameManager.dailyCollect, (ObscuredInt)0);
            GameManager.countDailyCollect = 120;

            MainController main = Main(Panel("Canvas", null).transform);
            EngineLoop.Step();

            Assert.Equal(new[] { "1200", "35", "20", "4" }, new[] { main.textGold.text, main.textGem.text, main.textEnergy.text, main.textLevelTeam.text });
            Assert.True(main.pointRedDailyReward.activeSelf);
            Assert.False(main.pointRedGift.activeSelf);

            main.OnclickStart();
            main.ShowCraft(1);
            Assert.True(main.selectMap.activeSelf);
            Assert.Equal(new[] { false, true, false }, Array.ConvertAll(main.craftTabs, t => t.activeSelf));

            GameManager.countDailyCollect = 300;
            main.SetPointRedGift();
            Assert.True(main.pointRedGift.activeSelf);
        }
    }
}
