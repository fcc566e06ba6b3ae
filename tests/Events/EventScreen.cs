using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using static Tests.Menu.MenuUi;

namespace Tests.Events
{
    /// <summary>
    /// The main menu with the event screen over it, its panels built as the screen's prefab holds
    /// them (each panel's rows, bars and buttons; every panel points at the screen).
    /// </summary>
    public abstract class EventScreen : EngineTest
    {
        protected readonly MainController Main;
        protected readonly SystemEventController Events;

        protected EventScreen()
        {
            GameManager.progressSummonEvent = 0;
            GameManager.progressCollectIngotEvent = 0;
            GameManager.progressMissionSpecialEvent = 0;
            GameManager.BonusHeroSummonEvent = 0;
            Fill(GameManager.BonusSummonEvent, (ObscuredInt)0);
            Fill(GameManager.BonusCollectIngotEvent, (ObscuredInt)0);
            Fill(GameManager.BonusMissionSpecialEvent, (ObscuredInt)0);
            Transform canvas = Panel("Canvas", null).transform;
            Main = Menu.MenuUi.Main(canvas);
            Events = Ui<SystemEventController>("SystemEvent", canvas);
            Events._main = Main;
            Events.pointRedWeek = Panel("RedWeek", Events.transform);
            Events.pointRedMonth = Panel("RedMonth", Events.transform);
        }

        /// <summary>A milestone panel (SummonEvent, CollectIngotEvent, ChallengeMissionSpecial): five rows.</summary>
        protected T Milestones<T>() where T : MonoBehaviour
        {
            T panel = Ui<T>(typeof(T).Name, Events.transform);
            Transform t = panel.transform;
            object[] fields =
            {
                "textProgress", Many<Text>(5, "Progress", t), "clipProgress", Many<Image>(5, "Bar", t),
                "textName", Many<Text>(5, "Name", t), "btnCollect", Panels(5, "Collect", t),
                "Collected", Panels(5, "Collected", t), "_systemEvent", Events
            };
            for (int i = 0; i < fields.Length; i += 2)
                typeof(T).GetField((string)fields[i]).SetValue(panel, fields[i + 1]);
            return panel;
        }

        protected static bool[] Shown(GameObject[] buttons) => System.Array.ConvertAll(buttons, b => b.activeSelf);
    }
}
