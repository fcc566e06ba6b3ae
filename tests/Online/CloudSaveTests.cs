/*
 * Drives DialogFirstLogin's cloud save against the game server through sign-in, upload and
 * download. The first test signs in a new Facebook account, names it, uploads the local save and
 * later downloads it over changed local values. The second checks that failed sign-ins and a
 * server outage leave the login state and the coins unchanged. Dialog builds the screen from the
 * Objects and Texts names, and Text and Shown read one named child.
 */
using System;
using System.Linq;
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests.Online
{
    public class CloudSaveTests : OnlineTest
    {
        /// <summary>
        /// Children the tests show, hide or look up; the names in Texts below also get a Text
        /// component, so Text() can read them.
        /// </summary>
        static readonly string[] Objects = { "Board", "_choiceDataServer", "_notiSave", "_confirmSave" };
        static readonly string[] Texts = { "desNoticeLoadSave", "desRedNoticeLoadSave", "desConfirmLoadSave", "desRedConfirmLoadSave",
            "_desTypeNotice", "_titleChoiceData", "_txtBtnConFirmNotice", "_txtBtnConFirm", "_levelLocal", "_coinLocal", "_diamondLocal",
            "_nameLocal", "_levelServer", "_coinServer", "_diamondServer", "_nameServer" };

        static DialogFirstLogin Dialog() => Screen<DialogFirstLogin>(Objects, Texts);

        static string Text(Component dialog, string name) => dialog.transform.Find(name).GetComponent<Text>().text;

        static bool Shown(Component dialog, string name) => dialog.transform.Find(name).gameObject.activeSelf;

        [Fact]
        public void NewAccountRegistersThenUploadsAndDownloadsTheSave()
        {
            string loadedScene = null;
            // Records the scene name passed to the loader, so the download can be checked to
            // switch to Main.
            SceneManager.SceneLoader = name => loadedScene = name;
            // The id that sign-in yields here; both userFBId and userId take it.
            Environment.SetEnvironmentVariable("SIGNIN_USER_ID", "fb-7");
            GameManager.totalCoin = 300;
            GameManager.levelTeam = 4;
            DialogFirstLogin dialog = Dialog();
            // Hidden so each wait below can tell when the dialog shows it again.
            dialog.transform.Find("_notiSave").gameObject.SetActive(false);
            dialog.UploadDataUser();
            dialog.ClickChoiceFacebookLoad();
            // isLogin is 2 after Facebook sign-in; the Google sign-ins in this file and in
            // SignInTests give 3.
            Assert.Equal((2, "fb-7", "fb-7"), (GameManager.isLogin, GameManager.userFBId, GameManager.userId));
            StepUntil(() => dialog.transform.Find("Loading(Clone)") == null);
            Assert.False(Shown(dialog, "_notiSave"));    // no record yet: the name is asked first
            dialog.AcceptName("Ann");
            StepUntil(() => Shown(dialog, "_notiSave"));
            // The server column shows the values just registered: coins 300 and level 4 written as
            // Lv:4.
            Assert.Equal(("Ann", "300", "Lv:4"), (Text(dialog, "_nameServer"), Text(dialog, "_coinServer"), Text(dialog, "_levelServer")));

            // Changed after the notice opened: the record must hold 900, the value at Confirm
            // time, not the 300 shown.
            GameManager.totalCoin = 900;
            dialog.ConfirmNotice();
            dialog.Confirm();
            StepUntil(() => Log.Contains("Notification: " + ScriptLocalization.Get("Notification/saveDataServerSuccess")));
            Assert.Equal(900, JsonUtility.FromJson<UserStandard>(Server.Records["fb-7"].standardData).totalCoin);
            Assert.False(Shown(dialog, "_notiSave"));

            // Local values the download must overwrite with the record's 900 coins and the name
            // Ann.
            GameManager.totalCoin = 1;
            GameManager.userName = "Bob";
            // Emptied so the assertion below shows the list is filled from the record's
            // newMonster.
            DataController.ListNewMonster.Clear();
            dialog.DownloadDataUser();
            dialog.ClickChoiceFacebookLoad();
            StepUntil(() => Shown(dialog, "_notiSave"));
            Assert.Equal(("1", "900"), (Text(dialog, "_coinLocal"), Text(dialog, "_coinServer")));
            dialog.Confirm();
            EngineLoop.Step();
            Assert.Equal((900, "Ann", "fb-7", "Main"), ((int)GameManager.totalCoin, GameManager.userName, GameManager.userId, loadedScene));
            Assert.Equal(JsonHelper.FromJson<int>(Server.Records["fb-7"].newMonster), DataController.ListNewMonster.ToArray());
        }

        [Fact]
        public void CancelledSignInAndServerErrorChangeNothing()
        {
            GameManager.totalCoin = 300;
            DialogFirstLogin dialog = Dialog();
            dialog.transform.Find("_notiSave").gameObject.SetActive(false);
            dialog.DownloadDataUser();
            // With no SIGNIN_USER_ID set, both sign-ins fail and each logs the failure once.
            dialog.ClickChoiceGoogleLoad();
            dialog.ClickChoiceFacebookLoad();
            Assert.Equal(2, Log.Count(l => l == "Notification: Login Failed! Please check your connection and try again!"));
            Assert.Equal((0, ""), (GameManager.isLogin, GameManager.userId));

            Environment.SetEnvironmentVariable("SIGNIN_USER_ID", "gg-5");
            Server.Records["gg-5"] = new GameServer.SaveRecord { userID = "gg-5", userName = "Old", standardData = "{\"totalCoin\": 5}" };
            // Google sign-in now succeeds and a record for gg-5 exists, but with the server down
            // it must not be loaded.
            Server.Down = true;
            dialog.ClickChoiceGoogleLoad();
            string problem = "Notification: " + ScriptLocalization.Get("Notification/networkProblems");
            StepUntil(() => Log.Contains(problem));
            Assert.Equal((3, "gg-5"), (GameManager.isLogin, GameManager.userGGId));
            Assert.False(Shown(dialog, "_notiSave"));
            // Confirm with nothing loaded logs the network problem a second time and keeps the 300
            // coins.
            dialog.Confirm();
            Assert.Equal(2, Log.Count(l => l == problem));
            Assert.Equal(300, (int)GameManager.totalCoin);
        }
    }
}
