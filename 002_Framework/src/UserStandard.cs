/*
 * Moves the player's progress between GameManager's static fields (plus
 * DetectedCheatController._cheatData) and a flat serializable record made only of ints, floats,
 * strings and int arrays. CreateUserInfo reads the live statics and packs them into a new
 * UserStandard through the long positional constructor. ParseUserData goes the other way and
 * writes a record's values back into those same statics. Some values are applied only when they
 * pass a check (non-zero, non-empty, above a threshold, non-null), so a default or missing value
 * in the record leaves the current game value in place. Arrays are merged by FixArrayIntServer:
 * the record's entries win, and the result is never shorter than the live array held at the time
 * of the call.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Time;
using DG.Tweening;

/// <summary>
/// Marked serializable so Unity's serializers can read and write the public fields below. Every
/// field has a counterpart in GameManager, or for _cheatData in DetectedCheatController. Adding a
/// field means touching four places in step: the field, the constructor parameter list, the
/// argument list in CreateUserInfo and the restore step in ParseUserData.
/// </summary>
[System.Serializable]
public class UserStandard
{
    /// <summary>
    /// Restored into DetectedCheatController rather than GameManager, and always copied back, even
    /// when it is zero.
    /// </summary>
    public int _cheatData;
    /// <summary>
    /// This field, _collectGroup, countMonth and avatarID are written back only when they are
    /// non-zero. A zero in the record keeps whatever GameManager already holds.
    /// </summary>
    public int _collectFanpage;
    public int _collectGroup;
    public int countMonth;
    /// <summary>
    /// Maps to GameManager.idAvatar; this is the only field here whose GameManager name differs.
    /// </summary>
    public int avatarID;

    /// <summary>
    /// The sound and music values travel as floats with no cast in either direction and are
    /// restored unconditionally.
    /// </summary>
    public float key_sound;
    public float key_music;

    public int Tutorial;
    public int key_UnlockMap;
    /// <summary>
    /// The constructor always assigns these three, so their initial values show only on an instance
    /// built without running it.
    /// </summary>
    public int key_dailyDungeon = 2;
    public int key_goldDungeon = 1;
    public int key_floorsTower = 1;
    public int countList;

    public int shareCollected;

    public int totalCoin;
    public int totalGem;
    public int totalCoinChao;
    public int totalPointTeam;
    public int totalStone;
    public int totalEnergy;
    public int totalTicket;
    public int totalAncientToken;
    /// <summary>
    /// ParseUserData applies this only when it is above 40. For example, a saved 40 or 12 leaves
    /// GameManager.totalSlotBag unchanged, while 45 replaces it.
    /// </summary>
    public int totalSlotBag;
    public int totalTicketRaid;
    public int totalBlackPearl;
    public int totalLeafSpecial;

    public int levelTeam;
    public int expTeam;

    public int key_stageEasy;
    public int key_stageHard;
    public int key_stageHell;

    public int maxHeroBattle;
    public int countStart;
    public int countDropItem;
    public int countResetKeyArena;
    public int countFirstPurchase;

    /// <summary>
    /// Restored unconditionally, so a null or empty value in the record overwrites the current
    /// language setting.
    /// </summary>
    public string languageSave;

    public int idHrPVP;

    public int checkItemRefresh;

    /// <summary>
    /// The int day and time counters in this group are restored unconditionally, including zero.
    /// </summary>
    public int _saveDay;
    public int _saveLoginEvent;
    public int _saveTimeReceiveSoul;
    public int _saveTimeReceiveSmallGemMine;
    public int _saveTimeReceiveBigGemMine;
    public int _saveDayDoubleExp;
    public int _saveDayDoubleGold;
    /// <summary>
    /// These string timestamps are restored only when non-null and non-empty. A record with "" for
    /// one of them keeps the live GameManager value.
    /// </summary>
    public string _saveTime;
    public string _saveTimeItemShop;
    public string _saveTimeGoldMine;
    public string _saveTimeEnergyMine;
    public string _saveTimeSoulMine;
    public string _saveTimeSmallGemMine;
    public string _saveTimeBigGemMine;
    public string _saveTimeEventWeek;
    public string _saveTimeEventMonth;
    public string _saveTimeDoubleExp;
    public string _saveTimeDoubleGold;

    public int timeCDEnergy;

    public int countOutputGame;

    /// <summary>
    /// GameManager keeps this and _listDislikeComment as lists. They are turned into arrays when
    /// saved and converted back to lists after merging on restore.
    /// </summary>
    public int[] _listLikeComment;

    public int[] _listDislikeComment;

    /// <summary>
    /// _promoPack, heroesBattle, idMissionDaily and idMissionEvent are passed straight from
    /// GameManager when saving, without ToIntArray. The other arrays go through
    /// GameManager.ToIntArray.
    /// </summary>
    public int[] _promoPack;

    public int[] heroesBattle;
    public int[] idMissionDaily;
    public int[] idMissionEvent;
    public int[] expHero;
    public int[] levelHero;
    public int[] levelPet;
    public int[] levelTalentAtk;
    public int[] levelTalentDef;
    public int[] levelTalentSupport;
    public int[] numberPotionSupport;
    public int[] BonusDailyRewards;
    public int[] NumberMaterial;
    public int[] key_worldBoss;
    public int[] MaterialUpgrade;
    public int[] MaterialCondition;
    public int[] MaterialFragment;

    public int[] key_starEasy;
    public int[] key_starHard;
    public int[] key_starHell;

    public int[] bonusEasy;
    public int[] bonusHard;
    public int[] bonusHell;

    public int[] countBonusStageEasy;
    public int[] countBonusStageHard;
    public int[] countBonusStageHell;

    public int[] BonusEvent;

    /// <summary>
    /// The four card strings follow the same non-empty rule on restore as the _saveTime strings
    /// above.
    /// </summary>
    public string _saveDayMiniCard;
    public string _saveTimeMiniCard;
    public string _saveDayBigCard;
    public string _saveTimeBigCard;

    /// <summary>
    /// Restored unconditionally, like the int counters.
    /// </summary>
    public int _saveSupportStartGame;
    /// <summary>
    /// Positional constructor holding one parameter per field, in field order. Value parameters are
    /// copied as given. String and array parameters are guarded by null checks, and a null argument
    /// leaves that field at its default null. Arrays are stored by reference as passed in.
    /// </summary>
    public UserStandard(int _cheatData, int _collectFanpage, int _collectGroup, int countMonth, int avatarID, float key_sound, float key_music, int Tutorial, int key_UnlockMap, int key_dailyDungeon, int key_goldDungeon, int key_floorsTower, int countList, int shareCollected, int totalCoin, int totalGem, int totalCoinChao, int totalPointTeam, int totalStone, int totalEnergy, int totalTicket, int totalAncientToken, int totalSlotBag, int totalTicketRaid, int totalBlackPearl, int totalLeafSpecial, int levelTeam, int expTeam, int key_stageEasy, int key_stageHard, int key_stageHell, int maxHeroBattle, int countStart, int countDropItem, int countResetKeyArena, int countFirstPurchase, string languageSave, int idHrPVP, int checkItemRefresh, int _saveDay, int _saveLoginEvent, int _saveTimeReceiveSoul, int _saveTimeReceiveSmallGemMine, int _saveTimeReceiveBigGemMine, int _saveDayDoubleExp, int _saveDayDoubleGold, string _saveTime, string _saveTimeItemShop, string _saveTimeGoldMine, string _saveTimeEnergyMine,  string _saveTimeSoulMine, string _saveTimeSmallGemMine, string _saveTimeBigGemMine, string _saveTimeEventWeek, string _saveTimeEventMonth, string _saveTimeDoubleExp, string _saveTimeDoubleGold, int timeCDEnergy, int countOutputGame, int[] _listLikeComment, int[] _listDislikeComment, int[] _promoPack, int[] heroesBattle, int[] idMissionDaily, int[] idMissionEvent, int[] expHero, int[] levelHero, int[] levelPet, int[] levelTalentAtk, int[] levelTalentDef, int[] levelTalentSupport, int[] numberPotionSupport, int[] BonusDailyRewards, int[] NumberMaterial, int[] key_worldBoss, int[] MaterialUpgrade, int[] MaterialCondition, int[] MaterialFragment, int[] key_starEasy, int[] key_starHard, int[] key_starHell, int[] bonusEasy, int[] bonusHard, int[] bonusHell, int[] countBonusStageEasy, int[] countBonusStageHard, int[] countBonusStageHell, int[] BonusEvent, string _saveDayMiniCard, string _saveTimeMiniCard, string _saveDayBigCard, string _saveTimeBigCard, int _saveSupportStartGame)
    {
        this._cheatData = _cheatData;
        this._collectFanpage = _collectFanpage;
        this._collectGroup = _collectGroup;
        this.countMonth = countMonth;
        this.avatarID = avatarID;
        this.key_sound = key_sound;
        this.key_music = key_music;
        this.Tutorial = Tutorial;
        this.key_UnlockMap = key_UnlockMap;
        this.key_dailyDungeon = key_dailyDungeon;
        this.key_goldDungeon = key_goldDungeon;
        this.key_floorsTower = key_floorsTower;
        this.countList = countList;
        this.shareCollected = shareCollected;
        this.totalCoin = totalCoin;
        this.totalGem = totalGem;
        this.totalCoinChao = totalCoinChao;
        this.totalPointTeam = totalPointTeam;
        this.totalStone = totalStone;
        this.totalEnergy = totalEnergy;
        this.totalTicket = totalTicket;
        this.totalAncientToken = totalAncientToken;
        this.totalSlotBag = totalSlotBag;
        this.totalTicketRaid = totalTicketRaid;
        this.totalBlackPearl = totalBlackPearl;
        this.totalLeafSpecial = totalLeafSpecial;
        this.levelTeam = levelTeam;
        this.expTeam = expTeam;
        this.key_stageEasy = key_stageEasy;
        this.key_stageHard = key_stageHard;
        this.key_stageHell = key_stageHell;
        this.maxHeroBattle = maxHeroBattle;
        this.countStart = countStart;
        this.countDropItem = countDropItem;
        this.countResetKeyArena = countResetKeyArena;
        this.countFirstPurchase = countFirstPurchase;
        // With a null argument this block is skipped, and the field keeps the null it started
        // with. The same holds for each guarded string and array that follows.
        if (languageSave != null)
        {
            this.languageSave = languageSave;
        }
        this.idHrPVP = idHrPVP;
        this.checkItemRefresh = checkItemRefresh;
        this._saveDay = _saveDay;
        this._saveLoginEvent = _saveLoginEvent;
        this._saveTimeReceiveSoul = _saveTimeReceiveSoul;
        this._saveTimeReceiveSmallGemMine = _saveTimeReceiveSmallGemMine;
        this._saveTimeReceiveBigGemMine = _saveTimeReceiveBigGemMine;
        this._saveDayDoubleExp = _saveDayDoubleExp;
        this._saveDayDoubleGold = _saveDayDoubleGold;
        if (_saveTime != null)
        {
            this._saveTime = _saveTime;
        }
        if (_saveTimeItemShop != null)
        {
            this._saveTimeItemShop = _saveTimeItemShop;
        }
        if (_saveTimeGoldMine != null)
        {
            this._saveTimeGoldMine = _saveTimeGoldMine;
        }
        if (_saveTimeEnergyMine != null)
        {
            this._saveTimeEnergyMine = _saveTimeEnergyMine;
        }
        if (_saveTimeSoulMine != null)
        {
            this._saveTimeSoulMine = _saveTimeSoulMine;
        }
        if (_saveTimeSmallGemMine != null)
        {
            this._saveTimeSmallGemMine = _saveTimeSmallGemMine;
        }
        if (_saveTimeBigGemMine != null)
        {
            this._saveTimeBigGemMine = _saveTimeBigGemMine;
        }
        if (_saveTimeEventWeek != null)
        {
            this._saveTimeEventWeek = _saveTimeEventWeek;
        }
        if (_saveTimeEventMonth != null)
        {
            this._saveTimeEventMonth = _saveTimeEventMonth;
        }
        if (_saveTimeDoubleExp != null)
        {
            this._saveTimeDoubleExp = _saveTimeDoubleExp;
        }
        if (_saveTimeDoubleGold != null)
        {
            this._saveTimeDoubleGold = _saveTimeDoubleGold;
        }
        this.timeCDEnergy = timeCDEnergy;
        this.countOutputGame = countOutputGame;
        // Arrays are assigned as passed. CreateUserInfo supplies the arrays it builds or reads
        // from GameManager here, so it decides whether the record shares storage with live state.
        if (_listLikeComment != null)
        {
            this._listLikeComment = _listLikeComment;
        }
        if (_listDislikeComment != null)
        {
            this._listDislikeComment = _listDislikeComment;
        }
        if (_promoPack != null)
        {
            this._promoPack = _promoPack;
        }
        if (heroesBattle != null)
        {
            this.heroesBattle = heroesBattle;
        }
        if (idMissionDaily != null)
        {
            this.idMissionDaily = idMissionDaily;
        }
        if (idMissionEvent != null)
        {
            this.idMissionEvent = idMissionEvent;
        }
        if (expHero != null)
        {
            this.expHero = expHero;
        }
        if (levelHero != null)
        {
            this.levelHero = levelHero;
        }
        if (levelPet != null)
        {
            this.levelPet = levelPet;
        }
        if (levelTalentAtk != null)
        {
            this.levelTalentAtk = levelTalentAtk;
        }
        if (levelTalentDef != null)
        {
            this.levelTalentDef = levelTalentDef;
        }
        if (levelTalentSupport != null)
        {
            this.levelTalentSupport = levelTalentSupport;
        }
        if (numberPotionSupport != null)
        {
            this.numberPotionSupport = numberPotionSupport;
        }
        if (BonusDailyRewards != null)
        {
            this.BonusDailyRewards = BonusDailyRewards;
        }
        if (NumberMaterial != null)
        {
            this.NumberMaterial = NumberMaterial;
        }
        if (key_worldBoss != null)
        {
            this.key_worldBoss = key_worldBoss;
        }
        if (MaterialUpgrade != null)
        {
            this.MaterialUpgrade = MaterialUpgrade;
        }
        if (MaterialCondition != null)
        {
            this.MaterialCondition = MaterialCondition;
        }
        if (MaterialFragment != null)
        {
            this.MaterialFragment = MaterialFragment;
        } 
        if (key_starEasy != null)
        {
            this.key_starEasy = key_starEasy;
        }
        if (key_starHard != null)
        {
            this.key_starHard = key_starHard;
        }
        if (key_starHell != null)
        {
            this.key_starHell = key_starHell;
        }
        if (bonusEasy != null)
        {
            this.bonusEasy = bonusEasy;
        }
        if (bonusHard != null)
        {
            this.bonusHard = bonusHard;
        }
        if (bonusHell != null)
        {
            this.bonusHell = bonusHell;
        }
        if (countBonusStageEasy != null)
        {
            this.countBonusStageEasy = countBonusStageEasy;
        }
        if (countBonusStageHard != null)
        {
            this.countBonusStageHard = countBonusStageHard;
        }
        if (countBonusStageHell != null)
        {
            this.countBonusStageHell = countBonusStageHell;
        }
        if (BonusEvent != null)
        {
            this.BonusEvent = BonusEvent;
        }
        if (_saveDayMiniCard != null)
        {
            this._saveDayMiniCard = _saveDayMiniCard;
        }
        if (_saveTimeMiniCard != null)
        {
            this._saveTimeMiniCard = _saveTimeMiniCard;
        }
        if (_saveDayBigCard != null)
        {
            this._saveDayBigCard = _saveDayBigCard;
        }
        if (_saveTimeBigCard != null)
        {
            this._saveTimeBigCard = _saveTimeBigCard;
        }
        // The last value assignment; from here on the instance holds a full snapshot.
        this._saveSupportStartGame = _saveSupportStartGame;
    }
    /// <summary>
    /// Builds a snapshot of the current game state by reading every relevant GameManager static and
    /// DetectedCheatController._cheatData. Values are cast to int or string where needed, and
    /// array-like data is converted to int arrays. Nothing in GameManager is changed.
    /// </summary>
    public static UserStandard CreateUserInfo()
    {
        // Arguments are matched to the constructor purely by position, and most of them are ints.
        // Swapping two neighbours compiles cleanly but stores each value in the other's field, so
        // new entries must be added at exactly the same position as in the constructor.
        return new UserStandard(DetectedCheatController._cheatData, (int)GameManager._collectFanpage, (int)GameManager._collectGroup, (int)GameManager.countMonth, (int)GameManager.idAvatar, GameManager.key_sound, GameManager.key_music,
            (int)GameManager.Tutorial, (int)GameManager.key_UnlockMap, (int)GameManager.key_dailyDungeon, (int)GameManager.key_goldDungeon, (int)GameManager.key_floorsTower, (int)GameManager.countList, (int)GameManager.shareCollected,
            (int)GameManager.totalCoin, (int)GameManager.totalGem, (int)GameManager.totalCoinChao, (int)GameManager.totalPointTeam, (int)GameManager.totalStone, (int)GameManager.totalEnergy, (int)GameManager.totalTicket, (int)GameManager.totalAncientToken, (int)GameManager.totalSlotBag, (int)GameManager.totalTicketRaid, (int)GameManager.totalBlackPearl, (int)GameManager.totalLeafSpecial,
            (int)GameManager.levelTeam, (int)GameManager.expTeam, (int)GameManager.key_stageEasy, (int)GameManager.key_stageHard, (int)GameManager.key_stageHell, (int)GameManager.maxHeroBattle,
            (int)GameManager.countStart, (int)GameManager.countDropItem, (int)GameManager.countResetKeyArena, (int)GameManager.countFirstPurchase, GameManager.languageSave, (int)GameManager.idHrPVP, (int)GameManager.checkItemRefresh, (int)GameManager._saveDay,
            (int)GameManager._saveLoginEvent, (int)GameManager._saveTimeReceiveSoul, (int)GameManager._saveTimeReceiveSmallGemMine, (int)GameManager._saveTimeReceiveBigGemMine,
            (int)GameManager._saveDayDoubleExp, (int)GameManager._saveDayDoubleGold, (string)GameManager._saveTime, (string)GameManager._saveTimeItemShop, (string)GameManager._saveTimeGoldMine,
            (string)GameManager._saveTimeEnergyMine, (string)GameManager._saveTimeSoulMine, (string)GameManager._saveTimeSmallGemMine, (string)GameManager._saveTimeBigGemMine, (string)GameManager._saveTimeEventWeek, (string)GameManager._saveTimeEventMonth,
            (string)GameManager._saveTimeDoubleExp, (string)GameManager._saveTimeDoubleGold, (int)GameManager.timeCDEnergy, (int)GameManager.countOutputGame,
            GameManager._listLikeComment.ToArray(), GameManager._listDislikeComment.ToArray(), GameManager._promoPack, 
            GameManager.heroesBattle, GameManager.idMissionDaily, GameManager.idMissionEvent, GameManager.ToIntArray(GameManager.expHero), GameManager.ToIntArray(GameManager.levelHero),
            GameManager.ToIntArray(GameManager.levelPet), GameManager.ToIntArray(GameManager.levelTalentAtk), GameManager.ToIntArray(GameManager.levelTalentDef), GameManager.ToIntArray(GameManager.levelTalentSupport),
            GameManager.ToIntArray(GameManager.numberPotionSupport), GameManager.ToIntArray(GameManager.BonusDailyRewards), GameManager.ToIntArray(GameManager.NumberMaterial),  GameManager.ToIntArray(GameManager.key_worldBoss),
            GameManager.ToIntArray(GameManager.MaterialUpgrade), GameManager.ToIntArray(GameManager.MaterialCondition), GameManager.ToIntArray(GameManager.MaterialFragment),
            GameManager.ToIntArray(GameManager.key_starEasy), GameManager.ToIntArray(GameManager.key_starHard), GameManager.ToIntArray(GameManager.key_starHell), 
            GameManager.ToIntArray(GameManager.bonusEasy), GameManager.ToIntArray(GameManager.bonusHard), GameManager.ToIntArray(GameManager.bonusHell),
            GameManager.ToIntArray(GameManager.countBonusStageEasy), GameManager.ToIntArray(GameManager.countBonusStageHard), GameManager.ToIntArray(GameManager.countBonusStageHell), GameManager.ToIntArray(GameManager.BonusEvent),
            (string)GameManager._saveDayMiniCard, (string)GameManager._saveTimeMiniCard, (string)GameManager._saveDayBigCard, (string)GameManager._saveTimeBigCard, (int)GameManager._saveSupportStartGame
        );
    }

    /// <summary>
    /// Writes a record back into the live statics, which is the reverse of CreateUserInfo. Each
    /// value is either copied directly or copied only after a guard. Arrays are merged with the
    /// current GameManager arrays rather than simply replaced. The live arrays and lists used in
    /// the merge must be non-null whenever the matching record array is non-null, because they are
    /// dereferenced.
    /// </summary>
    public static void ParseUserData(UserStandard _userInfo)
    {
        // Applied first and with no guard, so a zero in the record clears the live value.
        DetectedCheatController._cheatData = _userInfo._cheatData;
        // A zero here is treated as not set, and the current value is kept.
        if (_userInfo._collectFanpage != 0)
        {
            GameManager._collectFanpage = _userInfo._collectFanpage;
        }
        if (_userInfo._collectGroup != 0)
        {
            GameManager._collectGroup = _userInfo._collectGroup;
        }
        if (_userInfo.countMonth != 0)
        {
            GameManager.countMonth = _userInfo.countMonth;
        }
        if (_userInfo.avatarID != 0)
        {
            GameManager.idAvatar = _userInfo.avatarID;
        }
        // This and the following plain values are copied with no checks, so a zero in the record
        // overwrites live progress such as currency totals or stage keys.
        GameManager.key_sound = _userInfo.key_sound;
        GameManager.key_music = _userInfo.key_music;
        GameManager.Tutorial = _userInfo.Tutorial;
        GameManager.key_UnlockMap = _userInfo.key_UnlockMap;
        GameManager.key_dailyDungeon = _userInfo.key_dailyDungeon;
        GameManager.key_goldDungeon = _userInfo.key_goldDungeon;
        GameManager.key_floorsTower = _userInfo.key_floorsTower;
        GameManager.countList = _userInfo.countList;
        GameManager.shareCollected = _userInfo.shareCollected;
        GameManager.totalCoin = _userInfo.totalCoin;
        GameManager.totalGem = _userInfo.totalGem;
        GameManager.totalCoinChao = _userInfo.totalCoinChao;
        GameManager.totalPointTeam = _userInfo.totalPointTeam;
        GameManager.totalStone = _userInfo.totalStone;
        GameManager.totalEnergy = _userInfo.totalEnergy;
        GameManager.totalTicket = _userInfo.totalTicket;
        GameManager.totalAncientToken = _userInfo.totalAncientToken;
        // Threshold check: only a value greater than 40 is accepted. For example, 41 is applied,
        // and 40 leaves the live value untouched.
        if (_userInfo.totalSlotBag > 40)
        {
            GameManager.totalSlotBag = _userInfo.totalSlotBag;
        }
        GameManager.totalTicketRaid = _userInfo.totalTicketRaid;
        GameManager.totalBlackPearl = _userInfo.totalBlackPearl;
        GameManager.totalLeafSpecial = _userInfo.totalLeafSpecial;
        GameManager.levelTeam = _userInfo.levelTeam;
        GameManager.expTeam = _userInfo.expTeam;
        GameManager.key_stageEasy = _userInfo.key_stageEasy;
        GameManager.key_stageHard = _userInfo.key_stageHard;
        GameManager.key_stageHell = _userInfo.key_stageHell;

        GameManager.maxHeroBattle = _userInfo.maxHeroBattle;
        GameManager.countStart = _userInfo.countStart;
        GameManager.countDropItem = _userInfo.countDropItem;
        GameManager.countResetKeyArena = _userInfo.countResetKeyArena;
        GameManager.countFirstPurchase = _userInfo.countFirstPurchase;
        // No null or empty check here, unlike the timestamp strings, so a missing language in the
        // record clears the live one.
        GameManager.languageSave = _userInfo.languageSave;
        GameManager.idHrPVP = _userInfo.idHrPVP;
        GameManager.checkItemRefresh = _userInfo.checkItemRefresh;
        GameManager._saveDay = _userInfo._saveDay;
        GameManager._saveLoginEvent = _userInfo._saveLoginEvent;
        GameManager._saveTimeReceiveSoul = _userInfo._saveTimeReceiveSoul;
        GameManager._saveTimeReceiveSmallGemMine = _userInfo._saveTimeReceiveSmallGemMine;
        GameManager._saveTimeReceiveBigGemMine = _userInfo._saveTimeReceiveBigGemMine;
        GameManager._saveDayDoubleExp = _userInfo._saveDayDoubleExp;
        GameManager._saveDayDoubleGold = _userInfo._saveDayDoubleGold;
        // Both null and "" are rejected, so a record that lacks a card timestamp cannot blank out
        // a live one.
        if (_userInfo._saveDayMiniCard != null && _userInfo._saveDayMiniCard != string.Empty)
        {
            GameManager._saveDayMiniCard = _userInfo._saveDayMiniCard;
        }
        if (_userInfo._saveTimeMiniCard != null && _userInfo._saveTimeMiniCard != string.Empty)
        {
            GameManager._saveTimeMiniCard = _userInfo._saveTimeMiniCard;
        }
        if (_userInfo._saveDayBigCard != null && _userInfo._saveDayBigCard != string.Empty)
        {
            GameManager._saveDayBigCard = _userInfo._saveDayBigCard;
        }
        if (_userInfo._saveTimeBigCard != null && _userInfo._saveTimeBigCard != string.Empty)
        {
            GameManager._saveTimeBigCard = _userInfo._saveTimeBigCard;
        }
        // Unconditional, placed among the guarded card strings.
        GameManager._saveSupportStartGame = _userInfo._saveSupportStartGame;
        // The same null-or-empty rule as the card strings, applied to each timestamp in this run.
        if (_userInfo._saveTime != null && _userInfo._saveTime != string.Empty)
        {
            GameManager._saveTime = _userInfo._saveTime;
        }
        if (_userInfo._saveTimeItemShop != null && _userInfo._saveTimeItemShop != string.Empty)
        {
            GameManager._saveTimeItemShop = _userInfo._saveTimeItemShop;
        }
        if (_userInfo._saveTimeGoldMine != null && _userInfo._saveTimeGoldMine != string.Empty)
        {
            GameManager._saveTimeGoldMine = _userInfo._saveTimeGoldMine;
        }
        if (_userInfo._saveTimeEnergyMine != null && _userInfo._saveTimeEnergyMine != string.Empty)
        {
            GameManager._saveTimeEnergyMine = _userInfo._saveTimeEnergyMine;
        }
        if (_userInfo._saveTimeSoulMine != null && _userInfo._saveTimeSoulMine != string.Empty)
        {
            GameManager._saveTimeSoulMine = _userInfo._saveTimeSoulMine;
        }
        if (_userInfo._saveTimeSmallGemMine != null && _userInfo._saveTimeSmallGemMine != string.Empty)
        {
            GameManager._saveTimeSmallGemMine = _userInfo._saveTimeSmallGemMine;
        }
        if (_userInfo._saveTimeBigGemMine != null && _userInfo._saveTimeBigGemMine != string.Empty)
        {
            GameManager._saveTimeBigGemMine = _userInfo._saveTimeBigGemMine;
        }
        if (_userInfo._saveTimeEventWeek != null && _userInfo._saveTimeEventWeek != string.Empty)
        {
            GameManager._saveTimeEventWeek = _userInfo._saveTimeEventWeek;
        }
        if (_userInfo._saveTimeEventMonth != null && _userInfo._saveTimeEventMonth != string.Empty)
        {
            GameManager._saveTimeEventMonth = _userInfo._saveTimeEventMonth;
        }
        if (_userInfo._saveTimeDoubleExp != null && _userInfo._saveTimeDoubleExp != string.Empty)
        {
            GameManager._saveTimeDoubleExp = _userInfo._saveTimeDoubleExp;
        }
        if (_userInfo._saveTimeDoubleGold != null && _userInfo._saveTimeDoubleGold != string.Empty)
        {
            GameManager._saveTimeDoubleGold = _userInfo._saveTimeDoubleGold;
        }
        // Plain int counters, restored without a guard.
        GameManager.timeCDEnergy = _userInfo.timeCDEnergy;
        GameManager.countOutputGame = _userInfo.countOutputGame;

        // Each array is merged only when the record carries one. A null array in the record leaves
        // the live array untouched.
        if (_userInfo._listLikeComment != null)
        {
            // The live list is turned into an array for the merge, and the int[] result is turned
            // back into a list. For example, a record [1,0] and a live list [0,0,1,1] become the
            // list [1,0,1,1].
            GameManager._listLikeComment = FixArrayIntServer(_userInfo._listLikeComment, GameManager._listLikeComment.ToArray()).ToList();
        }
        if (_userInfo._listDislikeComment != null)
        {
            GameManager._listDislikeComment = FixArrayIntServer(_userInfo._listDislikeComment, GameManager._listDislikeComment.ToArray()).ToList();
        }
        // _promoPack and the arrays that follow are merged with the live array of the same name
        // and assigned back. Which FixArrayIntServer overload runs depends on the element type of
        // that GameManager array.
        if (_userInfo._promoPack != null)
        {
            GameManager._promoPack = FixArrayIntServer(_userInfo._promoPack, GameManager._promoPack);
        }

        if (_userInfo.heroesBattle != null)
        {
            GameManager.heroesBattle = FixArrayIntServer(_userInfo.heroesBattle, GameManager.heroesBattle);
        }
        if (_userInfo.idMissionDaily != null)
        {
            GameManager.idMissionDaily = FixArrayIntServer(_userInfo.idMissionDaily, GameManager.idMissionDaily);
        }
        if (_userInfo.idMissionEvent != null)
        {
            GameManager.idMissionEvent = FixArrayIntServer(_userInfo.idMissionEvent, GameManager.idMissionEvent);
        }
        // The merge keeps the record's entries and adds any trailing entries the live array has
        // beyond the record's length. For example, a record expHero of length 3 merged with a live
        // array of length 5 keeps the record's three values and the live array's last two.
        if (_userInfo.expHero != null)
        {
            GameManager.expHero = FixArrayIntServer(_userInfo.expHero, GameManager.expHero);
        } 
        if (_userInfo.levelHero != null)
        {
            GameManager.levelHero = FixArrayIntServer(_userInfo.levelHero, GameManager.levelHero);
        }
        if (_userInfo.levelPet != null)
        {
            GameManager.levelPet = FixArrayIntServer(_userInfo.levelPet, GameManager.levelPet);
        }
        if (_userInfo.levelTalentAtk != null)
        {
            GameManager.levelTalentAtk = FixArrayIntServer(_userInfo.levelTalentAtk, GameManager.levelTalentAtk);
        } 
        if (_userInfo.levelTalentDef != null)
        {
            GameManager.levelTalentDef = FixArrayIntServer(_userInfo.levelTalentDef, GameManager.levelTalentDef);
        } 
        if (_userInfo.levelTalentSupport != null)
        {
            GameManager.levelTalentSupport = FixArrayIntServer(_userInfo.levelTalentSupport, GameManager.levelTalentSupport);
        }
        if (_userInfo.numberPotionSupport != null)
        {
            GameManager.numberPotionSupport = FixArrayIntServer(_userInfo.numberPotionSupport, GameManager.numberPotionSupport);
        } 
        if (_userInfo.BonusDailyRewards != null)
        {
            GameManager.BonusDailyRewards = FixArrayIntServer(_userInfo.BonusDailyRewards, GameManager.BonusDailyRewards);
        }
        if (_userInfo.NumberMaterial != null)
        {
            GameManager.NumberMaterial = FixArrayIntServer(_userInfo.NumberMaterial, GameManager.NumberMaterial);
        }
        if (_userInfo.key_worldBoss != null)
        {
            GameManager.key_worldBoss = FixArrayIntServer(_userInfo.key_worldBoss, GameManager.key_worldBoss);
        }
        if (_userInfo.MaterialUpgrade != null)
        {
            GameManager.MaterialUpgrade = FixArrayIntServer(_userInfo.MaterialUpgrade, GameManager.MaterialUpgrade);
        }
        if (_userInfo.MaterialCondition != null)
        {
            GameManager.MaterialCondition = FixArrayIntServer(_userInfo.MaterialCondition, GameManager.MaterialCondition);
        }
        if (_userInfo.MaterialFragment != null)
        {
            GameManager.MaterialFragment = FixArrayIntServer(_userInfo.MaterialFragment, GameManager.MaterialFragment);
        }

        if (_userInfo.key_starEasy != null)
        {
            GameManager.key_starEasy = FixArrayIntServer(_userInfo.key_starEasy, GameManager.key_starEasy);
        }
        if (_userInfo.key_starHard != null)
        {
            GameManager.key_starHard = FixArrayIntServer(_userInfo.key_starHard, GameManager.key_starHard);
        }
        if (_userInfo.key_starHell != null)
        {
            GameManager.key_starHell = FixArrayIntServer(_userInfo.key_starHell, GameManager.key_starHell);
        }
        if (_userInfo.bonusEasy != null)
        {
            GameManager.bonusEasy = FixArrayIntServer(_userInfo.bonusEasy, GameManager.bonusEasy);
        }
        if (_userInfo.bonusHard != null)
        {
            GameManager.bonusHard = FixArrayIntServer(_userInfo.bonusHard, GameManager.bonusHard);
        }
        if (_userInfo.bonusHell != null)
        {
            GameManager.bonusHell = FixArrayIntServer(_userInfo.bonusHell, GameManager.bonusHell);
        }
        if (_userInfo.countBonusStageEasy != null)
        {
            GameManager.countBonusStageEasy = FixArrayIntServer(_userInfo.countBonusStageEasy, GameManager.countBonusStageEasy);
        }
        if (_userInfo.countBonusStageHard != null)
        {
            GameManager.countBonusStageHard = FixArrayIntServer(_userInfo.countBonusStageHard, GameManager.countBonusStageHard);
        }
        if (_userInfo.countBonusStageHell != null)
        {
            GameManager.countBonusStageHell = FixArrayIntServer(_userInfo.countBonusStageHell, GameManager.countBonusStageHell);
        }
        if (_userInfo.BonusEvent != null)
        {
            GameManager.BonusEvent = FixArrayIntServer(_userInfo.BonusEvent, GameManager.BonusEvent);
        }
    }
    /// <summary>
    /// Merges a saved array with the live one. The saved values fill the front, and entries of
    /// arraySource beyond the saved length are appended. For example, arrayServer [5,6] and
    /// arraySource [1,2,3,4] give [5,6,3,4]. When arrayServer is at least as long, such as [5,6,7]
    /// against [1,2], the result is a new array equal to [5,6,7]. Neither input is modified.
    /// Passing a null arrayServer makes ToList throw, and a null arraySource throws at the length
    /// check.
    /// </summary>
    public static int[] FixArrayIntServer(int[] arrayServer, int[] arraySource)
    {
        // ToList copies the saved values, so the array returned never shares storage with
        // arrayServer.
        List<int> listServer = arrayServer.ToList();

        // Padding happens only when the live array is longer. A shorter live array never truncates
        // the saved data.
        if(arraySource.Length > listServer.Count)
        {
            // Starts at the saved length, so only positions the save does not cover are taken from
            // the live array.
            for(int i = listServer.Count; i < arraySource.Length; i++)
            {
                listServer.Add(arraySource[i]);
            }
        }

        return listServer.ToArray();
    }

    /// <summary>
    /// Overload for live arrays of ObscuredInt. It follows the same merge rule but returns
    /// ObscuredInt[], so GameManager fields of that type can be assigned directly. For example,
    /// arrayServer [2,9] and an ObscuredInt array holding 7, 7, 7 give 2, 9, 7.
    /// </summary>
    public static ObscuredInt[] FixArrayIntServer(int[] arrayServer, ObscuredInt[] arraySource)
    {
        List<ObscuredInt> listServer = new List<ObscuredInt>();
        
        // Each saved int is converted to ObscuredInt as it is added, because a plain int list
        // could not be returned as ObscuredInt[].
        for(int i = 0; i < arrayServer.Length; i ++)
        {
            listServer.Add(arrayServer[i]);
        }

        // As in the int overload, trailing live entries are appended only when the live array is
        // longer than the saved one.
        if (arraySource.Length > listServer.Count)
        {
            for (int i = listServer.Count; i < arraySource.Length; i++)
            {
                // Live entries are already ObscuredInt and are added as they are, with no
                // conversion.
                listServer.Add(arraySource[i]);
            }
        }

        return listServer.ToArray();
    }
}
