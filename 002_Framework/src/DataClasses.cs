using System;

/// <summary>A hero the player owns or can own; saved with DataController.ListHeroInfo.</summary>
[Serializable]
public class HeroInfo
{
    public int idHero;
    public int soul;
    public int pointLevel;
    public int energy;
    public int quality;
    public int levelQuality;
    public int skin;
    /// <summary>Skill levels, by skill slot.</summary>
    public int[] lvlSk = new int[6];
}

/// <summary>A hero's base stats and their growth per level (hero stat table).</summary>
[Serializable]
public class HeroStat
{
    public int idHero;
    public float hp;
    public int attack;
    public float armor;
    public float antiMagic;
    public float speed;
    public float atkSpeed;
    public float crit;
    public float dodge;
    public float timecd;
    public float curHP;
    public float curAtk;
    public float curArmor;
    public float curAntiMagic;
    public float curSpeed;
    public float curCrit;
    public float curDodge;
    public float curTimecd;
    public float iTimecd;
    public float armorPene;
}

/// <summary>A hero's attribute row (hero attribute table).</summary>
[Serializable]
public class HeroAttribute
{
    public int idHero;
    public float ihp1;
    public float ihp2;
    public float ihp3;
    public float ihp4;
    public float ihp5;
    public float iatk1;
    public float iatk2;
    public float iatk3;
    public float iatk4;
    public float iatk5;
    public float iarmor1;
    public float iarmor2;
    public float iarmor3;
    public float iarmor4;
    public float iarmor5;
}

/// <summary>A hero's attributes by quality (hero quality table).</summary>
[Serializable]
public class HeroQualityAttribute
{
    public int idHero;
    public int quality;
    public int levelQuality;
    public float attack;
    public float armor;
    public float hp;
    public float atkSpeed;
    public float speed;
    public float crit;
    public float dodge;
}

/// <summary>An enemy's stats (enemy table).</summary>
[Serializable]
public class EnemiesStat
{
    public int idEnemy;
    public float curHP;
    public float curAtk;
    public float curArmor;
    public float curAntiMagic;
    public float curCrit;
    public float curDodge;
    public float curSpeed;
    public float iHP;
    public float iAtk;
    public float iArmor;
    public float TimeAtk;
    public float percentMove;
}

/// <summary>A stage row (stage table).</summary>
[Serializable]
public class StageInfo
{
    public int idStage;
    public int energy;
    public int energyHard;
    public int energyHell;
    /// <summary>Gold the win panel grants, per difficulty.</summary>
    public int gold;
    public int goldHard;
    public int goldHell;
}

/// <summary>A stage's enemy spawns (spawn table).</summary>
[Serializable]
public class SpawnEnemiesStg
{
    public int idStage;
    public int NumberWave;
    /// <summary>"id_quality" pairs, comma separated.</summary>
    public string MonsterSpawn;
    public string NumberSpawnWave1;
    public string NumberSpawnWave2;
    public string NumberSpawnWave3;
    public int Monsterlevel;
    public int MonsterlevelHard;
    public int MonsterlevelHell;
}

/// <summary>
/// A stage's three missions (stage mission table), one per HUD slot: the mission (its kind, see
/// TextMissionGamePlay) and its goal.
/// </summary>
[Serializable]
public class MissionGamePlay
{
    public int idStage;
    public int[] idMission = new int[3];
    public int[] count = new int[3];
}

/// <summary>A mission and the player's progress in it; saved with the mission lists.</summary>
[Serializable]
public class MissionMain
{
    public int idMission;
    public float progress;
    public int starMission;
    public int receive;
}

/// <summary>An item offered in the refreshing shop; saved with DataController.ListItemRefresh.</summary>
[Serializable]
public class ItemsRefresh
{
    public int typeShop;
    public int numberShop;
    public int valuePrice;
    public int idPrice;
    public int soldOut;
    public int type;
    public int levelID;
    public int colour;
    public int heroID;
    public int requied;
    public string nameImage;
    public float HP;
    public float ATK;
    public float Armor;
    public float AntiMagic;
    public float Speed;
    public float AtkSpeed;
    public float Dodge;
    public float Crit;
    public float CritDamage;
    public float subHP;
    public float subATK;
    public float subArmor;
    public float subAntiMagic;
    public float subSpeed;
    public float subAtkSpeed;
    public float subDodge;
    public float subCrit;
    public string priceUp;
    public string priceUpGem;
    public int idSubStat;
    public int idSubStat2;
    public int idSpecial;
    public int percentSpecial;
}

/// <summary>The talent levels of a team in the arena.</summary>
[Serializable]
public class TalentArena
{
    public int[] talentAttack = new int[14];
    public int[] talentDefense = new int[14];
    public int[] talentSupport = new int[14];
}

/// <summary>A user's record as the save server returns it.</summary>
[Serializable]
public class UserGetData
{
    public string userID;
    public string userName;
    public string standardData;
    public string itemBags;
    public string heroInfo;
    public string missionSystem;
    public string missionDaily;
    public string itemRefresh;
    public string newMonster;
}
