/*
 * Drives the shop screen through whole purchase flows for the fresh player that ShopTest builds.
 * Each test seeds currencies, saved stock and the restock time, then activates the screen and
 * steps the engine loop so its setup runs. It then clicks buttons and reads back GameManager
 * totals, DataController rows and the popups spawned under pointParent. The tests cover buying a
 * stocked row, a gem bundle, ten chests and a stone chest; stock generated from the item table
 * that survives a reopen; and a hero bundle for gems beside a store-priced bundle.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

namespace Tests.Shop
{
    /// <summary>
    /// Inherits the ShopTest constructor's reset of GameManager and DataController, plus its canvas
    /// and main controller, so each test starts from zero currencies and freshly loaded data.
    /// </summary>
    public class ShopTests : ShopTest
    {
        [Fact]
        public void ShopSellsARowAGemBundleAfterConfirmingTenChestsAndTheStoneChest()
        {
            // 300 coins pay exactly for row 0 below (valuePrice 300), which is why the assertion
            // after buying it expects 0 coins.
            GameManager.totalCoin = 300;
            // The assertions expect 300 gems after the gem bundle and 120 after ten chests priced
            // at 180.
            GameManager.totalGem = 1000;
            // Emptied so the later ItemBags counts see only the items that this test's chests add.
            DataController.ItemBags.Clear();
            // Today's stock, saved with its restock time.
            GameManager._saveTimeItemShop = System.DateTime.Today.AddDays(1).ToBinary().ToString();
            // Only two rows are stocked for three buy buttons, and after the first step the third
            // button is hidden. Row 0 sells 4 of upgrade material 3 for 300 of price kind 0, which
            // the coin assertion shows is coins.
            DataController.ListItemRefresh.Add(new ItemsRefresh { typeShop = 5, type = 3, numberShop = 4, idPrice = 0, valuePrice = 300 });
            // Row 1 is never bought; it is only opened at the end, where typeShop 0 makes its
            // popup show the gold texts.
            DataController.ListItemRefresh.Add(new ItemsRefresh { typeShop = 0, numberShop = 5000, idPrice = 1, valuePrice = 20 });
            SystemShopController shop = Shop();
            ShopBundle bundle = Bundles(shop);
            ShopChest chest = Chests(shop);
            shop.gameObject.SetActive(true);
            // One engine step so the newly activated screen has laid out its buttons before their
            // activeSelf is read.
            EngineLoop.Step();
            Assert.Equal(new[] { true, true, false }, shop.btnBuyItems.Select(b => b.activeSelf));

            // Only opens the confirm popup under pointParent; nothing is charged until OnclickOk.
            shop.OnclickBuyItem(0);
            EngineLoop.Step();
            InfoBuyItem info = shop.pointParent.GetComponentInChildren<InfoBuyItem>();
            // x4 is row 0's numberShop of 4.
            Assert.Equal("x4", info.textNumberOther.text);
            info.OnclickOk();
            EngineLoop.Step();
            // 300 coins minus the row's 300 leaves 0, and the row's 4 land in MaterialUpgrade[3],
            // the slot named by its type 3.
            Assert.Equal(new[] { 0, 4 }, new int[] { GameManager.totalCoin, GameManager.MaterialUpgrade[3] });
            Assert.Equal(1, DataController.ListItemRefresh[0].soldOut);
            Assert.False(shop.btnBuyItems[0].activeSelf);
            // Unity's overloaded == reports a destroyed component as null, so this checks that the
            // popup removed itself after the step.
            Assert.True(info == null);

            // Bundle 1 first shows the NotificeBuy confirm; the purchase happens on OnclickOK.
            bundle.OnclickBuyMaterial(1);
            Assert.True(bundle.NotificeBuy.activeSelf);
            bundle.OnclickOK();
            // Gems drop from 1000 to 300, coins go from 0 to 5000, and upgrade materials 3, 4 and
            // 5 each get 5. Slot 3 reads 9 because row 0 already gave it 4.
            Assert.Equal(new[] { 300, 5000, 9, 5, 5 }, new int[] { GameManager.totalGem, GameManager.totalCoin, GameManager.MaterialUpgrade[3], GameManager.MaterialUpgrade[4], GameManager.MaterialUpgrade[5] });
            Assert.False(bundle.NotificeBuy.activeSelf);
            NotificeReward board = shop.pointParent.GetComponentInChildren<NotificeReward>();
            Assert.True(board.groups[3].GetChild(1).gameObject.activeSelf);
            Assert.False(board.groups[3].GetChild(0).gameObject.activeSelf);

            // Selecting chest 1 fills its info texts: one opening costs 20 and ten cost 180.
            chest.OnclickOpenChest(1);
            Assert.Equal(new[] { "20", "180" }, new[] { chest.textPriceChestOne.text, chest.textPriceChestTen.text });
            chest.OnclickOpenTen();
            EngineLoop.Step();
            // 1000 − 700 for the bundle − 180 for ten openings leaves 120; the value is cast so
            // that Assert.Equal compares ints.
            Assert.Equal(120, (int)GameManager.totalGem);
            OpenChest opened = shop.pointParent.GetComponentInChildren<OpenChest>();
            Assert.Equal(10, opened.itemsOpened.Count);
            // All ten openings land in the bag as level 1 items with isUse −1; the bag was emptied
            // at the start, so nothing else can match.
            Assert.Equal(10, DataController.ItemBags.Count(i => i.levelID == 1 && i.isUse == -1));
            // The stone chest rolls a red item of its level.
            GameManager.totalStone = 5000;
            // Chest 7 is bought with the stones set just above.
            chest.OnclickOpenChest(7);
            Assert.Equal("Red Chest", chest.nameChest.text);
            chest.OnclickOpenRedItem();
            EngineLoop.Step();
            // Exactly one bag item of level 7 and colour 2 must come out of the red chest.
            Assert.Single(DataController.ItemBags, i => i.levelID == 7 && i.colour == 2);

            // Row 1 opens the same InfoBuyItem popup, this time filled with gold's name and
            // descriptions.
            shop.OnclickBuyItem(1);
            EngineLoop.Step();
            // Looked up again because the first popup was destroyed after its purchase.
            info = shop.pointParent.GetComponentInChildren<InfoBuyItem>();
            Assert.Equal(new[] { "Gold", "Gold coins, the kingdom's money.", "Used to buy, craft and upgrade." }, new[] { info.textName.text, info.textDes.text, info.textDesOther.text });
        }

        [Fact]
        public void ANewPlayersItemShopIsStockedFromTheItemTableUntilTheRestockTime()
        {
            // Enough coins for any generated row's price.
            GameManager.totalCoin = 10000;
            DataController.ItemBags.Clear();
            // No rows are added and _saveTimeItemShop is still empty from the constructor, so
            // opening the screen has to generate the stock itself.
            SystemShopController shop = Shop();
            shop.gameObject.SetActive(true);
            EngineLoop.Step();
            // Three rows are generated, one per buy button.
            Assert.Equal(new[] { true, true, true }, shop.btnBuyItems.Select(b => b.activeSelf));
            ItemsRefresh row = DataController.ListItemRefresh[0];
            // Looks up the item that row 0 was built from. The row is expected to carry typeShop
            // 3, the item's image and ten times its sell price as its buy price.
            ItemController template = DataController.GetInfoItemBytype(row.type, row.levelID, row.colour, row.heroID);
            Assert.Equal((3, template.nameImage, template.priceSell * 10), (row.typeShop, row.nameImage, row.valuePrice));

            shop.OnclickBuyItem(0);
            EngineLoop.Step();
            shop.pointParent.GetComponentInChildren<InfoBuyItem>().OnclickOk();
            // Coins drop by exactly the generated row's price.
            Assert.Equal(10000 - row.valuePrice, (int)GameManager.totalCoin);
            // Single() also checks that exactly one item was added to the emptied bag.
            Assert.Equal(template.nameImage, DataController.ItemBags.Single().nameImage);

            // Opened again the same day: the same stock, the bought row sold out.
            shop.gameObject.SetActive(false);
            // Re-enabling runs the screen's enable logic again; the restock time has not passed,
            // so no new stock is made.
            shop.gameObject.SetActive(true);
            // Same compares references, so the row object itself must have been kept, not rebuilt.
            Assert.Same(row, DataController.ListItemRefresh[0]);
            Assert.False(shop.btnBuyItems[0].activeSelf);
            // The restock time is saved as DateTime.ToBinary text; parsed back, it must be
            // midnight tomorrow.
            Assert.Equal(System.DateTime.Today.AddDays(1), System.DateTime.FromBinary(long.Parse(GameManager._saveTimeItemShop)));
        }

        [Fact]
        public void HeroBundleForGemsAndThePaidSoulGuardianBundle()
        {
            // The 200 gems all go on hero bundle 1, so the assertion after it expects 0.
            GameManager.totalGem = 200;
            GameManager.totalAncientToken = 0;
            // Every fragment slot is zeroed so the bundles' fragment rewards can be read as exact
            // counts.
            Tests.Menu.MenuUi.Fill(GameManager.MaterialFragment, (ObscuredInt)0);
            // Gives the soul guardian product a 4.99 price and starts InappController before the
            // shop is built.
            OpenStore(InappController.bundleSoulGuardian);
            SystemShopController shop = Shop();
            // The hero bundle page is assembled by hand with only the fields these clicks read.
            var hero = Tests.Menu.MenuUi.Ui<ShopBundleHero>("Heroes", shop.transform);
            hero._ShopCon = shop;
            hero.InfoBuyBundle = Tests.Menu.MenuUi.Panel("InfoBuyBundle", hero.transform);
            hero._txtPriceBundle = Tests.Menu.MenuUi.Ui<UnityEngine.UI.Text>("Price", hero.transform);
            shop.gameObject.SetActive(true);
            EngineLoop.Step();
            // The 4.99 from OpenStore reaches the price text in the store's formatted form.
            Assert.Equal("4,99 €", hero._txtPriceBundle.text);

            // Bundle 1 costs gems (200 → 0) and gives 30 ancient tokens, 15 of fragment 0, 8000
            // coins and 5 energy, all starting from 0.
            hero.OnclickBuyBundle(1);
            hero.OnclickOK();
            Assert.Equal(new[] { 0, 30, 15, 8000, 5 }, new int[] { GameManager.totalGem, GameManager.totalAncientToken, GameManager.MaterialFragment[0], GameManager.totalCoin, GameManager.totalEnergy });
            // Bundle 3 is the store-priced one; its rewards are only counted after
            // StoreStandIn.PayPending.
            hero.OnclickBuyBundle(3);
            hero.OnclickOK();
            UnityEngine.Purchasing.StoreStandIn.PayPending();
            // Ancient tokens go from 30 to 130 and fragment 2 gets 15, while fragment 0 keeps the
            // 15 from bundle 1.
            Assert.Equal(new[] { 130, 30, 15 }, new int[] { GameManager.totalAncientToken, GameManager.MaterialFragment[0], GameManager.MaterialFragment[2] });
            NotificeReward[] boards = shop.pointParent.GetComponentsInChildren<NotificeReward>();
            // One reward board per bundle; in group 2 the first board shows child 1 and the second
            // board shows child 3.
            Assert.Equal(new[] { 1, 3 }, boards.Select(b => Enumerable.Range(0, 4).First(i => b.groups[2].GetChild(i).gameObject.activeSelf)));
        }
    }
}
