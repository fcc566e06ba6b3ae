/*
 * Loads the game's fixed tables from JSON text assets and keeps the player's changing lists in
 * static fields that every caller shares. LoadData resets those lists for a new game: the hero and
 * mission lists are read from their tables, and the others start empty. Each table lookup loads
 * its table the first time it is called and keeps it for the rest of the run, so later calls only
 * search memory. Every lookup returns the first matching row, or null when no row matches.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The game's tables (read from the JSON files under Resources/Data) and the player's lists: the
/// bag, the heroes, the missions, the shop's refreshing items and the monsters met. The player's
/// lists start from the tables and are then replaced by the save (GameManager.LoadGame).
/// </summary>
public static class DataController
{
    public static List<ItemController> ItemBags = new List<ItemController>();
    public static List<ItemController> ItemDropShow = new List<ItemController>();
    public static List<HeroInfo> ListHeroInfo = new List<HeroInfo>();
    public static List<MissionMain> ListMissionSystem = new List<MissionMain>();
    public static List<MissionMain> ListMissionDaily = new List<MissionMain>();
    public static List<MissionMain> ListMissionEvent = new List<MissionMain>();
    public static List<ItemsRefresh> ListItemRefresh = new List<ItemsRefresh>();
    public static List<int> ListNewMonster = new List<int>();

    /// <summary>
    /// These stay null until their lookup first runs. Once set, they are never reloaded, and
    /// LoadData does not clear them.
    /// </summary>
    static List<ItemController> itemTable;
    static List<HeroStat> heroStatTable;
    static List<HeroAttribute> heroAttributeTable;
    static List<HeroQualityAttribute> heroQualityTable;
    static List<EnemiesStat> enemyTable;
    static List<StageInfo> stageTable;
    static List<SpawnEnemiesStg> spawnTable;
    static List<MissionGamePlay> missionGamePlayTable;

    /// <summary>Reads a table: a JSON file under Resources/Data holding {"Items":[rows]}.</summary>
    public static List<T> LoadTable<T>(string name)
    {
        TextAsset asset = Resources.Load<TextAsset>("Data/" + name);
        // A missing asset logs an error and returns an empty list. The lookup keeps that empty
        // list as its table, so every later call on that table returns null and never tries to
        // load the file again.
        if (asset == null)
        {
            Debug.LogError("Missing table Data/" + name);
            return new List<T>();
        }
        return JsonHelper.FromJson<T>(asset.text).ToList();
    }

    /// <summary>The player's lists as a new game starts them, from the tables.</summary>
    public static void LoadData()
    {
        ItemBags = new List<ItemController>();
        ItemDropShow = new List<ItemController>();
        // Each call reads these lists fresh from the tables, so any progress held in the old lists
        // is thrown away.
        ListHeroInfo = LoadTable<HeroInfo>("HeroInfo");
        ListMissionSystem = LoadTable<MissionMain>("MissionSystem");
        ListMissionDaily = LoadTable<MissionMain>("MissionDaily");
        ListMissionEvent = LoadTable<MissionMain>("MissionEvent");
        ListItemRefresh = new List<ItemsRefresh>();
        ListNewMonster = new List<int>();
    }

    public static HeroInfo GetHeroByID(int idHero)
    {
        // Searches the player's hero list, not the stat table, so a hero missing from ListHeroInfo
        // gives null.
        return ListHeroInfo.Find(h => h.idHero == idHero);
    }

    public static MissionMain GetMissionMainByID(int idMission)
    {
        // Only the system missions are searched, so ids from the daily or event lists are not
        // found here.
        return ListMissionSystem.Find(m => m.idMission == idMission);
    }

    /// <summary>The bag item with this id, or null.</summary>
    public static ItemController GetListItemByID(int id)
    {
        return ItemBags.Find(i => i.ItemID == id);
    }

    /// <summary>The template of an item (item table), or null when there is no such row.</summary>
    public static ItemController GetInfoItemBytype(int type, int levelID, int colour, int heroID)
    {
        if (itemTable == null) itemTable = LoadTable<ItemController>("Items");
        // All four fields must match exactly. A row that differs in any one of them, such as
        // heroID, is skipped, and the first full match is returned.
        return itemTable.Find(i => i.type == type && i.levelID == levelID && i.colour == colour && i.heroID == heroID);
    }

    public static HeroStat GetStatHeroByID(int idHero)
    {
        if (heroStatTable == null) heroStatTable = LoadTable<HeroStat>("HeroStat");
        return heroStatTable.Find(h => h.idHero == idHero);
    }

    public static HeroAttribute GetAttributeHeroByID(int idHero)
    {
        if (heroAttributeTable == null) heroAttributeTable = LoadTable<HeroAttribute>("HeroAttribute");
        return heroAttributeTable.Find(h => h.idHero == idHero);
    }

    public static HeroQualityAttribute GetQualityAttributeHeroByID(int idHero, int quality, int levelQuality)
    {
        if (heroQualityTable == null) heroQualityTable = LoadTable<HeroQualityAttribute>("HeroQualityAttribute");
        // Quality and levelQuality are both part of the key, so each quality step of a hero needs
        // its own row. A missing combination returns null.
        return heroQualityTable.Find(h => h.idHero == idHero && h.quality == quality && h.levelQuality == levelQuality);
    }

    public static EnemiesStat GetStatEnemiesByID(int idEnemy)
    {
        if (enemyTable == null) enemyTable = LoadTable<EnemiesStat>("EnemiesStat");
        return enemyTable.Find(e => e.idEnemy == idEnemy);
    }

    public static StageInfo GetStageInfoByIDStage(int idStage)
    {
        if (stageTable == null) stageTable = LoadTable<StageInfo>("StageInfo");
        return stageTable.Find(s => s.idStage == idStage);
    }

    public static SpawnEnemiesStg GetStageInfoSpawnByIDStage(int idStage)
    {
        if (spawnTable == null) spawnTable = LoadTable<SpawnEnemiesStg>("SpawnEnemiesStg");
        return spawnTable.Find(s => s.idStage == idStage);
    }

    public static MissionGamePlay GetMissionGamePlayByIDStage(int idStage)
    {
        if (missionGamePlayTable == null) missionGamePlayTable = LoadTable<MissionGamePlay>("MissionGamePlay");
        // Keyed by idStage like the stage and spawn lookups above, but each of them reads and
        // caches its own table file.
        return missionGamePlayTable.Find(m => m.idStage == idStage);
    }
}
