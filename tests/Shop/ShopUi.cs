/*
 * Builds the menu-scene objects that the shop and daily-reward tests click through, over a player
 * reset to zero. The constructor zeroes GameManager currencies, save days and arrays, reloads
 * DataController and drops any store controller, then makes a canvas and a main controller. Shop,
 * Bundles, Chests and Daily hang their screens under that canvas, wiring only the child objects,
 * texts and sprites their scripts read. Screens are created inactive, so a test wires pages first,
 * then calls SetActive(true) and steps the engine loop. RewardsShown and NoticeShown read back
 * which popups ended up on screen.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using static Tests.Menu.MenuUi;

namespace Tests.Shop
{
    /// <summary>The shop and daily-reward screens as the menu scene holds them, over a fresh player.</summary>
    public abstract class ShopTest : EngineTest
    {
        /// <summary>
        /// Root that every screen is parented to; RewardsShown searches beneath it.
        /// </summary>
        protected readonly Transform canvas;
        /// <summary>
        /// Made once per test over the canvas and given to each screen as its main controller.
        /// </summary>
        protected readonly MainController main;

        protected ShopTest()
        {
            // These GameManager members are static, so every value a test may read is reset here;
            // otherwise one test's purchases would carry into the next.
            GameManager.totalCoin = 0;
            GameManager.totalGem = 0;
            GameManager.totalStone = 0;
            GameManager.totalEnergy = 0;
            GameManager.totalSlotBag = 40;
            GameManager.countFirstPurchase = 0;
            GameManager.countMonth = 0;
            // Unlike the other save fields, which are zeroed or emptied, _saveDay is set to
            // today's DayOfYear.
            GameManager._saveLoginEvent = 0;
            GameManager._saveDay = System.DateTime.Now.DayOfYear;
            GameManager._saveDayDoubleGold = 0;
            GameManager._saveDayDoubleExp = 0;
            GameManager._saveDayMiniCard = string.Empty;
            GameManager._saveDayBigCard = string.Empty;
            // Empty restock time: the item-shop test relies on this to have stock generated and
            // tomorrow's time written.
            GameManager._saveTimeItemShop = string.Empty;
            Fill(GameManager.levelHero, (ObscuredInt)0);
            Fill(GameManager.MaterialUpgrade, (ObscuredInt)0);
            Fill(GameManager.MaterialCondition, (ObscuredInt)0);
            Fill(GameManager.BonusDailyRewards, (ObscuredInt)0);
            Fill(GameManager.BonusEvent, (ObscuredInt)0);
            Fill(GameManager._promoPack, 0);
            Fill(DailyRewards.CheckClickPromo, 0);
            // Data is loaded only after the resets; the tests then add rows to, or clear, its
            // lists.
            DataController.LoadData();
            DataController.ListMissionSystem.Add(new MissionMain { idMission = 37 });
            // Cleared so a controller left by an earlier test is not reused; OpenStore creates a
            // new InappController when a test needs store prices.
            InappController.m_StoreController = null;
            canvas = Panel("Canvas", null).transform;
            main = Main(canvas);
        }

        /// <summary>The store knows these prices; the game's purchase object starts (the Loading scene makes it).</summary>
        protected static void OpenStore(params string[] ids)
        {
            // Every id gets the same 4.99 price, set before the controller exists.
            foreach (string id in ids) StoreStandIn.SetPrice(id, 4.99m);
            // The controller is added on a new object and one step is run, so it starts up against
            // the prices just set.
            new GameObject("InappController").AddComponent<InappController>();
            EngineLoop.Step();
        }

        protected static Sprite[] Sprites(int count, string name)
        {
            var sprites = new Sprite[count];
            // Loads Art/<name>0, Art/<name>1 and so on in order; Resources.Load returns null for a
            // missing asset, leaving that slot null.
            for (int i = 0; i < count; i++) sprites[i] = Resources.Load<Sprite>("Art/" + name + i);
            return sprites;
        }

        /// <summary>The reward popups shown under the canvas, as their rows' texts.</summary>
        protected List<string> RewardsShown()
        {
            var shown = new List<string>();
            // GetComponentsInChildren skips inactive objects by default, so only popups actually
            // showing are read. Each row's first Text gives its entry, which makes the list
            // ordered by popup, then by row.
            foreach (NotificeRewardGeneral popup in canvas.GetComponentsInChildren<NotificeRewardGeneral>())
                foreach (Transform row in popup.content)
                    shown.Add(row.GetComponentInChildren<Text>().text);
            return shown;
        }

        /// <summary>The shop screen (inactive until the test has filled its pages).</summary>
        protected SystemShopController Shop()
        {
            GameObject go = Panel("Shop", canvas);
            // Inactive so the test can add pages such as Bundles and Chests before the shop's
            // scripts run.
            go.SetActive(false);
            // On an inactive object, AddComponent defers Awake and OnEnable until activation, so
            // the fields set below are in place when they run.
            var shop = go.AddComponent<SystemShopController>();
            shop._Main = main;
            shop.pointParent = Panel("PointParent", go.transform).transform;
            // Three buy buttons, which the item-shop tests show or hide per stocked row.
            shop.btnBuyItems = Panels(3, "BtnBuy", go.transform);
            return shop;
        }

        protected static ShopBundle Bundles(SystemShopController shop)
        {
            var bundle = Ui<ShopBundle>("Bundles", shop.transform);
            bundle._ShopCon = shop;
            bundle.PackFishBone = Panel("PackFishBone", bundle.transform);
            bundle.NotificeBuy = Panel("NotificeBuy", bundle.transform);
            // Starts hidden because the tests check that it opens on a buy and closes on OK.
            bundle.NotificeBuy.SetActive(false);
            bundle._txtPriceKarma = Ui<Text>("PriceKarma", bundle.transform);
            bundle._txtPriceBundle1 = Ui<Text>("PriceBundle1", bundle.transform);
            bundle._txtPriceBundle2 = Ui<Text>("PriceBundle2", bundle.transform);
            return bundle;
        }

        protected static ShopChest Chests(SystemShopController shop)
        {
            var chest = Ui<ShopChest>("Chests", shop.transform);
            Transform t = chest.transform;
            chest._ShopCon = shop;
            chest.InfoChest = Panel("InfoChest", t);
            chest.btnOneTen = Panel("OneTen", t);
            chest.btnRedItem = Panel("RedItem", t);
            chest.nameChest = Ui<Text>("Name", t);
            chest.textPriceChestOne = Ui<Text>("PriceOne", t);
            chest.textPriceChestTen = Ui<Text>("PriceTen", t);
            chest.DesChest = Ui<Text>("Des", t);
            chest.BonusChest = Ui<Text>("Bonus", t);
            chest._skeletonChest = Ui<global::Spine.Unity.SkeletonGraphic>("Chest", t);
            chest._skeletonChest.skeletonDataAsset = Resources.Load<global::Spine.Unity.SkeletonDataAsset>("Spine/Chest_SkeletonData");
            // The chest skeleton comes from a Resources asset and starts looping its close1
            // animation.
            chest._skeletonChest.startingAnimation = "close1";
            chest._skeletonChest.startingLoop = true;
            return chest;
        }

        /// <summary>The toast the shop shows last, or -1.</summary>
        protected static int NoticeShown(Transform parent)
        {
            NotificeController[] shown = parent.GetComponentsInChildren<NotificeController>();
            // Returns typeNotifice of the last active NotificeController in hierarchy order, or −1
            // when none is under parent.
            return shown.Length == 0 ? -1 : shown[shown.Length - 1].typeNotifice;
        }

        /// <summary>The daily reward screen with its 35 day boxes, 9 tabs and the offer buttons (not started).</summary>
        protected DailyRewards Daily()
        {
            GameObject go = Panel("DailyRewards", canvas);
            go.SetActive(false);
            var d = go.AddComponent<DailyRewards>();
            Transform t = go.transform;
            // The cast holds because Panel's object carries a RectTransform.
            d.mainDaily = (RectTransform)Panel("Main", t).transform;
            d.pointReds = Panels(9, "PointRed", t);
            d.systemAll = Panels(9, "Tab", t);
            // Tab buttons must carry Images, so they are made with Many<Image> and then turned
            // into their GameObjects.
            d.btnTabs = System.Array.ConvertAll(Many<Image>(9, "BtnTab", t), i => i.gameObject);
            d.posTabAll = Panels(9, "PosTab", t);
            d.boxBonus = new Transform[35];
            // Each of the 35 boxes gets an Icon child with an Image. iconBonus below reads child 0
            // of each box, so Icon must stay the box's first child.
            for (int i = 0; i < 35; i++)
            {
                d.boxBonus[i] = Ui<Image>("Box" + i, t).transform;
                Ui<Image>("Icon", d.boxBonus[i]);
            }
            d.Ticked = Panels(35, "Ticked", t);
            d.textBonus = Many<Text>(35, "Bonus", t);
            d.iconBonus = System.Array.ConvertAll(d.boxBonus, b => b.GetChild(0).GetComponent<Image>());
            // Loads 21 bonus sprites, then 2 button and 2 background sprites, all from Art.
            d.spriteBonus = Sprites(21, "bonus");
            d._boxGreenItem = Panel("BoxGreen", t);
            d.tickedEvent = Panels(7, "TickedEvent", t);
            d.systemLeft = Panels(2, "Left", t);
            d.btnOff = Many<Image>(2, "BtnLeft", t);
            d.spriteBtn = Sprites(2, "btn");
            d.bgAll = Sprites(2, "bg");
            // These fields are set by name through reflection as plain Panels. GetField(string)
            // finds only public fields, so a name that is not a public field of DailyRewards gives
            // null and SetValue then throws.
            foreach (string f in new[] { "btnCollect", "btnCollectx2", "Selected", "btnBuyFishBone", "btnBuyShimon", "btnBuyAzula", "btnBuyMonthly", "btnBuyMiniMonthly", "btnBuyStarter", "btnBuyLevelUp" })
                typeof(DailyRewards).GetField(f).SetValue(d, Panel(f, t));
            // Every public Text field still null after the wiring above gets a Text named after
            // the field, so texts assigned by hand are kept.
            foreach (System.Reflection.FieldInfo f in typeof(DailyRewards).GetFields())
                if (f.FieldType == typeof(Text) && f.GetValue(d) == null) f.SetValue(d, Ui<Text>(f.Name, t));
            d.selectTab = Panel("SelectTab", t).transform;
            d.pointParent = Panel("PointParent", t).transform;
            // SetDataItemsInGame sits on the same object as DailyRewards.
            d._SetIt = go.AddComponent<SetDataItemsInGame>();
            d._main = main;
            return d;
        }
    }
}
