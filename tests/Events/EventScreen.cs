using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Tests.Menu.MenuUi;

namespace Tests.Events
{
    /// <summary>
    /// A game past the tutorial goes from the Loading scene on to the main menu; the event screen
    /// over the menu, its panels built as the screen's prefab holds them (each panel's rows, bars
    /// and buttons; every panel points at the screen).
    /// </summary>
    public abstract class EventScreen : EngineTest
    {
        protected MainController Main;
        protected readonly SystemEventController Events;

        protected EventScreen()
        {
            SceneManager.SceneLoader = name => Main = name == "Main" ? Menu.MenuUi.Main(Panel("Canvas", null).transform) : null;
            GameManager.Tutorial = 8;
            GameManager.indexLoading = 0;
            new GameObject("Loading").AddComponent<LoadingController>();
            EngineLoop.Step();
            DataController.LoadData();
            GameManager.progressSummonEvent = 0;
            GameManager.progressCollectIngotEvent = 0;
            GameManager.progressMissionSpecialEvent = 0;
            GameManager.BonusHeroSummonEvent = 0;
            Fill(GameManager.BonusSummonEvent, (ObscuredInt)0);
            Fill(GameManager.BonusCollectIngotEvent, (ObscuredInt)0);
            Fill(GameManager.BonusMissionSpecialEvent, (ObscuredInt)0);
            Events = Ui<SystemEventController>("SystemEvent", Main.transform.parent);
            Events._main = Main;
            Events.pointRedWeek = Panel("RedWeek", Events.transform);
            Events.pointRedMonth = Panel("RedMonth", Events.transform);
        }

        /// <summary>A milestone panel (SummonEvent, CollectIngotEvent, ChallengeMissionSpecial): four rows.</summary>
        protected T Milestones<T>() where T : MonoBehaviour
        {
            T panel = Ui<T>(typeof(T).Name, Events.transform);
            Transform t = panel.transform;
            object[] fields =
            {
                "textProgress", Many<Text>(4, "Progress", t), "clipProgress", Many<Image>(4, "Bar", t),
                "textName", Many<Text>(4, "Name", t), "btnCollect", Panels(4, "Collect", t),
                "Collected", Panels(4, "Collected", t), "_systemEvent", Events
            };
            for (int i = 0; i < fields.Length; i += 2)
                typeof(T).GetField((string)fields[i]).SetValue(panel, fields[i + 1]);
            return panel;
        }

        /// <summary>The event mission list: five rows, closed until the test opens it.</summary>
        protected ChallengeEventController MissionList()
        {
            GameObject list = Panel("ChallengeEvent", Events.transform);
            list.SetActive(false);
            var challenge = list.AddComponent<ChallengeEventController>();
            challenge._missionEvent = Many<MissionEvent>(5, "Mission", list.transform);
            foreach (MissionEvent row in challenge._missionEvent)
            {
                Transform t = row.transform;
                (row.btnReceive, row.Received, row.btnGo) = (Panel("Receive", t), Panel("Received", t), Panel("Go", t));
                (row.clipProgress, row.textDesMission, row.textProgress) = (Ui<Image>("Bar", t), Ui<Text>("Des", t), Ui<Text>("Progress", t));
                row._systemEvent = Events;
            }
            return challenge;
        }

        public override void Dispose()
        {
            SceneManager.SceneLoader = null;
            base.Dispose();
        }

        protected static bool[] Shown(GameObject[] buttons) => System.Array.ConvertAll(buttons, b => b.activeSelf);
    }
}
