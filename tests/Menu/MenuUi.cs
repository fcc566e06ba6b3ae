using System;
using UnityEngine;
using UnityEngine.UI;

namespace Tests.Menu
{
    /// <summary>Builds the menu screens' scene objects as the scenes hold them (UI objects under a canvas).</summary>
    static class MenuUi
    {
        public static GameObject Panel(string name, Transform parent)
        {
            // The RectTransform is added at creation so UI components added later get a rect.
            // Passing false to SetParent keeps the local values rather than the world placement.
            var go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        public static T Ui<T>(string name, Transform parent) where T : Component => Panel(name, parent).AddComponent<T>();

        /// <summary>
        /// Each item is named by its index: "Stage" with count 12 gives Stage0 to Stage11. A count
        /// of zero gives an empty array.
        /// </summary>
        public static T[] Many<T>(int count, string name, Transform parent) where T : Component
        {
            var items = new T[count];
            for (int i = 0; i < count; i++) items[i] = Ui<T>(name + i, parent);
            return items;
        }

        /// <summary>
        /// Returns each item's game object, named as in Many (name plus index).
        /// </summary>
        public static GameObject[] Panels(int count, string name, Transform parent) => Array.ConvertAll(Many<RectTransform>(count, name, parent), t => t.gameObject);

        /// <summary>The main menu's root controller with its texts, red dots and panels.</summary>
        public static MainController Main(Transform canvas)
        {
            var main = Ui<MainController>("MainController", canvas);
            Transform t = main.transform;
            main.pointMid = Panel("PointMid", t).transform;
            main.textGold = Ui<Text>("Gold", t);
            main.textGem = Ui<Text>("Gem", t);
            main.textEnergy = Ui<Text>("Energy", t);
            main.textLevelTeam = Ui<Text>("Level", t);
            main.pointRedDailyReward = Panel("RedDaily", t);
            main.pointRedGift = Panel("RedGift", t);
            main.selectMap = Panel("SelectMap", t);
            main.inventory = Panel("Inventory", t);
            main.arena = Panel("Arena", t);
            main.chaoGate = Panel("ChaoGate", t);
            main.summoner = Panel("Summoner", t);
            main.craft = Panel("Craft", t);
            main.craftTabs = Panels(3, "CraftTab", main.craft.transform);
            // Every screen panel starts hidden, so only the home view shows. The craft tabs stay
            // active under their hidden parent.
            foreach (GameObject panel in new[] { main.selectMap, main.inventory, main.arena, main.chaoGate, main.summoner, main.craft })
                panel.SetActive(false);
            return main;
        }

        /// <summary>The ad wrapper the Loading scene makes on the first start.</summary>
        public static AdsVideoController Ads() => new GameObject("AdsVideoController").AddComponent<AdsVideoController>();

        /// <summary>
        /// Overwrites every element with the same value. An empty array is left as it is.
        /// </summary>
        public static void Fill<T>(T[] values, T value)
        {
            for (int i = 0; i < values.Length; i++) values[i] = value;
        }
    }
}
