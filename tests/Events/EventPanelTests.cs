using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Menu.MenuUi;

namespace Tests.Events
{
    public class EventPanelTests : EventScreen
    {
        [Fact]
        public void SummonMilestonesAndTheSummonHeroGiftAreCollected()
        {
            GameManager.progressSummonEvent = 35;
            GameManager.BonusHeroSummonEvent = 1;
            GameManager.idHeroSummonEvent = 2;
            var summon = Milestones<SummonEvent>();
            var gift = Ui<GiftSummonEvent>("GiftSummon", Events.transform);
            gift.IconHero = Ui<Image>("Icon", gift.transform);
            gift.btnCollect = Panel("Collect", gift.transform);
            gift._systemEvent = Events;
            EngineLoop.Step();

            Assert.Equal(new[] { true, true, false, false }, Shown(summon.btnCollect));
            Assert.Equal("35/60", summon.textProgress[2].text);
            Assert.Equal(35f / 60f, summon.clipProgress[2].fillAmount, 4);
            Assert.Equal("Summon heroes 30 times", summon.textName[1].text);
            Assert.True(gift.btnCollect.activeSelf);
            Assert.True(Events.pointRedWeek.activeSelf);

            int coin = GameManager.totalCoin, raid = GameManager.totalTicketRaid;
            summon.OnclickCollect(1);
            Assert.Equal(new[] { 15000, 20 }, new[] { GameManager.totalCoin - coin, GameManager.totalTicketRaid - raid });
            Assert.Contains("Reward: 0 x15000, 14 x20", Log);
            Assert.Equal(new[] { true, false, false, false }, Shown(summon.btnCollect));

            int gem = GameManager.totalGem, leaf = GameManager.totalLeafSpecial, pearl = GameManager.totalBlackPearl;
            gift.OnclickCollect();
            Assert.Equal(new[] { 300, 3, 100 }, new[] { GameManager.totalGem - gem, GameManager.totalLeafSpecial - leaf, GameManager.totalBlackPearl - pearl });
            Assert.False(gift.btnCollect.activeSelf);
            Assert.True(Events.pointRedWeek.activeSelf);

            summon.OnclickCollect(0);
            Assert.False(Events.pointRedWeek.activeSelf);
        }

        [Fact]
        public void IngotAndSpecialMissionMilestonesAreCollected()
        {
            GameManager.progressCollectIngotEvent = 30;
            GameManager.progressMissionSpecialEvent = 60;
            var ingot = Milestones<CollectIngotEvent>();
            var special = Milestones<ChallengeMissionSpecial>();
            EngineLoop.Step();

            Assert.Equal(new[] { true, true, false, false }, Shown(ingot.btnCollect));
            Assert.Equal(new[] { true, true, true, false }, Shown(special.btnCollect));
            Assert.Equal("Collect 60 ingots", ingot.textName[2].text);
            Assert.Equal("60/100", special.textProgress[3].text);

            int coin = GameManager.totalCoin, cond = GameManager.MaterialCondition[1], leaf = GameManager.totalLeafSpecial;
            ingot.OnclickCollect(1);
            Assert.Equal(new[] { 40000, 1, 1 }, new[] { GameManager.totalCoin - coin, GameManager.MaterialCondition[1] - cond, GameManager.totalLeafSpecial - leaf });
            Assert.Contains("Reward: 0 x40000, 4 x1, 4000 x1", Log);
            Assert.False(ingot.btnCollect[1].activeSelf);

            int token = GameManager.totalAncientToken, ticket = GameManager.totalTicket;
            special.OnclickCollect(2);
            Assert.Equal(new[] { 400, 200 }, new[] { GameManager.totalAncientToken - token, GameManager.totalTicket - ticket });
            Assert.Contains("Reward: 9 x400, 2 x200", Log);
            Assert.True(Events.pointRedMonth.activeSelf);

            ingot.OnclickCollect(0);
            special.OnclickCollect(0);
            special.OnclickCollect(1);
            Assert.False(Events.pointRedMonth.activeSelf);
        }

