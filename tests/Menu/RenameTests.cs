using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Menu.MenuUi;

namespace Tests.Menu
{
    public class RenameTests : EngineTest
    {
        readonly InfoCharacterController info;

        public RenameTests()
        {
            // The ad wrapper exists before the panel opens, as it does after the Loading scene's
            // first start.
            Ads();
            info = Ui<InfoCharacterController>("InfoCharacter", Panel("Canvas", null).transform);
            info.textName = Ui<Text>("Name", info.transform);
        }

        /// <summary>The info panel's rename button: a new dialog from its prefab each time.</summary>
        EnterNameInfo Open()
        {
            info.OnclickChangeName();
            // The dialog is looked up only after one engine step.
            EngineLoop.Step();
            return info.GetComponentInChildren<EnterNameInfo>();
        }

        [Fact]
        public void FirstNameIsFreeThenARenameCostsGemsAfterConfirming()
        {
            // An empty name marks the first naming: the price stays hidden and no gems are taken.
            GameManager.userName = string.Empty;
            GameManager.totalGem = 600;
            GameManager.progressSpendGemEvent = 0;
            EnterNameInfo first = Open();
            Assert.False(first.GemPrice.activeSelf);
            first.textName.text = "Knight";
            first.OnclickAccept();
            EngineLoop.Step();
            // Unity's overloaded == treats a destroyed object as null, so this checks the dialog
            // was destroyed after accepting.
            Assert.True(first == null);
            Assert.Equal(new object[] { "Knight", "Knight", 600 }, new object[] { GameManager.userName, info.textName.text, (int)GameManager.totalGem });

            EnterNameInfo rename = Open();
            Assert.True(rename.GemPrice.activeSelf);
            rename.textName.text = "Paladin7";
            rename.OnclickAccept();
            // A rename first shows the confirmation notice. The name only changes on
            // OnclickOKSUre.
            Assert.True(rename.Notifice.activeSelf);
            Assert.Equal("Knight", GameManager.userName);
            rename.OnclickOKSUre();
            // 600 − 500 = 100 gems left, and the 500 spent is added to progressSpendGemEvent.
            Assert.Equal(new object[] { "Paladin7", 100, 500 }, new object[] { GameManager.userName, (int)GameManager.totalGem, (int)GameManager.progressSpendGemEvent });
        }

        [Fact]
        public void BadNamesAndTooFewGemsAreRefusedWithTheirNotice()
        {
            GameManager.userName = "Knight";
            GameManager.totalGem = 600;
            EnterNameInfo enter = Open();
            // Refused in order: empty, 3 characters, 17 characters, and a special character.
            // Allowed lengths run from 4 to 16.
            foreach (string typed in new[] { "", "abc", "abcdefghijklmnopq", "ab#cd" })
            {
                enter.textName.text = typed;
                enter.OnclickAccept();
            }
            // One gem below the 500 price.
            GameManager.totalGem = 499;
            enter.textName.text = "Valid";
            enter.OnclickAccept();

            Assert.Equal(new[]
            {
                "Notification: Please enter a name.", "Notification: A name must have 4 to 16 characters.",
                "Notification: A name must have 4 to 16 characters.", "Notification: Names cannot contain special characters.",
                "Notification: Not enough gems."
            }, Log.FindAll(l => l.StartsWith("Notification:")));
            // Each refusal leaves the confirmation hidden and the name and gems untouched.
            Assert.False(enter.Notifice.activeSelf);
            Assert.Equal(new object[] { "Knight", 499 }, new object[] { GameManager.userName, (int)GameManager.totalGem });
        }
    }
}
