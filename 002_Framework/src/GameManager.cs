/*
 * Holds the game's global state as static fields, most of them ObscuredInt, grouped into
 * currencies, team and heroes, stage progress, battle, events and account. GetYourReward grants
 * each code through AddReward and then shows all pairs at once through ShowReward, while
 * GetYourNoReward only shows them. The popup methods are partial: this part logs each message and
 * hands off to the bodies in GameManagerPopups. Coin, gem and stone rewards are also reported to
 * Firebase Analytics through LogEarnCurrency.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using Firebase.Analytics;
using UnityEngine;

/// <summary>
/// The game's shared state: currencies, team and hero progress, stage keys, daily and event
/// counters, the account, and the battle lists. Everything the game keeps between runs is written
/// by SaveGame and read back by LoadGame (PlayerPrefs).
/// </summary>
public static partial class GameManager
{
    /// <summary>Difficulty values held in key_EasyHardHelll.</summary>
    public static class Difficult
    {
        /// <summary>
        /// The three values 0, 1 and 2 match the three slots in each row of idChallenge and
        /// conditionChallenge.
        /// </summary>
        public const int normal = 0;
        public const int hard = 1;
        public const int hell = 2;
    }

    /// <summary>Tutorial values compared with GameManager.Tutorial.</summary>
    public static class TutorialStep
    {
        public const int None = 0;
        public const int killEnemies = 1;
    }

    /// <summary>Stage numbers of the special maps.</summary>
    public static class map
    {
        public const int mapLava = 24;
    }

    /// <summary>
    /// NumberHeroes sets the length of levelHero and expHero, and NumberStages the length of every
    /// per-stage array and the row count of idChallenge and conditionChallenge, so changing either
    /// one resizes all of them.
    /// </summary>
    public const int NumberHeroes = 17;
    public const int NumberStages = 84;

    #region currencies
    /// <summary>
    /// ObscuredInt converts implicitly to and from int, which is why += with an int works in
    /// AddReward and why ToIntArray can copy values out.
    /// </summary>
    public static ObscuredInt totalCoin = 0;
    public static ObscuredInt totalGem = 0;
    public static ObscuredInt totalStone = 0;
    public static ObscuredInt totalEnergy = 0;
    public static ObscuredInt totalTicket = 0;
    public static ObscuredInt totalTicketRaid = 0;
    public static ObscuredInt totalAncientToken = 0;
    public static ObscuredInt totalBlackPearl = 0;
    public static ObscuredInt totalLeafSpecial = 0;
    public static ObscuredInt totalCoinChao = 0;
    public static ObscuredInt totalPointTeam = 0;
    public static ObscuredInt totalSlotBag = 40;
    public static ObscuredInt coinStage = 0;

    /// <summary>
    /// These lengths bound the reward codes AddReward accepts: 100 to 105 for MaterialUpgrade and
    /// 200 to 286 for NumberMaterial.
    /// </summary>
    public static ObscuredInt[] NumberMaterial = new ObscuredInt[87];
    public static ObscuredInt[] MaterialUpgrade = new ObscuredInt[6];
    public static ObscuredInt[] MaterialCondition = new ObscuredInt[2];
    public static ObscuredInt[] MaterialFragment = new ObscuredInt[3];
    public static List<int> AllDropMaterial = new List<int>();
    #endregion

    #region team and heroes
    public static ObscuredInt levelTeam = 1;
    public static ObscuredInt expTeam = 0;
    public static ObscuredInt maxHeroBattle = 1;
    /// <summary>
    /// Indexed by hero number, 0 to 16.
    /// </summary>
    public static ObscuredInt[] levelHero = new ObscuredInt[NumberHeroes];
    public static ObscuredInt[] expHero = new ObscuredInt[NumberHeroes];
    public static ObscuredInt[] levelPet = new ObscuredInt[6];
    public static int[] heroesBattle = { 0, -1, -1 };
    public static ObscuredInt idHrOtherMode = -1;
    public static ObscuredInt idHrPVP = 0;
    public static ObscuredInt[] idPotionSupport = { -1, -1, -1, -1, -1 };
    public static ObscuredInt[] numberPotionSupport = new ObscuredInt[5];
    /// <summary>Extra percent per awaken level of an item.</summary>
    public static ObscuredInt[] percentItemAwaken = { 0, 5, 10, 15, 20, 30 };
    /// <summary>Per item level and set combo: the set bonus kind and its percent.</summary>
    public static ObscuredInt[][] idCsSet = new ObscuredInt[11][];
    /// <summary>
    /// The 11 outer slots of idCsSet and CsSetItem start as null. Each row must be assigned before
    /// it is indexed, unlike idChallenge, whose rows are built on the spot.
    /// </summary>
    public static ObscuredInt[][] CsSetItem = new ObscuredInt[11][];
    public static ObscuredInt[] levelTalentAtk = new ObscuredInt[14];
    public static ObscuredInt[] levelTalentDef = new ObscuredInt[14];
    public static ObscuredInt[] levelTalentSupport = new ObscuredInt[14];
    public static int[] levelTalentAtkFake = new int[14];
    public static int[] levelTalentDefFake = new int[14];
    public static int[] levelTalentSupportFake = new int[14];
    public static ObscuredInt _saveResetTalent = 0;
    #endregion

    #region progress
    public static ObscuredInt stage = 0;
    public static ObscuredInt key_stageEasy = 0;
    public static ObscuredInt key_stageHard = 0;
    public static ObscuredInt key_stageHell = 0;
    public static ObscuredInt key_EasyHardHelll = 0;
    public static ObscuredInt key_EasyHardHelllOtherMode = 0;
    /// <summary>
    /// Every per-stage array below holds 84 entries, indexed 0 to 83, so map.mapLava (24) falls
    /// inside them.
    /// </summary>
    public static ObscuredInt[] key_starEasy = new ObscuredInt[NumberStages];
    public static ObscuredInt[] key_starHard = new ObscuredInt[NumberStages];
    public static ObscuredInt[] key_starHell = new ObscuredInt[NumberStages];
    public static ObscuredInt[] bonusEasy = new ObscuredInt[NumberStages];
    public static ObscuredInt[] bonusHard = new ObscuredInt[NumberStages];
    public static ObscuredInt[] bonusHell = new ObscuredInt[NumberStages];
    public static ObscuredInt[] countBonusStageEasy = new ObscuredInt[NumberStages];
    public static ObscuredInt[] countBonusStageHard = new ObscuredInt[NumberStages];
    public static ObscuredInt[] countBonusStageHell = new ObscuredInt[NumberStages];
    public static ObscuredInt key_UnlockMap = 0;
    public static ObscuredInt key_mapExtension = 0;
    public static ObscuredInt key_floorsTower = 1;
    public static ObscuredInt key_goldDungeon = 1;
    public static ObscuredInt key_dailyDungeon = 2;
    public static ObscuredInt[] key_worldBoss = { 1, 1, 1, 1, 1, 1, 1 };
    public static ObscuredInt idWorldBoss = 0;
    public static ObscuredInt idDay = 0;
    /// <summary>Per stage and difficulty: the challenge kind and its condition value.</summary>
    public static ObscuredInt[][] idChallenge = Enumerable.Range(0, NumberStages).Select(i => new ObscuredInt[3]).ToArray();
    /// <summary>
    /// Select builds a new three-slot array for each of the 84 stages, so no two rows share storage
    /// and writing one stage's challenge leaves the others alone.
    /// </summary>
    public static ObscuredInt[][] conditionChallenge = Enumerable.Range(0, NumberStages).Select(i => new ObscuredInt[3]).ToArray();
    public static ObscuredInt Tutorial = 0;
    public static ObscuredInt TutorialNoSave = 0;
    public static int indexLoading = 0;
    public static int indexMain = 0;
    public static int indexPickStage = -1;
    public static ObscuredInt countStarArena = 0;
    public static ObscuredInt countStart = 0;
    public static ObscuredInt countOutputGame = 0;
    public static ObscuredInt countResetKeyArena = 0;
    public static ObscuredInt checkItemRefresh = 0;
    public static ObscuredInt timeCDEnergy = 0;
    #endregion

    #region battle
    /// <summary>
    /// These static lists outlive any single scene. They keep their entries until code clears them.
    /// </summary>
    public static List<GameObject> AllEnemies = new List<GameObject>();
    public static List<GameObject> AllHeroes = new List<GameObject>();
    public static bool NextWave;
    /// <summary>0 running, 1 on hold, 2 cleared.</summary>
    public static int isStop = 0;
    public static bool isLose;
    public static ObscuredInt isMS = 0;
    public static ObscuredInt countDropItem = 0;
    #endregion

    #region daily, shop and events
    public static ObscuredInt[] BonusDailyRewards = new ObscuredInt[35];
    public static ObscuredInt[] BonusEvent = new ObscuredInt[7];
    public static ObscuredInt _saveLoginEvent = 0;
    public static ObscuredInt countMonth = 0;
    public static ObscuredInt[] dailyCollect = new ObscuredInt[6];
    public static ObscuredInt countDailyCollect = 0;
    public static int typeAds = 0;
    public static int[] _promoPack = new int[9];
    public static ObscuredInt countShowPromo = 0;
    public static ObscuredInt countFirstPurchase = 0;
    public static ObscuredInt _saveDay = 0;
    public static ObscuredInt _saveTimeReceiveSoul = 0;
    public static ObscuredInt _saveTimeReceiveSmallGemMine = 0;
    public static ObscuredInt _saveTimeReceiveBigGemMine = 0;
    public static ObscuredInt _saveDayDoubleExp = 0;
    public static ObscuredInt _saveDayDoubleGold = 0;
    public static ObscuredInt _saveSupportStartGame = 0;
    public static ObscuredString _saveTime = string.Empty;
    public static ObscuredString _saveTimeItemShop = string.Empty;
    public static ObscuredString _saveTimeGoldMine = string.Empty;
    public static ObscuredString _saveTimeEnergyMine = string.Empty;
    public static ObscuredString _saveTimeSoulMine = string.Empty;
    public static ObscuredString _saveTimeSmallGemMine = string.Empty;
    public static ObscuredString _saveTimeBigGemMine = string.Empty;
    public static ObscuredString _saveTimeEventWeek = string.Empty;
    public static ObscuredString _saveTimeEventMonth = string.Empty;
    public static ObscuredString _saveTimeDoubleExp = string.Empty;
    public static ObscuredString _saveTimeDoubleGold = string.Empty;
    public static ObscuredString _saveDayMiniCard = string.Empty;
    public static ObscuredString _saveTimeMiniCard = string.Empty;
    public static ObscuredString _saveDayBigCard = string.Empty;
    public static ObscuredString _saveTimeBigCard = string.Empty;

    public static ObscuredInt progressCollectIngotEvent = 0;
    public static ObscuredInt progressMissionSpecialEvent = 0;
    public static ObscuredInt progressSpendGemEvent = 0;
    public static ObscuredInt progressSummonEvent = 0;
    /// <summary>
    /// Four ascending goals for each event's progress counter.
    /// </summary>
    public static int[] maxProgressCollectIngot = { 10, 30, 60, 100 };
    public static int[] maxProgressMissionSpecial = { 10, 30, 60, 100 };
    public static int[] maxProgressSummonEvent = { 10, 30, 60, 100 };
    public static ObscuredInt[] BonusCollectIngotEvent = new ObscuredInt[5];
    public static ObscuredInt[] BonusMissionSpecialEvent = new ObscuredInt[5];
    public static ObscuredInt[] BonusSummonEvent = new ObscuredInt[5];
    public static ObscuredInt idHeroSummonEvent = 0;
    public static ObscuredInt BonusHeroSummonEvent = 0;
    public static ObscuredInt typeEventWeek = 0;
    public static ObscuredInt pointEvent = 0;
    public static ObscuredInt numberSnowman = 0;
    public static ObscuredInt[] numberItemEvent = new ObscuredInt[3];
    public static ObscuredInt ItemOpenInvenEvent = 0;
    public static ObscuredInt key_KillBossEvent = 0;
    public static int isEvent = 0;
    public static int[] idMissionDaily = new int[5];
    public static int[] idMissionEvent = new int[5];
    /// <summary>Goal of each event mission, by idMission.</summary>
    public static ObscuredInt[] maxprogressEvent = { 5, 100, 3, 3, 3, 1, 3, 2, 3, 2, 1, 3, 1 };
    #endregion

    #region account and settings
    /// <summary>
    /// These account strings and isLogin are written and read under keys of the same names by
    /// SaveGame and LoadGame.
    /// </summary>
    public static string userId = string.Empty;
    public static string userName = string.Empty;
    public static string userFBId = string.Empty;
    public static string userGGId = string.Empty;
    /// <summary>0 none, 2 Facebook, 3 Google.</summary>
    public static int isLogin = 0;
    public static ObscuredInt _collectFanpage = 0;
    public static ObscuredInt _collectGroup = 0;
    public static ObscuredInt shareCollected = 0;
    public static List<string> _listNewFriends = new List<string>();
    public static List<int> _listLikeComment = new List<int>();
    public static List<int> _listDislikeComment = new List<int>();
    /// <summary>The id the next new item gets.</summary>
    public static ObscuredInt countList = 0;
    public static int isRate = 0;
    public static ObscuredInt idAvatar = 0;
    public static float key_sound = 1;
    public static float key_music = 1;
    public static string languageSave = string.Empty;
    #endregion

    /// <summary>
    /// Copies the ObscuredInt values into plain ints so that JsonHelper can write them. SaveGame
    /// uses it for every array it saves this way. An empty input gives an empty result, and a null
    /// input throws on Length.
    /// </summary>
    public static int[] ToIntArray(ObscuredInt[] array)
    {
        int[] result = new int[array.Length];
        for (int i = 0; i < array.Length; i++)
        {
            result[i] = array[i];
        }
        return result;
    }

    #region rewards
    /// <summary>
    /// Grants a reward and shows it under the parent. Codes: 0 coin, 1 gem, 2 stone, 5 energy,
    /// 6 ticket, 14 raid ticket, 100 + i upgrade material i, 200 + i craft material i. Codes 3 and 4
    /// (condition materials) are only shown: their callers add MaterialCondition themselves.
    /// </summary>
    public static void GetYourReward(int type, int number, Transform parent)
    {
        // Wraps the single pair in one-element arrays, so one reward and many rewards go through
        // the same grant-then-show path.
        GetYourReward(new int[] { type }, new int[] { number }, parent);
    }

    public static void GetYourReward(int[] type, int[] number, Transform parent)
    {
        // Reads number[i] for each code in type, so number must be at least as long as type, or
        // the loop throws part way through, after some rewards are already granted.
        for (int i = 0; i < type.Length; i++)
        {
            AddReward(type[i], number[i]);
        }
        // Shows all pairs in one popup after every grant, including codes that AddReward ignored.
        ShowReward(type, number, parent);
    }

    /// <summary>Shows the reward popup only; the caller has granted the reward already.</summary>
    public static void GetYourNoReward(int type, int number, Transform parent)
    {
        // Same wrapping as GetYourReward, but nothing is added to any counter.
        GetYourNoReward(new int[] { type }, new int[] { number }, parent);
    }

    public static void GetYourNoReward(int[] type, int[] number, Transform parent)
    {
        ShowReward(type, number, parent);
    }

    static void ShowReward(int[] type, int[] number, Transform parent)
    {
        // Logs one line per call, such as "Reward: 0 x100, 1 x5" for 100 coins and 5 gems.
        Debug.Log("Reward: " + string.Join(", ", type.Select((t, i) => t + " x" + number[i])));
        ShowRewardPopup(type, number, parent);
    }

    static void AddReward(int type, int number)
    {
        // Unlisted codes reach default. For example, 103 adds to MaterialUpgrade[3] and 205 adds
        // to NumberMaterial[5].
        switch (type)
        {
            // Only coin, gem and stone are reported to analytics. Energy and both ticket kinds are
            // added silently.
            case 0:
                totalCoin += number;
                LogEarnCurrency("Reward", "Coin", number);
                break;
            case 1:
                totalGem += number;
                LogEarnCurrency("Reward", "Gem", number);
                break;
            case 2:
                totalStone += number;
                LogEarnCurrency("Reward", "Stone", number);
                break;
            case 5:
                totalEnergy += number;
                break;
            case 6:
                totalTicket += number;
                break;
            case 14:
                totalTicketRaid += number;
                break;
            default:
                // The upper bounds come from the array lengths. 106 is out of range and falls
                // through to the next test, where it fails too.
                if (type >= 100 && type < 100 + MaterialUpgrade.Length)
                {
                    MaterialUpgrade[type - 100] += number;
                }
                else if (type >= 200 && type < 200 + NumberMaterial.Length)
                {
                    // 200 maps to NumberMaterial[0] and 286 to its last entry. Any code that
                    // matches no case and no range, such as 3, 4 or 150, changes nothing.
                    NumberMaterial[type - 200] += number;
                }
                break;
        }
    }

    /// <summary>The popups (GameManagerPopups.cs) need the UI; without it they only log.</summary>
    static partial void ShowRewardPopup(int[] type, int[] number, Transform parent);
    /// <summary>
    /// A partial void method with no body elsewhere does nothing when called. Here
    /// GameManagerPopups supplies the bodies, and the Debug.Log calls before them run either way.
    /// </summary>
    static partial void ShowNotificationPopup(string text, Transform parent);
    static partial void ShowInfoModePopup(string title, string description, Transform parent);

    public static void ShowNotification(string text, Transform parent)
    {
        // The log line comes first, so the text is recorded even if building the popup fails.
        Debug.Log("Notification: " + text);
        ShowNotificationPopup(text, parent);
    }

    public static void ShowInfoMode(string title, string description, Transform parent)
    {
        Debug.Log("Info: " + title + " - " + description);
        ShowInfoModePopup(title, description, parent);
    }
    #endregion

    #region analytics
    public static void LogEarnCurrency(string source, string currency, int number)
    {
        // Uses Firebase's standard event and parameter names for gaining virtual currency, so its
        // reports can recognise them. The value parameter is the amount granted.
        FirebaseAnalytics.LogEvent("earn_virtual_currency", new Parameter[]
        {
            new Parameter("item_name", source),
            new Parameter("virtual_currency_name", currency),
            new Parameter("value", number)
        });
    }

    public static void LogSpendCurrency(string source, string currency, int number)
    {
        FirebaseAnalytics.LogEvent("spend_virtual_currency", new Parameter[]
        {
            new Parameter("item_name", source),
            new Parameter("virtual_currency_name", currency),
            new Parameter("value", number)
        });
    }

    /// <summary>
    /// A shortcut for events that carry a single integer parameter.
    /// </summary>
    public static void LogEventFireBase(string eventName, string parameterName, int value)
    {
        FirebaseAnalytics.LogEvent(eventName, parameterName, value);
    }
    #endregion
}