        [Fact]
        public void EveryMilestoneGoalPaysAndCollectingThemAllClearsTheRedDots()
        {
            GameManager.progressSummonEvent = 150;
            GameManager.progressCollectIngotEvent = 150;
            GameManager.progressMissionSpecialEvent = 150;
            var summon = Milestones<SummonEvent>();
            var ingot = Milestones<CollectIngotEvent>();
            var special = Milestones<ChallengeMissionSpecial>();
            EngineLoop.Step();
            Assert.Equal("100/100", ingot.textProgress[3].text);
            for (int i = 0; i < 4; i++)
            {
                summon.OnclickCollect(i);
                ingot.OnclickCollect(i);
                special.OnclickCollect(i);
            }
            Assert.Equal(12, Log.FindAll(l => l.StartsWith("Reward:")).Count);
            Assert.False(Events.pointRedWeek.activeSelf);
            Assert.False(Events.pointRedMonth.activeSelf);
        }

        [Fact]
        public void ANewMonthPicksFiveDifferentEventMissionsForTheList()
        {
            // Last played last month: the menu picks this month's missions.
            GameManager._saveTimeEventMonth = System.DateTime.Now.AddMonths(-1).ToBinary().ToString();
            Menu.MenuUi.Main(Main.transform.parent);
            EngineLoop.Step();
            int[] picked = (int[])GameManager.idMissionEvent.Clone();
            Assert.Equal(5, picked.Distinct().Count(id => DataController.ListMissionEvent.Exists(m => m.idMission == id)));
            var challenge = MissionList();
            challenge.gameObject.SetActive(true);
            Assert.Equal(5, challenge._missionEvent.Select(r => r.textDesMission.text).Distinct().Count(t => t != null));

            Menu.MenuUi.Main(Main.transform.parent);
            EngineLoop.Step();
            Assert.Equal(picked, GameManager.idMissionEvent);
            Assert.Equal(System.DateTime.Now.Month, System.DateTime.FromBinary(long.Parse(GameManager._saveTimeEventMonth)).Month);
        }

        [Fact]
        public void EventMissionsAreListedReceivedOnceAndGoOpensTheirScreen()
        {
            GameManager.idMissionEvent = new[] { 9, 7, 12, 2, 10 };
            DataController.ListMissionEvent[7].progress = 2;
            DataController.ListMissionEvent[9].progress = 1;
            DataController.ListMissionEvent[12].starMission = 1;
            var challenge = MissionList();
            challenge.gameObject.SetActive(true);
            MissionEvent[] rows = challenge._missionEvent;

            Assert.Equal(new[] { 1, 0, 4 }, new[] { rows[0].transform.GetSiblingIndex(), rows[1].transform.GetSiblingIndex(), rows[2].transform.GetSiblingIndex() });
            Assert.Equal("Clear the Gold Dungeon 2 times", rows[0].textDesMission.text);
            Assert.Equal(("1/2", 0.5f, true, false), (rows[0].textProgress.text, rows[0].clipProgress.fillAmount, rows[0].btnGo.activeSelf, rows[0].btnReceive.activeSelf));
            Assert.Equal(("2/2", true, false), (rows[1].textProgress.text, rows[1].btnReceive.activeSelf, rows[1].btnGo.activeSelf));
            Assert.True(rows[2].Received.activeSelf);

            int snowman = GameManager.numberSnowman;
            rows[1].OnclickReceive();
            Assert.Equal(1, GameManager.numberSnowman - snowman);
            Assert.Equal((1, true, false), (DataController.ListMissionEvent[7].starMission, rows[1].Received.activeSelf, rows[1].btnReceive.activeSelf));

            rows[0].OnclickGo();
            EngineLoop.Step();
            Assert.NotNull(Main.pointMid.GetComponentInChildren<GoldDungeon>());
            Assert.True(Events == null);
        }
    }
}
