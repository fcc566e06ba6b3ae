/*
 * Tests the refusals and timers of the shops and the daily reward: a taken or locked day, a store
 * without prices, and a restore after a purchase. Further cases are a full bag or too few stones
 * for chests, and too few gems for a bundle, a hero bundle or bag slots, with the slot price
 * rising after a purchase. Last comes the double-gold countdown from its saved start, plus three
 * days for a paid pack. Each test builds only the pages it needs and checks that totals stay put
 * when a purchase is refused.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using static Tests.Menu.MenuUi;

namespace Tests.Shop
{
    /// <summary>The rules the shops and the daily reward rest on, and their refusals.</summary>
    public class ShopRuleTests : ShopTest
    {
        [Fact]
        public void TakenOrLockedDayGrantsNothing()
        {
            Tests.Menu.MenuUi.Ads();
            // Day 1 is marked taken (2), and idCollect is 1; neither collect grants anything, and
            // neither does collect once day 1 is set locked (0).
            GameManager.BonusDailyRewards[0] = 1;
            GameManager.BonusDailyRewards[1] = 2;
            DailyRewards daily = Daily();
            daily.gameObject.SetActive(true);
            EngineLoop.Step();
            Assert.Equal(1, daily.idCollect);
            daily.OnclickCollect();
            daily.OnclickCollectX2();
            GameManager.BonusDailyRewards[1] = 0;
            daily.OnclickCollect();
            EngineLoop.Step();
            Assert.Equal(new[] { 0, 0, 0 }, new int[] { GameManager.totalCoin, GameManager.totalGem, GameManager.levelHero[1] });
            Assert.Empty(RewardsShown());
        }

        [Fact]
        public void StoreWithoutPricesSellsNothingAndARestoreNeverPaysTwice()
        {
            SystemShopController shop = Shop();
            ShopBundle bundle = Bundles(shop);
            // Marker text: with no store prices the page must leave it as it is.
            bundle._txtPriceKarma.text = "scene";
            // No products, so the store never initializes and buying creates no pending purchase.
            OpenStore();
            shop.gameObject.SetActive(true);
            EngineLoop.Step();
            Assert.False(InappController.IsInitialized());
            bundle.OnclickBuyFishBone();
            Assert.Null(StoreStandIn.Pending);
            Assert.Equal("scene", bundle._txtPriceKarma.text);

            // Drops the first shop and the static store controller so OpenStore can initialize a
            // new store.
            EngineLoop.Clear(true);
            InappController.m_StoreController = null;
            shop = Shop();
            bundle = Bundles(shop);
            OpenStore(InappController.kamadier);
            shop.gameObject.SetActive(true);
            EngineLoop.Step();
            bundle.OnclickBuyFishBone();
            StoreStandIn.PayPending();
            // The bought pack's panel hides once paid.
            Assert.False(bundle.PackFishBone.activeSelf);
            bundle.OnClickRestore();
            // A restore on the same device adds no second 10000 coins.
            Assert.Equal(10000, (int)GameManager.totalCoin);
            // A new device: the owned pack comes back with the restore.
            GameManager.levelHero[7] = 0;
            // With hero 7 reset, the restore returns the owned pack's hero.
            bundle.OnClickRestore();
            Assert.Equal(1, (int)GameManager.levelHero[7]);
        }

        [Fact]
        public void FullBagRefusesChestsAndTooFewStonesRefuseTheStoneChest()
        {
            GameManager.totalGem = 1000;
            GameManager.totalStone = 4999;
            DataController.ItemBags.Clear();
            // 40 unused items fill the bag; the slot test starts from 40 slots.
            for (int i = 0; i < 40; i++) DataController.ItemBags.Add(new ItemController { ItemID = i, isUse = -1 });
            SystemShopController shop = Shop();
            ShopChest chest = Chests(shop);
            shop.gameObject.SetActive(true);
            EngineLoop.Step();
            chest.OnclickOpenChest(2);
            chest.OnclickOpenOne();
            // Opening one chest with a full bag shows notice 7 and spends nothing.
            Assert.Equal(7, NoticeShown(shop.pointParent));
            chest.OnclickOpenChest(7);
            // Chest 7 hides the one-or-ten button.
            Assert.False(chest.btnOneTen.activeSelf);
            chest.OnclickOpenRedItem();
            EngineLoop.Step();
            // The red item chest with 4999 stones is refused with notice 9; no OpenChest appears
            // and gems, stones and bag stay as they were.
            Assert.Equal(9, NoticeShown(shop.pointParent));
            Assert.Equal(new[] { 1000, 4999, 40 }, new int[] { GameManager.totalGem, GameManager.totalStone, DataController.ItemBags.Count });
            Assert.Null(shop.pointParent.GetComponentInChildren<OpenChest>());
        }

        [Fact]
        public void TooFewGemsBuyNoBundleAndNoSlots()
        {
            // 149 gems is too few for material bundle 0, which shows notice 13 instead of its
            // purchase panel.
            GameManager.totalGem = 149;
            SystemShopController shop = Shop();
            ShopBundle bundle = Bundles(shop);
            var hero = Ui<ShopBundleHero>("Heroes", shop.transform);
            hero._ShopCon = shop;
            hero.InfoBuyBundle = Panel("InfoBuyBundle", hero.transform);
            shop.gameObject.SetActive(true);
            EngineLoop.Step();
            bundle.OnclickBuyMaterial(0);
            Assert.False(bundle.NotificeBuy.activeSelf);
            Assert.Equal(13, NoticeShown(shop.pointParent));
            hero.OnclickBuyBundle(0);
            hero.OnclickOK();
            // The hero bundle cannot be paid for either, so its info panel is closed.
            Assert.False(hero.InfoBuyBundle.activeSelf);

            var inventory = Ui<SystemInventoryController>("Inventory", canvas);
            inventory.textNumberItem = Ui<Text>("Number", inventory.transform);
            // 48 slot boxes, more than the 44 opened below.
            inventory.boxSlot = Panels(48, "Slot", inventory.transform);
            inventory.pointParent = inventory.transform;
            // Builds the slot dialog inactive so its references are set before it starts; it reads
            // the price when activated.
            BuySlotBag Dialog()
            {
                GameObject go = Panel("BuySlotBag", canvas);
                go.SetActive(false);
                var buy = go.AddComponent<BuySlotBag>();
                buy.textPrice = Ui<Text>("Price", go.transform);
                buy._Inventory = inventory;
                go.SetActive(true);
                return buy;
            }
            GameManager.totalGem = 99;
            BuySlotBag slots = Dialog();
            // The first extra slots cost 100; 99 gems cannot pay, so the bag stays at 40 and
            // notice 13 shows.
            Assert.Equal("100", slots.textPrice.text);
            slots.OnclickOK();
            Assert.Equal(new[] { 99, 40 }, new int[] { GameManager.totalGem, GameManager.totalSlotBag });
            Assert.Equal(13, NoticeShown(inventory.transform));

            GameManager.totalGem = 250;
            slots = Dialog();
            slots.OnclickOK();
            EngineLoop.Step();
            // 250 − 100 = 150 gems and 40 + 4 = 44 slots; the inventory shows 0/44 with 44 boxes
            // active, and the dialog destroys itself.
            Assert.Equal(new[] { 150, 44 }, new int[] { GameManager.totalGem, GameManager.totalSlotBag });
            Assert.Equal("0/44", inventory.textNumberItem.text);
            Assert.Equal(44, inventory.boxSlot.Count(b => b.activeSelf));
            Assert.True(slots == null);
            // The next slot purchase costs 200.
            Assert.Equal("200", Dialog().textPrice.text);
        }

        [Fact]
        public void DoubleGoldCountsDownFromItsSavedDateAndAPaidWeekendAddsThreeDays()
        {
            GameManager._saveDayDoubleGold = 3;
            // Gold doubling for 3 days started 26 hours ago leaves 72 − 26 = 46 hours, shown one
            // second short as 45:59:59.
            GameManager._saveTimeDoubleGold = DateTime.Now.AddHours(-26).ToBinary().ToString();
            GameManager._saveDayDoubleExp = 1;
            // Exp doubling for 1 day started 2 days ago has run out: its timer is hidden and its
            // day count reset to 0.
            GameManager._saveTimeDoubleExp = DateTime.Now.AddDays(-2).ToBinary().ToString();
            OpenStore(InappController.doubleGold);
            SystemShopController shop = Shop();
            var page = Ui<ShopDoubleGoldExp>("Double", shop.transform);
            page._systemShop = shop;
            page._textTimeGold = Ui<Text>("TimeGold", page.transform);
            page._textTimeExp = Ui<Text>("TimeExp", page.transform);
            page._txtPriceGold = Ui<Text>("PriceGold", page.transform);
            page._txtPriceExp = Ui<Text>("PriceExp", page.transform);
            shop.gameObject.SetActive(true);
            EngineLoop.Step();
            Assert.Equal("4,99 €", page._txtPriceGold.text);
            Assert.Equal("45:59:59", page._textTimeGold.text);
            Assert.False(page._textTimeExp.gameObject.activeSelf);
            Assert.Equal(0, (int)GameManager._saveDayDoubleExp);

            // Paying adds 3 days: the day count goes to 6 and the timer gains 72 hours, from
            // 45:59:59 to 117:59:59.
            page.OnclickBuygold();
            StoreStandIn.PayPending();
            Assert.Equal("117:59:59", page._textTimeGold.text);
            Assert.Equal(6, (int)GameManager._saveDayDoubleGold);
            // Ten steps of 0.1 seconds take one second off the timer.
            EngineLoop.Step(10, 0.1f);
            Assert.Equal("117:59:58", page._textTimeGold.text);
        }
    }
}
