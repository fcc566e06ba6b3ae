using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

namespace Tests.Events
{
    public class EventRuleTests : EventScreen
    {
        [Fact]
        public void ACollectedMilestoneIsNotGrantedAgain()
        {
            GameManager.progressSummonEvent = 10;
            var summon = Milestones<SummonEvent>();
            EngineLoop.Step();
            int coin = GameManager.totalCoin, raid = GameManager.totalTicketRaid;
            summon.OnclickCollect(0);
            summon.OnclickCollect(0);
            Assert.Equal(new[] { 8000, 8 }, new[] { GameManager.totalCoin - coin, GameManager.totalTicketRaid - raid });
            Assert.Single(Log, l => l.StartsWith("Reward:"));
            Assert.False(summon.btnCollect[0].activeSelf);
        }

        [Fact]
        public void EventMissionProgressReachesItsRowOnlyAndMakesItClaimableOnReopen()
        {
            GameManager.idMissionEvent = new[] { 2, 9, 7, 12, 10 };
            var challenge = MissionList();
            challenge.gameObject.SetActive(true);
            MissionEvent row = challenge._missionEvent[1];
            Assert.Equal(("0/2", false), (row.textProgress.text, row.btnReceive.activeSelf));

            EventManager.TriggerEvent("MissionEvent", 9, 1);
            EventManager.TriggerEvent("MissionEvent", 9, 1);
            EventManager.TriggerEvent("MissionSystem", 9, 5);
            challenge.gameObject.SetActive(false);
            challenge.gameObject.SetActive(true);
            Assert.Equal(("2/2", true, 0), (row.textProgress.text, row.btnReceive.activeSelf, row.transform.GetSiblingIndex()));
            Assert.Equal(new[] { 0f, 2f, 0f }, new[] { DataController.ListMissionEvent[7].progress, DataController.ListMissionEvent[9].progress, DataController.ListMissionEvent[12].progress });
            Assert.Equal(5f, DataController.ListMissionSystem[9].progress);
        }

        [Fact]
        public void CoinsCollectedAddTheirAmountToTheDailyCount()
        {
            EventManager.TriggerEvent("MissionSystem", MissionSystemConfigs.EVENT_CHECK.NUMBER_OF_COINS_AFTER_CLEARING_STAGE, (ObscuredInt)50);
            EventManager.TriggerEvent("MissionSystem", MissionSystemConfigs.EVENT_CHECK.NUMBER_OF_COINS_AFTER_CLEARING_STAGE, (ObscuredInt)70);
            Assert.Equal(120f, DataController.ListMissionDaily.Find(m => m.idMission == MissionSystemConfigs.EVENT_CHECK.NUMBER_OF_COINS_AFTER_CLEARING_STAGE).progress);
        }
    }
}
