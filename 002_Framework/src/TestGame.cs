/*
 * Seeds a local test session. When isTest is on, Start overwrites the static GameManager profile
 * with fixed currencies, progress, event counters, hero levels and materials, and adds one
 * generated item per equipment type to the bag. AddItemToList reads the type, heroId and levelID
 * fields that Start assigns just before each call, so those must be set first. With isTest off,
 * Start only copies false into isLocalTest.
 */
using UnityEngine;
public class TestGame : MonoBehaviour
{
    [SerializeField] private string _userName;
    /// <summary>
    /// Static copy of isTest, so code without a reference to this component can tell a local test
    /// is running.
    /// </summary>
    public static bool isLocalTest;
    public bool isTest;
    #region create item
    int type;
    int heroId;
    int levelID;
    public SetDataItemsInGame _SetIt;
    #endregion create item


    void Start()
    {
        isLocalTest = isTest;
        if (isTest)
        {

            GameManager.userId = "Test_User01";
            GameManager.userFBId = GameManager.userId;
            GameManager.isLogin = 2;
            // A null or empty inspector name gives an empty user name rather than null.
            if (_userName != null&&_userName!=string.Empty)
            {
                GameManager.userName = _userName;
            }
            else
            {
                GameManager.userName = string.Empty;
            }
            GameManager.Tutorial = 25;
            GameManager.countFirstPurchase = 1;
            GameManager._saveSupportStartGame = 2;
            GameManager.numberSnowman = 20000;
            GameManager.totalCoin = 20000;
            GameManager.totalGem = 2000;
            GameManager.totalStone = 10000;
            GameManager.totalEnergy = 2;
            GameManager.key_stageEasy = GameManager.NumberStages;
            GameManager.key_stageHard = GameManager.NumberStages;
            GameManager.key_EasyHardHelll = 84;
            GameManager.key_UnlockMap = 6;
            GameManager.key_floorsTower = 20;
            GameManager.countStarArena = 60;

            GameManager.pointEvent = 100;
            GameManager.totalTicketRaid = 1000;

            GameManager.progressCollectIngotEvent = 1000000;
            GameManager.progressMissionSpecialEvent = 1000000;
            GameManager.progressSpendGemEvent = 1000000;
            GameManager.key_KillBossEvent = 1000;
            GameManager.progressSummonEvent = 100000;
            GameManager.idHeroSummonEvent = 9;
            GameManager.BonusHeroSummonEvent = 1;
            GameManager.typeEventWeek = 0;

            GameManager._saveResetTalent = 0;
            GameManager.totalTicket = 1000;

            // Overrides the NumberStages set above; the later assignment is the one that takes
            // effect.
            GameManager.key_stageHard = 60;
            GameManager.key_stageHell = 60;

            GameManager.totalCoinChao = 1000;
            GameManager.key_dailyDungeon = 9999;

            GameManager.levelTeam = 45;
            GameManager.totalPointTeam = 44;
            GameManager.totalAncientToken = 29999; 
            GameManager.totalBlackPearl = 5000;
            GameManager.levelPet[5] = 1;

            GameManager.ItemOpenInvenEvent = 10;
            GameManager.totalLeafSpecial = 200;
            // Raises heroes at or below level 45 to 45 and leaves higher levels unchanged.
            for (int i = 0; i < GameManager.levelHero.Length; i++)
            {
                if (GameManager.levelHero[i] <= 45)
                {
                    GameManager.levelHero[i] = 45;
                }
            }
            for (int i = 0; i < GameManager.NumberMaterial.Length; i++)
            {
                // && binds tighter than ||, so this reads as indices 0 to 36 or 80 to 86; those
                // get 2000 and every other material keeps its count.
                if (i>=0&&i<37||i>=80&& i < 87)
                {
                    GameManager.NumberMaterial[i] = 2000;
                }
            }
            for (int i = 0; i < GameManager.MaterialFragment.Length; i++)
            {
                GameManager.MaterialFragment[i] = 4000;
            }
            for (int i = 0; i < GameManager.key_worldBoss.Length; i++)
            {
                GameManager.key_worldBoss[i] = 100;
            }
            //add stat item
            if (DataController.ItemBags.Count < 30)
            {
                // i from 2 to 8 yields seven items. i == 2 makes a type 0 item for a random hero 0
                // to 3 at level ID 6, and each later i makes a type i item at level ID 10 with
                // heroId -1.
                for (int i = 2; i < 9; i++)
                {
                    if (i == 2)
                    {
                        type = 0;
                        heroId = Random.Range(0, 4);
                        levelID = 6;
                    }
                    else
                    {
                        type = i;
                        levelID = 10;
                        heroId = -1;
                    }
                    ItemController itemInfo = DataController.GetInfoItemBytype(type, levelID, Colour.Epic, heroId);
                    AddItemToList(itemInfo);
                }
            }
            // Looks up heroes by ids 0 to Count-1 and gives each 200 soul, 100 point level and 1
            // energy.
            for (int i = 0; i < DataController.ListHeroInfo.Count; i++)
            {
                HeroInfo hrInfo = DataController.GetHeroByID(i);
                hrInfo.soul = 200;
                hrInfo.pointLevel = 100;
                hrInfo.energy = 1;
            }
            // Five stars on the first 36 stages of every difficulty.
            for (int i = 0; i < 36; i++)
            {
                GameManager.key_starEasy[i] = 5;
                GameManager.key_starHard[i] = 5;
                GameManager.key_starHell[i] = 5;
            }
            for (int i = 0; i < 2; i++)
            {
                GameManager.MaterialCondition[i] = 200;
            }
            for (int i = 0; i < 6; i++)
            {
                GameManager.MaterialUpgrade[i] = 1000;
            }

            GameManager.isEvent = 1;
            for (int i = 0; i < GameManager.numberItemEvent.Length; i++)
            {
                GameManager.numberItemEvent[i] = 100;
            }
            // Replaces the 20000 set earlier in Start.
            GameManager.numberSnowman = 30000;
            for (int i = 0; i < GameManager.numberPotionSupport.Length; i++)
            {
                GameManager.numberPotionSupport[i] = 10;
            }
        }
    }
    /// <summary>
    /// RandomStatItem must fill _SetIt's stat fields before Create reads them. The item receives
    /// GameManager.countList, which is incremented afterwards so successive items get successive
    /// values. ItemBags.Count, read before the Add, is the index the item then occupies in
    /// ItemBags. The item is added to both ItemBags and ItemDropShow.
    /// </summary>
    public void AddItemToList(ItemController itemGet)
    {
        _SetIt.RandomStatItem(itemGet);
        ItemController item = ItemController.Create(GameManager.countList, type, levelID, Colour.Epic, heroId, 15,
                    1, -1, DataController.ItemBags.Count,
                    itemGet.nameImage, _SetIt.HP, _SetIt.ATK,
                    _SetIt.Armor, _SetIt.AntiMagic,
                    _SetIt.Speed, _SetIt.AtkSpeed, _SetIt.Dodge, _SetIt.Crit,
                        _SetIt.CritDamage, _SetIt.subHP, _SetIt.subATK, _SetIt.subArmor
                        , _SetIt.subAntiMagic, _SetIt.subSpeed,
                        _SetIt.subAtkSpeed, _SetIt.subDodge,
                        _SetIt.subCrit, "0", "0", "0", "0",
                        "0", "0", "0", "0", itemGet.priceUp, itemGet.priceUpGem, itemGet.priceSell, _SetIt.idSubStat,
                        _SetIt.idSubStat2, _SetIt.idSpecial, _SetIt.percentSpecial, "0", "0", 0, 0, 0, 0);
        DataController.ItemBags.Add(item);
        DataController.ItemDropShow.Add(item);
        GameManager.countList++;    
    }
}
