using UnityEngine;
using Xunit;

namespace Tests.Data
{
    public class RewardTests : EngineTest
    {
        static int[] Totals() => new int[]
        {
            GameManager.totalCoin, GameManager.totalGem, GameManager.totalStone, GameManager.totalEnergy,
            GameManager.totalTicket, GameManager.totalTicketRaid, GameManager.MaterialUpgrade[1], GameManager.NumberMaterial[3],
            GameManager.MaterialCondition[0]
        };

        [Fact]
        public void RewardAddsEachCodeToItsCurrencyOrMaterial()
        {
            Transform parent = new GameObject("Canvas").transform;
            int[] before = Totals();
            GameManager.GetYourReward(new[] { 0, 1, 2, 5, 6, 14, 101, 203, 3 }, new[] { 100, 20, 15, 5, 2, 1, 3, 4, 7 }, parent);
            GameManager.GetYourReward(0, 50, parent);
            int[] after = Totals();
            Assert.Equal(new[] { 150, 20, 15, 5, 2, 1, 3, 4, 0 }, new[]
            {
                after[0] - before[0], after[1] - before[1], after[2] - before[2], after[3] - before[3], after[4] - before[4],
                after[5] - before[5], after[6] - before[6], after[7] - before[7], after[8] - before[8]
            });
            Assert.Contains("Reward: 0 x50", Log);
        }

        [Fact]
        public void NoRewardOnlyShowsIt()
        {
            Transform parent = new GameObject("Canvas").transform;
            int[] before = Totals();
            GameManager.GetYourNoReward(new[] { 0, 1, 101 }, new[] { 100, 20, 3 }, parent);
            GameManager.GetYourNoReward(2, 15, parent);
            Assert.Equal(before, Totals());
            Assert.Contains("Reward: 0 x100, 1 x20, 101 x3", Log);
        }
    }
}
