/*
 * Signs in through the LoginDialog prefab from Resources, first with Facebook from a main menu
 * built by Screen and then with Google. It checks the account fields, that the Facebook sign-in
 * shows chaoGate and destroys the dialog after one step, and that Google keeps the earlier
 * Facebook id.
 */
using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests.Online
{
    public class SignInTests : OnlineTest
    {
        /// <summary>
        /// Instantiates the DialogLogin prefab and gives it the parent object it works under.
        /// </summary>
        static LoginDialog Open(GameObject parent)
        {
            var dialog = Object.Instantiate(Resources.Load<GameObject>("_UI/Dialog/DialogLogin")).GetComponent<LoginDialog>();
            dialog._parent = parent;
            return dialog;
        }

        [Fact]
        public void FacebookThenGoogleSignInSetTheAccountAndOpenTheOnlineMode()
        {
            new GameObject("Ads").AddComponent<AdsVideoController>();
            var main = Screen<MainController>(new[] { "chaoGate", "pointRedDailyReward", "pointRedGift" }, new[] { "textGold", "textGem", "textEnergy", "textLevelTeam" });
            // Hidden first so the assertion below shows that sign-in turns it on.
            main.chaoGate.SetActive(false);
            Environment.SetEnvironmentVariable("SIGNIN_USER_ID", "fb-1");
            LoginDialog dialog = Open(main.gameObject);
            dialog.typeLogin = 1;
            dialog._main = main;
            dialog.LoginWithFacebook();
            EngineLoop.Step();
            Assert.Equal((2, "fb-1", "fb-1"), (GameManager.isLogin, GameManager.userFBId, GameManager.userId));
            Assert.True(main.chaoGate.activeSelf);
            // A destroyed Unity object compares equal to null, so this checks the dialog removed
            // itself.
            Assert.True(dialog == null);

            Environment.SetEnvironmentVariable("SIGNIN_USER_ID", "gg-2");
            dialog = Open(main.gameObject);
            dialog.LoginWithGoogle();
            // Google overwrites isLogin and userId but leaves userFBId at fb-1.
            Assert.Equal((3, "gg-2", "gg-2", "fb-1"), (GameManager.isLogin, GameManager.userGGId, GameManager.userId, GameManager.userFBId));
        }
    }
}
