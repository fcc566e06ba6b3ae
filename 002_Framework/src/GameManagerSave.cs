/*
 * Saves and restores the local game through PlayerPrefs. SaveGame writes the UserStandard record
 * under KeyUserStandard, seven DataController lists as JsonHelper arrays, and the account strings,
 * counters and small arrays under keys of their own, then flushes. LoadGame rebuilds the lists
 * from DataController's tables, stops there on a new game, and otherwise reads every key back
 * under the same names. The two methods are paired only by their key strings, so a key renamed in
 * one but not the other silently loses that value.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// The local save. The fields UserStandard covers go as its record (JsonUtility); the six player
/// lists go as JsonHelper arrays, as DialogFirstLogin sends and restores them; the other kept
/// fields go as PlayerPrefs values of their own.
/// </summary>
public static partial class GameManager
{
    /// <summary>
    /// LoadGame treats the presence of this key as the sign that a save exists.
    /// </summary>
    public const string KeyUserStandard = "UserStandard";

    public static void SaveGame()
    {
        // CreateUserInfo builds a snapshot of the live fields, and JsonUtility serialises it as
        // one object.
        PlayerPrefs.SetString(KeyUserStandard, JsonUtility.ToJson(UserStandard.CreateUserInfo()));
        // JsonUtility cannot write a bare array or list at the top level, so each list is turned
        // into an array and passed through JsonHelper.
        PlayerPrefs.SetString("ItemBags", JsonHelper.ToJson(DataController.ItemBags.ToArray(), true));
        PlayerPrefs.SetString("HeroInfo", JsonHelper.ToJson(DataController.ListHeroInfo.ToArray(), true));
        PlayerPrefs.SetString("MissionSystem", JsonHelper.ToJson(DataController.ListMissionSystem.ToArray(), true));
        PlayerPrefs.SetString("MissionDaily", JsonHelper.ToJson(DataController.ListMissionDaily.ToArray(), true));
        PlayerPrefs.SetString("ItemRefresh", JsonHelper.ToJson(DataController.ListItemRefresh.ToArray(), true));
        PlayerPrefs.SetString("NewMonster", JsonHelper.ToJson(DataController.ListNewMonster.ToArray(), true));
        PlayerPrefs.SetString("MissionEvent", JsonHelper.ToJson(DataController.ListMissionEvent.ToArray(), true));

        // Each key string here must match its counterpart in LoadGame exactly.
        PlayerPrefs.SetString("userId", userId);
        PlayerPrefs.SetString("userName", userName);
        PlayerPrefs.SetString("userFBId", userFBId);
        PlayerPrefs.SetString("userGGId", userGGId);
        PlayerPrefs.SetInt("isLogin", isLogin);
        PlayerPrefs.SetInt("isRate", isRate);
        PlayerPrefs.SetString("_listNewFriends", JsonHelper.ToJson(_listNewFriends.ToArray()));
        PlayerPrefs.SetInt("key_mapExtension", key_mapExtension);
        PlayerPrefs.SetInt("countStarArena", countStarArena);
        PlayerPrefs.SetInt("countShowPromo", countShowPromo);
        PlayerPrefs.SetInt("countDailyCollect", countDailyCollect);
        PlayerPrefs.SetInt("_saveResetTalent", _saveResetTalent);
        PlayerPrefs.SetInt("progressCollectIngotEvent", progressCollectIngotEvent);
        PlayerPrefs.SetInt("progressMissionSpecialEvent", progressMissionSpecialEvent);
        PlayerPrefs.SetInt("progressSpendGemEvent", progressSpendGemEvent);
        PlayerPrefs.SetInt("progressSummonEvent", progressSummonEvent);
        PlayerPrefs.SetInt("idHeroSummonEvent", idHeroSummonEvent);
        PlayerPrefs.SetInt("BonusHeroSummonEvent", BonusHeroSummonEvent);
        PlayerPrefs.SetInt("typeEventWeek", typeEventWeek);
        PlayerPrefs.SetInt("pointEvent", pointEvent);
        PlayerPrefs.SetInt("numberSnowman", numberSnowman);
        PlayerPrefs.SetInt("ItemOpenInvenEvent", ItemOpenInvenEvent);
        PlayerPrefs.SetInt("key_KillBossEvent", key_KillBossEvent);
        // ObscuredInt arrays are copied into plain int arrays first, and LoadArray turns them back
        // on load.
        PlayerPrefs.SetString("idPotionSupport", JsonHelper.ToJson(ToIntArray(idPotionSupport)));
        PlayerPrefs.SetString("dailyCollect", JsonHelper.ToJson(ToIntArray(dailyCollect)));
        PlayerPrefs.SetString("numberItemEvent", JsonHelper.ToJson(ToIntArray(numberItemEvent)));
        PlayerPrefs.SetString("BonusCollectIngotEvent", JsonHelper.ToJson(ToIntArray(BonusCollectIngotEvent)));
        PlayerPrefs.SetString("BonusMissionSpecialEvent", JsonHelper.ToJson(ToIntArray(BonusMissionSpecialEvent)));
        PlayerPrefs.SetString("BonusSummonEvent", JsonHelper.ToJson(ToIntArray(BonusSummonEvent)));
        // Writes to storage now rather than when the application quits, so a crash after this
        // point keeps the save.
        PlayerPrefs.Save();
        Debug.Log("Game saved");
    }

    /// <summary>
    /// Starts the player's lists from the tables, then reads the save over them when there is one.
    /// Returns whether a save was found.
    /// </summary>
    public static bool LoadGame()
    {
        // Runs before the save check, so a new game still gets the lists built from the tables.
        // With a save, those lists are then replaced.
        DataController.LoadData();
        // Only this key is checked. The other keys are read as they are, and a missing int key
        // reads as 0, the PlayerPrefs default.
        if (!PlayerPrefs.HasKey(KeyUserStandard))
        {
            Debug.Log("No save: a new game");
            return false;
        }
        UserStandard.ParseUserData(JsonUtility.FromJson<UserStandard>(PlayerPrefs.GetString(KeyUserStandard)));
        // Each list is replaced whole by the saved array, not merged with the table version.
        DataController.ItemBags = JsonHelper.FromJson<ItemController>(PlayerPrefs.GetString("ItemBags")).ToList();
        DataController.ListHeroInfo = JsonHelper.FromJson<HeroInfo>(PlayerPrefs.GetString("HeroInfo")).ToList();
        DataController.ListMissionSystem = JsonHelper.FromJson<MissionMain>(PlayerPrefs.GetString("MissionSystem")).ToList();
        DataController.ListMissionDaily = JsonHelper.FromJson<MissionMain>(PlayerPrefs.GetString("MissionDaily")).ToList();
        DataController.ListItemRefresh = JsonHelper.FromJson<ItemsRefresh>(PlayerPrefs.GetString("ItemRefresh")).ToList();
        DataController.ListNewMonster = JsonHelper.FromJson<int>(PlayerPrefs.GetString("NewMonster")).ToList();
        DataController.ListMissionEvent = JsonHelper.FromJson<MissionMain>(PlayerPrefs.GetString("MissionEvent")).ToList();

        userId = PlayerPrefs.GetString("userId");
        userName = PlayerPrefs.GetString("userName");
        userFBId = PlayerPrefs.GetString("userFBId");
        userGGId = PlayerPrefs.GetString("userGGId");
        // The ints come back through PlayerPrefs.GetInt and are assigned to ObscuredInt fields
        // through implicit conversion.
        isLogin = PlayerPrefs.GetInt("isLogin");
        isRate = PlayerPrefs.GetInt("isRate");
        _listNewFriends = JsonHelper.FromJson<string>(PlayerPrefs.GetString("_listNewFriends")).ToList();
        key_mapExtension = PlayerPrefs.GetInt("key_mapExtension");
        countStarArena = PlayerPrefs.GetInt("countStarArena");
        countShowPromo = PlayerPrefs.GetInt("countShowPromo");
        countDailyCollect = PlayerPrefs.GetInt("countDailyCollect");
        _saveResetTalent = PlayerPrefs.GetInt("_saveResetTalent");
        progressCollectIngotEvent = PlayerPrefs.GetInt("progressCollectIngotEvent");
        progressMissionSpecialEvent = PlayerPrefs.GetInt("progressMissionSpecialEvent");
        progressSpendGemEvent = PlayerPrefs.GetInt("progressSpendGemEvent");
        progressSummonEvent = PlayerPrefs.GetInt("progressSummonEvent");
        idHeroSummonEvent = PlayerPrefs.GetInt("idHeroSummonEvent");
        BonusHeroSummonEvent = PlayerPrefs.GetInt("BonusHeroSummonEvent");
        typeEventWeek = PlayerPrefs.GetInt("typeEventWeek");
        pointEvent = PlayerPrefs.GetInt("pointEvent");
        numberSnowman = PlayerPrefs.GetInt("numberSnowman");
        ItemOpenInvenEvent = PlayerPrefs.GetInt("ItemOpenInvenEvent");
        key_KillBossEvent = PlayerPrefs.GetInt("key_KillBossEvent");
        // The current array, with its starting values, such as idPotionSupport's five -1s, is
        // passed along with the saved data.
        idPotionSupport = LoadArray("idPotionSupport", idPotionSupport);
        dailyCollect = LoadArray("dailyCollect", dailyCollect);
        numberItemEvent = LoadArray("numberItemEvent", numberItemEvent);
        BonusCollectIngotEvent = LoadArray("BonusCollectIngotEvent", BonusCollectIngotEvent);
        BonusMissionSpecialEvent = LoadArray("BonusMissionSpecialEvent", BonusMissionSpecialEvent);
        BonusSummonEvent = LoadArray("BonusSummonEvent", BonusSummonEvent);
        // Logged after every read, so the numbers shown are the restored ones.
        Debug.Log("Save loaded: level " + levelTeam + ", coin " + totalCoin + ", gem " + totalGem + ", " + DataController.ItemBags.Count + " items");
        return true;
    }

    /// <summary>Reads a saved int array, padded like the UserStandard arrays.</summary>
    static ObscuredInt[] LoadArray(string key, ObscuredInt[] live)
    {
        // Reads the saved JSON as plain ints, then lets UserStandard.FixArrayIntServer fit it
        // against the live array before it replaces that field.
        return UserStandard.FixArrayIntServer(JsonHelper.FromJson<int>(PlayerPrefs.GetString(key)), live);
    }
}
