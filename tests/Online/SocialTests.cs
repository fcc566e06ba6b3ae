/*
 * Exercises DialogSocial's gift codes and social rewards against the game server. Open builds the
 * dialog with two page and two group panels and a code input. Submit enters a code and steps until
 * the expected outcome line appears in the log. The tests cover the sign-in asked for on a first
 * submit, rewards granted once, refused codes, and the gems for sharing, inviting, the fanpage and
 * the group.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Online
{
    public class SocialTests : OnlineTest
    {
        DialogSocial Open()
        {
            new GameObject("Ads").AddComponent<AdsVideoController>();
            // The fields string adds the page and group arrays and the input reference; the
            // children string adds the Code child holding the InputField.
            return Screen<DialogSocial>(new[] { "_panelFanpage", "_panelGroup", "_txtTomorrow", "Page0", "Page1", "Group0", "Group1" },
                new[] { "_txtCollectFanpage", "_txtCollectGroup" },
                @", ""dialogPage"": [{""ref"": ""Page0""}, {""ref"": ""Page1""}], ""dialogGroup"": [{""ref"": ""Group0""}, {""ref"": ""Group1""}], ""_inputCode"": {""ref"": ""Code""}",
                @", {""name"": ""Code"", ""components"": [{""type"": ""UnityEngine.UI.InputField""}]}");
        }

        /// <summary>Submits the code and waits for the line the dialog logs on the server's answer.</summary>
        void Submit(DialogSocial social, string code, string outcome)
        {
            // Searching from this index ignores matching lines logged by earlier submits, so the
            // second HELLO answer is awaited on its own.
            int before = Log.Count;
            social._inputCode.text = code;
            social.SubmitCode();
            StepUntil(() => Log.IndexOf(outcome, before) >= 0, 3000);
        }

        [Fact]
        public void GiftCodeAsksForSignInThenGrantsItsRewardsOnce()
        {
            DialogSocial social = Open();
            // Submitting while signed out opens a LoginDialog inside the social dialog instead of
            // sending the code.
            social.SubmitCode();
            LoginDialog login = social.GetComponentInChildren<LoginDialog>();
            Environment.SetEnvironmentVariable("SIGNIN_USER_ID", "fb-3");
            login.LoginWithFacebook();
            GameManager.totalGem = 10;
            GameManager.totalCoin = 0;

            // HELLO's answer lists item 1 x100 and item 0 x5000; gems go from 10 to 110, coins
            // from 0 to 5000, and the input is cleared.
            Submit(social, "HELLO", "Reward: 1 x100, 0 x5000");
            Assert.Equal(("", 110, 5000), (social._inputCode.text, (int)GameManager.totalGem, (int)GameManager.totalCoin));
            // The same code a second time is answered with a different line and leaves gems at
            // 110.
            Submit(social, "HELLO", "Ban da su dung code nay roi");
            Assert.Equal(110, (int)GameManager.totalGem);

            // Condition materials (codes 3 and 4) are granted too.
            int scroll = GameManager.MaterialCondition[0], leaf = GameManager.MaterialCondition[1];
            // Counted as differences, since the loaded save may already hold some of these
            // materials.
            Submit(social, "SCROLLS", "Reward: 3 x2, 4 x1");
            Assert.Equal((2, 1), (GameManager.MaterialCondition[0] - scroll, GameManager.MaterialCondition[1] - leaf));
        }

        [Fact]
        public void UsedExpiredAndUnknownCodesGrantNothing()
        {
            DialogSocial social = Open();
            // Signed in directly with Google, so no login dialog opens.
            GameManager.isLogin = 3;
            GameManager.userId = "gg-4";
            GameManager.totalGem = 10;
            // Each code is answered with its own line and none changes the 10 gems.
            Submit(social, "ONEUSE", "Code da su dung");
            Submit(social, "OLD", "Code da het han");
            Submit(social, "HELO", "Code khong chinh xac");
            Assert.Equal(10, (int)GameManager.totalGem);
        }

        [Fact]
        public void ShareInviteFanpageAndGroupGrantTheirGemsOnce()
        {
            DialogSocial social = Open();
            GameManager.totalGem = 0;
            GameManager.shareCollected = 0;
            GameManager._collectFanpage = 0;
            GameManager._collectGroup = 0;
            GameManager._listNewFriends.Clear();
            // 48 friends already invited, old1 among them.
            for (int i = 0; i < 48; i++) GameManager._listNewFriends.Add("old" + i);
            Environment.SetEnvironmentVariable("SIGNIN_USER_ID", "fb-5");
            // old1 is already in the list, so only the three new ids are added: 48 + 3 = 51.
            Environment.SetEnvironmentVariable("FB_INVITE_TO", "old1,new1,new2,new3");
            social.ShareApp();                       // not signed in: cancelled
            social.InviteFriends();                  // signs in first, then invites
            social.ShareApp();
            social.ShareApp();
            social.CollectFanpage();
            social.CollectFanpage();
            social.CollectGroup();
            social.CollectGroup();
            // Repeated clicks add nothing: the total is one grant each, 2 + 30 + 50 + 100 = 182.
            Assert.Equal(2 + 30 + 50 + 100, (int)GameManager.totalGem);
            Assert.Equal(51, GameManager._listNewFriends.Count);
            Assert.True(social._txtTomorrow.activeSelf);
        }
    }
}
