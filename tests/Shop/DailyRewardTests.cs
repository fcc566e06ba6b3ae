using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

namespace Tests.Shop
{
    public class DailyRewardTests : ShopTest
    {
        [Fact]
        public void ReadyDayIsCollectedOnceAndTheNextAfterTheAd()
        {
            Tests.Menu.MenuUi.Ads();
            GameManager.BonusDailyRewards[0] = 1;
            GameManager.BonusDailyRewards[1] = 1;
            GameManager._saveLoginEvent = 4;
            DailyRewards daily = Daily();
            daily.gameObject.SetActive(true);
            EngineLoop.Step();
            Assert.True(daily.btnCollect.activeSelf);
            Assert.Equal(new[] { "x100", "x1", "x100" }, daily.textBonus.Take(3).Select(t => t.text));
            // Login day 4 is the second milestone: two souls of hero 1.
            Assert.Equal(2, DataController.GetHeroByID(1).soul);

            daily.OnclickCollect();
            Assert.Equal(100, (int)GameManager.totalGem);
            Assert.Equal(2, (int)GameManager.BonusDailyRewards[0]);
            Assert.Equal(new[] { "x100" }, RewardsShown());
            Assert.True(daily.Ticked[0].activeSelf);
            Assert.Equal(1f, DataController.GetMissionMainByID(37).progress);

            // Day 2 is hero 1, not owned yet: the doubled claim after the ad unlocks it.
            daily.OnclickCollectX2();
            EngineLoop.Step();
            Assert.Equal(1, (int)GameManager.levelHero[1]);
            Assert.Equal(2, (int)GameManager.BonusDailyRewards[1]);
            Assert.False(daily.btnCollect.activeSelf);

            daily.OnclickTabAll(4);
            Assert.True(daily.systemAll[4].activeSelf);
            Assert.False(daily.pointReds[4].activeSelf);
            daily.ShowInfoItemDaily(6);
            // Day 7's random item shows the first week's item info.
            Assert.Equal("Dragon Wing", daily.GetComponentInChildren<DialogInfoMaterial>()._nameMatTxt.text);
            daily.OnclickClose();
            EngineLoop.Step(20, 0.05f);
            Assert.True(daily == null);
            Assert.False(main.pointRedDailyReward.activeSelf);
        }
    }
}
