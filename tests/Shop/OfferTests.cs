/*
 * Buys paid packs through InappController and checks that their rewards arrive only when
 * PayPending completes the payment. The first test buys the hero pack in the daily rewards dialog,
 * checks its price, grants and hidden button and red dot, then opens the FirstPurchase gift that
 * the counted purchase enables. The second buys all five month-event packs and totals their gems
 * and upgrade materials.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests.Shop
{
    public class OfferTests : ShopTest
    {
        [Fact]
        public void PaidHeroPackGrantsAndHidesItsOfferThenTheFirstPurchaseGiftOpens()
        {
            // Opens the store with these two products; the price texts come from it.
            OpenStore(InappController.kamadier, InappController.starterPack);
            DailyRewards daily = Daily();
            daily.gameObject.SetActive(true);
            EngineLoop.Step();
            Assert.Equal("4,99 €", daily.txtPriceBuyFish.text);
            Assert.Equal("20", daily.txtPriceBuyFishSale.text);
            Assert.True(daily.pointReds[2].activeSelf);

            daily.OnclickBuyPackageFishBone();
            // Stepping with the payment still pending grants nothing.
            EngineLoop.Step(10, 0.1f);
            Assert.Equal(0, (int)GameManager.levelHero[7]);
            Assert.Equal(0, (int)GameManager.totalCoin);

            StoreStandIn.PayPending();
            Assert.Equal(1, (int)GameManager.levelHero[7]);
            // Hero 7 is unlocked, with 10000 coins, 300 gems, 200 stones and 2 of condition
            // material 1, each shown in the reward popup.
            Assert.Equal(new[] { 10000, 300, 200, 2 }, new int[] { GameManager.totalCoin, GameManager.totalGem, GameManager.totalStone, GameManager.MaterialCondition[1] });
            Assert.Equal(new[] { "x10000", "x300", "x200", "x2" }, RewardsShown());
            Assert.False(daily.btnBuyFishBone.activeSelf);
            Assert.False(daily.pointReds[2].activeSelf);
            // The purchase is counted once, and the gift below then shows its Get button.
            Assert.Equal(1, (int)GameManager.countFirstPurchase);

            var gift = Tests.Menu.MenuUi.Ui<FirstPurchase>("FirstPurchase", canvas);
            gift.btnGet = Tests.Menu.MenuUi.Panel("Get", gift.transform);
            gift.textReward = Tests.Menu.MenuUi.Panel("Reward", gift.transform);
            EngineLoop.Step();
            Assert.True(gift.btnGet.activeSelf);
            gift.OnclickGetReward();
            // The gift adds 5000 coins (10000 to 15000) and 200 stones (200 to 400) and unlocks
            // hero 16.
            Assert.Equal(new[] { 15000, 400, 1 }, new int[] { GameManager.totalCoin, GameManager.totalStone, GameManager.levelHero[16] });
            Assert.False(gift.btnGet.activeSelf);
        }

        [Fact]
        public void EachMonthEventPackGrantsGemsAndIngotsOncePaid()
        {
            string[] packs = { InappController.eventMonthly1, InappController.eventMonthly2, InappController.eventMonthly3, InappController.eventMonthly4, InappController.eventMonthly5 };
            OpenStore(packs);
            var events = Tests.Menu.MenuUi.Ui<SystemEventController>("Events", canvas);
            events._main = main;
            events.pointRedWeek = Tests.Menu.MenuUi.Panel("RedWeek", events.transform);
            events.pointRedMonth = Tests.Menu.MenuUi.Panel("RedMonth", events.transform);
            var month = Tests.Menu.MenuUi.Ui<BuyPackMonthEvent>("Packs", events.transform);
            month._textPrice = Tests.Menu.MenuUi.Many<UnityEngine.UI.Text>(5, "Price", month.transform);
            // Reset so the pack's 15 progress points are measured from 0.
            GameManager.progressCollectIngotEvent = 0;
            EngineLoop.Step();
            Assert.All(month._textPrice, t => Assert.Equal("4,99 €", t.text));

            month.OnclickBuy(0);
            // Nothing is granted before the payment completes.
            Assert.Equal(0, (int)GameManager.totalGem);
            StoreStandIn.PayPending();
            // Pack 0: 100 gems, 5 each of upgrade materials 3, 4 and 5, and 15 event progress.
            Assert.Equal(new[] { 100, 5, 5, 5, 15 }, new int[] { GameManager.totalGem, GameManager.MaterialUpgrade[3], GameManager.MaterialUpgrade[4], GameManager.MaterialUpgrade[5], GameManager.progressCollectIngotEvent });
            Assert.Equal(new[] { "x100", "x5", "x5", "x5" }, RewardsShown());
            for (int i = 1; i < 5; i++)
            {
                month.OnclickBuy(i);
                StoreStandIn.PayPending();
            }
            // Packs 1 to 4 add 3800 gems and 150 of material 5 to pack 0's 100 and 5.
            Assert.Equal(new[] { 3900, 155 }, new int[] { GameManager.totalGem, GameManager.MaterialUpgrade[5] });
        }
    }
}
