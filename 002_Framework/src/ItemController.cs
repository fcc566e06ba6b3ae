/*
 * Holds one item's data in public fields that JsonUtility serializes by name, and builds instances
 * through Create, which copies each argument into the same-named field. Renaming a field changes
 * its JSON key, so values saved under the old name are no longer read back.
 */
using System;

/// <summary>
/// One piece of gear: a row of the item table (the template for a type, level, colour and hero)
/// or an item in the bag, with its rolled stats. Saved with the bag through JsonHelper.
/// </summary>
[Serializable]
public class ItemController
{
    /// <summary>
    /// A drop passes GameManager.countList here and then raises it by one, so each dropped item
    /// gets the next running number.
    /// </summary>
    public int ItemID;
    public int type;
    public int levelID;
    public int colour;
    /// <summary>
    /// A drop creates shared gear types with -1 here.
    /// </summary>
    public int heroID;
    /// <summary>
    /// A new drop starts at level 1, and requied is also passed as 1 there.
    /// </summary>
    public int levelItem;
    public int requied;
    /// <summary>The hero wearing the item, -1 when it lies in the bag.</summary>
    public int isUse;
    /// <summary>
    /// A drop takes the bag's count before adding itself, which is the index it lands at, the end
    /// of the list.
    /// </summary>
    public int idBag;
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

    /// <summary>
    /// Rolled sub-stat values of a bag item. A template gives ranges in the string fields below
    /// instead, and a drop sets those strings to "0".
    /// </summary>
    public float subHP;
    public float subATK;
    public float subArmor;
    public float subAntiMagic;
    public float subSpeed;
    public float subAtkSpeed;
    public float subDodge;
    public float subCrit;

    /// <summary>Sub-stat ranges of a template, "min-max".</summary>
    public string stringsubHP;
    public string stringsubATK;
    public string stringsubArmor;
    public string stringsubAntiMagic;
    public string stringsubSpeed;
    public string stringsubAtkSpeed;
    public string stringsubDodge;
    public string stringsubCrit;

    /// <summary>
    /// A drop copies these unchanged from the table row.
    /// </summary>
    public string priceUp;
    public string priceUpGem;
    public int priceSell;

    /// <summary>
    /// SetDataItemsInGame rolls these with the stats when the item drops.
    /// </summary>
    public int idSubStat;
    public int idSubStat2;
    public int idSpecial;
    public int percentSpecial;

    public string stringSpecial;
    public string stringPercentSpecial;
    /// <summary>
    /// A drop sets all four of these to 0.
    /// </summary>
    public int levelAwaken;
    public float percentAwaken;
    public int isLock;
    public int isNew;

    /// <summary>
    /// Many positional arguments, often several of one type in a row: swapping two, such as Armor
    /// and AntiMagic, still compiles and stores wrong values, so callers must follow this order
    /// exactly.
    /// </summary>
    public static ItemController Create(int ItemID, int type, int levelID, int colour, int heroID, int levelItem,
        int requied, int isUse, int idBag, string nameImage,
        float HP, float ATK, float Armor, float AntiMagic, float Speed, float AtkSpeed, float Dodge, float Crit, float CritDamage,
        float subHP, float subATK, float subArmor, float subAntiMagic, float subSpeed, float subAtkSpeed, float subDodge, float subCrit,
        string stringsubHP, string stringsubATK, string stringsubArmor, string stringsubAntiMagic,
        string stringsubSpeed, string stringsubAtkSpeed, string stringsubDodge, string stringsubCrit,
        string priceUp, string priceUpGem, int priceSell, int idSubStat, int idSubStat2, int idSpecial, int percentSpecial,
        string stringSpecial, string stringPercentSpecial, int levelAwaken, float percentAwaken, int isLock, int isNew)
    {
        return new ItemController
        {
            ItemID = ItemID, type = type, levelID = levelID, colour = colour, heroID = heroID, levelItem = levelItem,
            requied = requied, isUse = isUse, idBag = idBag, nameImage = nameImage,
            HP = HP, ATK = ATK, Armor = Armor, AntiMagic = AntiMagic, Speed = Speed, AtkSpeed = AtkSpeed, Dodge = Dodge, Crit = Crit, CritDamage = CritDamage,
            subHP = subHP, subATK = subATK, subArmor = subArmor, subAntiMagic = subAntiMagic, subSpeed = subSpeed, subAtkSpeed = subAtkSpeed, subDodge = subDodge, subCrit = subCrit,
            stringsubHP = stringsubHP, stringsubATK = stringsubATK, stringsubArmor = stringsubArmor, stringsubAntiMagic = stringsubAntiMagic,
            stringsubSpeed = stringsubSpeed, stringsubAtkSpeed = stringsubAtkSpeed, stringsubDodge = stringsubDodge, stringsubCrit = stringsubCrit,
            priceUp = priceUp, priceUpGem = priceUpGem, priceSell = priceSell,
            idSubStat = idSubStat, idSubStat2 = idSubStat2, idSpecial = idSpecial, percentSpecial = percentSpecial,
            stringSpecial = stringSpecial, stringPercentSpecial = stringPercentSpecial, levelAwaken = levelAwaken, percentAwaken = percentAwaken,
            isLock = isLock, isNew = isNew
        };
    }
}
