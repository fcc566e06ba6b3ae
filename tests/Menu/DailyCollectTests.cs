using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Tests.Menu.MenuUi;

namespace Tests.Menu
{
    public class DailyCollectTests : EngineTest
    {
        readonly MainController main;
        readonly DailyCollectDialog dialog;

        public DailyCollectTests()
        {
            Fill(GameManager.dailyCollect, (ObscuredInt)0);
            GameManager._saveDay = DateTime.Now.DayOfYear;
            GameManager.countDailyCollect = 1000;
            GameManager.typeAds = 1;
            DailyCollectDialog.isReceiveAds = false;
            DailyCollectDialog.timeReceiveAds = new DateTime(2000, 1, 1);
            Ads();
            Transform canvas = Panel("Canvas", null).transform;
            main = Main(canvas);
            GameObject go = Panel("DailyCollect", canvas);
            go.SetActive(false);
            dialog = go.AddComponent<DailyCollectDialog>();
            Transform t = go.transform;
            dialog.collectDialog = Panel("Collect", t);
            dialog.watchVideoDialog = Panel("WatchVideo", t);
            dialog._itemScroll = Panels(6, "Gift", dialog.collectDialog.transform);
            dialog._btnCollect = Panels(6, "BtnCollect", t);
            dialog._txtTimeRemain = Panels(6, "TimeRemain", t);
            dialog._txtReceived = Panels(6, "Received", t);
            dialog._timeRemaining = Many<Text>(6, "Time", t);
            dialog._txtTimeRemainNextAds = Ui<Text>("NextAds", t);
            dialog._btnWatchVideo = Panel("BtnWatchVideo", t);
            dialog._txtReceivedVideo = Panel("ReceivedVideo", t);
            dialog.materialSprite = new Sprite[3];
            dialog._itemRandom = Many<Image>(8, "AdGift", t);
            dialog._main = main;
            EngineLoop.Step();
        }

        int[] Totals() => new int[] { GameManager.totalCoin, GameManager.totalGem, GameManager.totalStone, GameManager.totalEnergy };

        static int[] Diff(int[] after, int[] before) => new[] { after[0] - before[0], after[1] - before[1], after[2] - before[2], after[3] - before[3] };

        [Fact]
        public void GiftsUnlockByPlaytimeAndAdsGrantThem()
        {
            dialog.gameObject.SetActive(true);
            EngineLoop.Step();
            Assert.Equal(new[] { true, true, false, false, false, false }, Array.ConvertAll(dialog._btnCollect, b => b.activeSelf));
            Assert.Equal("00:13:20", dialog._timeRemaining[2].text);
            Assert.True(dialog._btnWatchVideo.activeSelf);

            int[] before = Totals();
            dialog.CollectItem(1);
            dialog.CollectItem(1);
            Assert.Equal(new[] { 100, 0, 10, 2 }, Diff(Totals(), before));
            Assert.Equal(2, (int)GameManager.dailyCollect[1]);

            before = Totals();
            dialog.WatchVideo();
            EngineLoop.Step(2, 0.5f);
            Assert.Equal(new[] { 0, 5, 0, 0 }, Diff(Totals(), before));
            Assert.InRange(GameManager.typeAds, 0, 7);
            Assert.True(dialog._txtReceivedVideo.activeSelf);
            Assert.False(dialog._btnWatchVideo.activeSelf);
            Assert.StartsWith("Next video in 04:5", dialog._txtTimeRemainNextAds.text);

            dialog.CloseDialog();
            Assert.False(dialog.gameObject.activeSelf);
            Assert.True(main.pointRedGift.activeSelf);
            int[] now = Totals();
            Assert.Equal(new[] { now[0] + "", now[1] + "", now[3] + "" }, new[] { main.textGold.text, main.textGem.text, main.textEnergy.text });
        }

        [Fact]
        public void EachLaterGiftGrantsWhatItsPopupShows()
        {
            Fill(GameManager.MaterialUpgrade, (ObscuredInt)0);
            GameManager.countDailyCollect = 7200;
            dialog.gameObject.SetActive(true);
            EngineLoop.Step();

            int[] before = Totals();
            dialog.CollectItem(2);
            Assert.Contains("Reward: 0 x200, 2 x10, 5 x2, 1 x5", Log);
            Assert.Equal(2, Totals()[3] - before[3]);

            for (int i = 3; i < 6; i++) dialog.CollectItem(i);
            Assert.Contains("Reward: 0 x200, 2 x15, 5 x3, 1 x10, 100 x2", Log);
            Assert.Contains("Reward: 0 x400, 2 x15, 5 x5, 1 x15, 101 x2", Log);
            Assert.Contains("Reward: 0 x500, 14 x1, 3 x1, 1 x20, 102 x2, 6 x2", Log);
            Assert.Equal(new[] { 2, 2, 2 }, new[] { (int)GameManager.MaterialUpgrade[0], (int)GameManager.MaterialUpgrade[1], (int)GameManager.MaterialUpgrade[2] });
        }

        [Fact]
        public void PlaytimeUnlocksTheGiftsAcrossScenesAndANewDayStartsThemAgain()
        {
            new GameObject("PlaytimeCounter").AddComponent<PlaytimeCounter>();
            GameManager.dailyCollect[0] = 2;
            GameManager._saveDay = DateTime.Now.AddDays(-1).DayOfYear;
            Main(Panel("Canvas", null).transform);
            EngineLoop.Step();
            Assert.Equal(new[] { 0, 0 }, new int[] { GameManager.countDailyCollect, GameManager.dailyCollect[0] });

            EngineLoop.Step(330, 1f);
            dialog.gameObject.SetActive(true);
            EngineLoop.Step();
            Assert.Equal(new[] { true, false, false, false, false, false }, Array.ConvertAll(dialog._btnCollect, b => b.activeSelf));

            SceneManager.LoadScene("GamePlay");
            EngineLoop.Step(60, 1f);
            Assert.Equal(390, (int)GameManager.countDailyCollect);
        }

        [Fact]
        public void ReopenedDialogKeepsTheAdCooldownAndPutsTakenGiftsLast()
        {
            GameManager.dailyCollect[0] = 2;
            DailyCollectDialog.timeReceiveAds = DateTime.Now.AddSeconds(-200);
            dialog.gameObject.SetActive(true);
            EngineLoop.Step();
            Assert.Equal(5, dialog._itemScroll[0].transform.GetSiblingIndex());
            Assert.Equal(0, dialog._itemScroll[1].transform.GetSiblingIndex());
            Assert.False(dialog._btnWatchVideo.activeSelf);
            Assert.StartsWith("Next video in 01:3", dialog._txtTimeRemainNextAds.text);

            dialog.gameObject.SetActive(false);
            DailyCollectDialog.timeReceiveAds = DateTime.Now.AddSeconds(-300);
            dialog.gameObject.SetActive(true);
            EngineLoop.Step();
            Assert.True(dialog._btnWatchVideo.activeSelf);
            Assert.False(dialog._txtReceivedVideo.activeSelf);
        }
    }
}
