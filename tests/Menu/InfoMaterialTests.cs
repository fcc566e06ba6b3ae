using System.Linq;
using System.Text.Json;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Menu.MenuUi;

namespace Tests.Menu
{
    public class InfoMaterialTests : EngineTest
    {
        static DialogInfoMaterial Dialog(Transform parent) =>
            Object.Instantiate(Resources.Load("_MaterialShow/DialogInfo") as GameObject, parent).GetComponent<DialogInfoMaterial>();

        static string[] Shown(DialogInfoMaterial d) =>
            new[] { d._nameMatTxt.text, d._desMatTxt.text, d.GetComponentInChildren<IconMaterial>().textNumber.text };

        [Fact]
        public void MaterialScreenListsOwnedMaterialsAndShowsTheirInfo()
        {
            Fill(GameManager.NumberMaterial, (ObscuredInt)0);
            Fill(GameManager.MaterialUpgrade, (ObscuredInt)0);
            Fill(GameManager.MaterialCondition, (ObscuredInt)0);
            GameManager.MaterialUpgrade[0] = 2;
            GameManager.MaterialCondition[0] = 1;
            GameManager.NumberMaterial[0] = 4;

            Transform canvas = Panel("Canvas", null).transform;
            var craft = Ui<SystemCraftAndUpgrade>("Craft", canvas);
            GameObject go = Panel("Materials", craft.transform);
            go.SetActive(false);
            var system = go.AddComponent<SystemMaterial>();
            system._systemCraftAndUpgrade = craft;
            system.posBg = System.Array.ConvertAll(Panels(4, "Slot", go.transform), p => p.transform);
            system._Material = PrefabBuilder.Build(JsonDocument.Parse(@"{""name"": ""Material"", ""components"": [{""type"": ""UnityEngine.RectTransform""},
                {""type"": ""MaterialShow"", ""fields"": {""textNumber"": {""ref"": ""Number""}}}],
                ""children"": [{""name"": ""Number"", ""components"": [{""type"": ""UnityEngine.RectTransform""}, {""type"": ""UnityEngine.UI.Text""}]}]}").RootElement);
            go.SetActive(true);
            EngineLoop.Step();

            MaterialShow[] shown = System.Array.ConvertAll(system.posBg, s => s.childCount > 0 ? s.GetChild(0).GetComponent<MaterialShow>() : null);
            Assert.Equal(new[] { "1:0:2", "2:0:1", "0:0:4" }, new[] { 0, 1, 2 }.Select(i => shown[i].typeMaterial + ":" + shown[i].type + ":" + shown[i].textNumber.text));
            Assert.Null(shown[3]);

            shown[2].OnclickMaterial();
            Assert.Equal(new[] { "Iron Ore", "Used to craft weapons.", "4" }, Shown(craft.GetComponentInChildren<DialogInfoMaterial>()));

            // The first-purchase screen shows an item's info with the id alone.
            var firstPurchase = Ui<FirstPurchase>("FirstPurchase", canvas);
            firstPurchase.btnGet = Panel("Get", firstPurchase.transform);
            firstPurchase.textReward = Panel("Reward", firstPurchase.transform);
            firstPurchase.ShowInfoItem(1000);
            Assert.Equal(new[] { "Dragon Wing", "A blade light as a feather.", "" }, Shown(firstPurchase.GetComponentInChildren<DialogInfoMaterial>()));
            DialogInfoMaterial named = Dialog(canvas);
            named.ShowDialogItemShow("WpWasp", 1, false);
            Assert.Equal(new[] { "Wasp", "Stings twice.", "1" }, Shown(named));
        }

        /// <summary>The craft and upgrade screen shows a second upgrade stone and a swamp monster's drop, each with its own icon.</summary>
        [Fact]
        public void EveryUpgradeAndCraftMaterialOpensItsInfo()
        {
            GameManager.MaterialUpgrade[1] = 3;
            GameManager.NumberMaterial[12] = 2;
            var craft = Ui<SystemCraftAndUpgrade>("Craft", Panel("Canvas", null).transform);
            craft.ShowInfoMateral(1, 1);
            craft.ShowInfoMateral(0, 12);
            DialogInfoMaterial[] shown = craft.GetComponentsInChildren<DialogInfoMaterial>();
            Assert.Equal(new[] { "Upgrade Stone", "Raises an item by one level.", "3" }, Shown(shown[0]));
            Assert.Equal(new[] { "Swamp Pearl", "Used to craft items.", "2" }, Shown(shown[1]));
            Assert.Equal(new[] { "icon101(Clone)", "icon212(Clone)" }, shown.Select(d => d.GetComponentInChildren<IconMaterial>().name));
        }

        [Fact]
        public void HeroSoulsShareOneIconWithTheHerosPicture()
        {
            DialogInfoMaterial soul = Dialog(Panel("Canvas", null).transform);
            soul.ShowDialog(503, 2);
            IconMaterial icon = soul.GetComponentInChildren<IconMaterial>();
            Assert.Equal("icon500(Clone)", icon.name);
            Assert.Equal("Hero Soul", soul._nameMatTxt.text);
            Assert.Same(Resources.Load<Sprite>("IconHero/iconHero-3"), icon.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite);
            Assert.Equal(503, icon.idMat);
        }
    }
}
