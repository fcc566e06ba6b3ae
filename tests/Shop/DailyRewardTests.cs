/*
 * Tests the DailyRewards dialog. The first test collects a ready day, claims the next day doubled
 * after the ad, opens a tab and an item's info, and closes the dialog. The second opens the main
 * menu on 36 successive days with the last save dated yesterday and collects each day. It checks
 * the heroes and rolled items of the five-week round, every login milestone, and the switch to the
 * second reward set.
 */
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
            // Sets up ads, which the doubled claim below goes through.
            Tests.Menu.MenuUi.Ads();
            // 1 marks a ready day; after collecting, the day reads 2, and ShopRuleTests shows 2
            // and 0 grant nothing.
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
            // Day 0 gives 100 gems, and the reward popup lists only that.
            Assert.Equal(100, (int)GameManager.totalGem);
            Assert.Equal(2, (int)GameManager.BonusDailyRewards[0]);
            Assert.Equal(new[] { "x100" }, RewardsShown());
            Assert.True(daily.Ticked[0].activeSelf);
            // Collecting also completes main mission 37.
            Assert.Equal(1f, DataController.GetMissionMainByID(37).progress);

            // Day 2 is hero 1, not owned yet: the doubled claim after the ad unlocks it.
            daily.OnclickCollectX2();
            // The claim completes only after an engine step.
            EngineLoop.Step();
            Assert.Equal(1, (int)GameManager.levelHero[1]);
            Assert.Equal(2, (int)GameManager.BonusDailyRewards[1]);
            Assert.False(daily.btnCollect.activeSelf);

            daily.OnclickTabAll(4);
            Assert.True(daily.systemAll[4].activeSelf);
            // Opening tab 4 turns off its red dot.
            Assert.False(daily.pointReds[4].activeSelf);
            daily.ShowInfoItemDaily(6);
            // Day 7's random item shows the first week's item info.
            Assert.Equal("Dragon Wing", daily.GetComponentInChildren<DialogInfoMaterial>()._nameMatTxt.text);
            daily.OnclickClose();
            // Stepped long enough for the close to finish; the main menu's daily red dot is off as
            // well.
            EngineLoop.Step(20, 0.05f);
            Assert.True(daily == null);
            Assert.False(main.pointRedDailyReward.activeSelf);
        }

        [Fact]
        public void EachLoginDayUnlocksADayOfTheFiveWeekRoundThenTheSecondSetStarts()
        {
            // Emptied so the bag holds only the items rolled on the seventh days.
            DataController.ItemBags.Clear();
            EngineLoop.Step();
            DailyRewards daily = null;
            for (int day = 1; day <= 36; day++)
            {
                // A fresh dialog is opened each day, so the previous one is destroyed first.
                if (daily != null) UnityEngine.Object.Destroy(daily.gameObject);
                // The game was last played yesterday: the menu finds a new day.
                GameManager._saveDay = DateTime.Now.AddDays(-1).DayOfYear;
                Tests.Menu.MenuUi.Main(canvas);
                EngineLoop.Step();
                daily = Daily();
                daily.gameObject.SetActive(true);
                EngineLoop.Step();
                // Days 1 to 35 fill the five-week round; day 36 is left uncollected to inspect the
                // new round.
                if (day < 36) daily.OnclickCollect();
            }
            // Heroes of days 2, 9, 16, 23 and 35; the rolled item of each week's seventh day.
            Assert.Equal(new[] { 1, 1, 1, 1, 1 }, new[] { 1, 3, 4, 8, 11 }.Select(h => (int)GameManager.levelHero[h]));
            // One rolled item per week, with levelID running 0 to 4 in week order.
            Assert.Equal(new[] { "0:0", "7:1", "4:2", "3:3", "8:4" }, DataController.ItemBags.Select(i => i.type + ":" + i.levelID));
            // Each rolled item's two substats differ.
            Assert.All(DataController.ItemBags, i => Assert.NotEqual(i.idSubStat, i.idSubStat2));
            var info = UnityEngine.Object.Instantiate(Resources.Load("_MaterialShow/DialogInfo") as GameObject, canvas).GetComponent<DialogInfoMaterial>();
            // The fifth week's item.
            info.ShowDialogItemShow(DataController.ItemBags[4].nameImage, 1, false);
            Assert.Equal(("Fiery Feline", "Hat of the Fiery Feline set."), (info._nameMatTxt.text, info._desMatTxt.text));
            // Every login milestone was given.
            Assert.Equal(36, (int)GameManager._saveLoginEvent);
            Assert.All(GameManager.BonusEvent, b => Assert.Equal(1, (int)b));

            // Day 36 starts the next round on the second reward set.
            Assert.Equal(1, (int)GameManager.countMonth);
            // After the round, day 0 is ready (1) and day 1 locked (0).
            Assert.Equal(new[] { 1, 0 }, GameManager.BonusDailyRewards.Take(2).Select(b => (int)b));
            Assert.Equal("x20", daily.textBonus[0].text);
            int gem = GameManager.totalGem;
            daily.OnclickCollect();
            // The second set's first day grants 20 gems.
            Assert.Equal(20, GameManager.totalGem - gem);
        }
    }
}
