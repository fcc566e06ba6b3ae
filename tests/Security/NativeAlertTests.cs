/*
 * Shows Android and iOS native alerts and reads what NativeDevice recorded: platform, title,
 * message and the button labels joined with a vertical bar. The value passed to onPopUpCallBack
 * must reach OnComplete unchanged, and the popup object is destroyed after an engine step.
 */
using UnityEngine;
using Xunit;

namespace Tests.Security
{
    public class NativeAlertTests : EngineTest
    {
        [Fact]
        public void AndroidAlertShowsJoinedButtonsAndReportsTheChoice()
        {
            // Emptied so Assert.Single sees only this popup.
            NativeDevice.Shown.Clear();
            MNAndroidAlert popup = MNAndroidAlert.Create("Quit", "Leave the game?", new[] { "Yes", "No", "Later" });
            string choice = null;
            popup.OnComplete += r => choice = r;
            popup.Show();
            NativeDevice.Dialog shown = Assert.Single(NativeDevice.Shown);
            Assert.Equal(("Android", "Quit", "Leave the game?", "Yes|No|Later"), (shown.Platform, shown.Title, shown.Message, shown.Actions));
            // The Android dialog uses the theme from the platform settings.
            Assert.Equal(MNP_PlatformSettings.Instance.AndroidDialogTheme, shown.Theme);
            // Answers as the native side would, with "1"; OnComplete receives the same string.
            popup.onPopUpCallBack("1");
            Assert.Equal("1", choice);
            EngineLoop.Step();
            Assert.True(popup == null);
        }

        [Fact]
        public void IosAlertShowsJoinedButtonsAndReportsTheChoice()
        {
            NativeDevice.Shown.Clear();
            MNIOSAlert popup = MNIOSAlert.Create("Rate", "Rate us?", new[] { "OK", "Cancel" });
            string choice = null;
            popup.OnComplete += r => choice = r;
            popup.Show();
            Assert.Equal("OK|Cancel", Assert.Single(NativeDevice.Shown).Actions);
            popup.onPopUpCallBack("0");
            EngineLoop.Step();
            // Checked after the step, so the callback result outlives the popup's destruction.
            Assert.Equal("0", choice);
            Assert.True(popup == null);
        }
    }
}
