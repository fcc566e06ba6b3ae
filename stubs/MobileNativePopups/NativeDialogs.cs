// Stand-in for the native-popups plugin's device bridge (MNAndroidNative, MNIOSNative,
// MNP_PlatformSettings). There is no phone here: each dialog the game shows is recorded in
// NativeDevice.Shown, and the host answers it through the alert's own onPopUpCallBack.
using System.Collections.Generic;
using UnityEngine;

public enum MNAndroidDialogTheme { ThemeDeviceDefaultDark }

public class MNP_PlatformSettings : ScriptableObject
{
    static MNP_PlatformSettings instance;

    public MNAndroidDialogTheme AndroidDialogTheme = MNAndroidDialogTheme.ThemeDeviceDefaultDark;

    /// <summary>The settings asset "MNP_PlatformSettings" from Resources, else the defaults.</summary>
    public static MNP_PlatformSettings Instance =>
        instance ??= Resources.Load<MNP_PlatformSettings>("MNP_PlatformSettings") ?? CreateInstance<MNP_PlatformSettings>();
}

public static class NativeDevice
{
    public class Dialog
    {
        public string Platform;
        public string Title;
        public string Message;
        public string Actions;
        public MNAndroidDialogTheme? Theme;
    }

    public static readonly List<Dialog> Shown = new List<Dialog>();
}

public static class MNAndroidNative
{
    public static void showMessage(string title, string message, string actions, MNAndroidDialogTheme theme) =>
        NativeDevice.Shown.Add(new NativeDevice.Dialog { Platform = "Android", Title = title, Message = message, Actions = actions, Theme = theme });
}

public static class MNIOSNative
{
    public static void showMessage(string title, string message, string actions) =>
        NativeDevice.Shown.Add(new NativeDevice.Dialog { Platform = "iOS", Title = title, Message = message, Actions = actions });
}
