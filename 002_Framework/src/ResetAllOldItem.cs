/*
 * Rerolls an existing item's stats from its base template. ResetOldItems looks up the template for
 * the item's type, level, colour and hero. SetStat zeroes the working fields and fills main and
 * sub stats from that template, the results are copied onto the item, and CalculateUpgrade scales
 * the main stats by the item's level. The working fields are shared across calls on the same
 * component, so each reset depends on SetStat clearing them first. Sub stats are drawn at random
 * from per-type option lists, and purple items get a second, different one.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResetAllOldItem : MonoBehaviour
{
    /// <summary>
    /// Ids of the chosen sub stats. SetStat does not reset them, so when ResetOldItems copies them,
    /// a ruby item keeps both ids from the previous reset and a non-purple item keeps the previous
    /// idSubStat2.
    /// </summary>
    int idSubStat, idSubStat2;

    int subATK, ATK;
    int subArmor, Armor;
    float subAntiMagic, subSpeed, subAtkSpeed, subDodge, subHP;
    float AntiMagic, Speed, AtkSpeed, HP;
    float Crit, CritDamage, Dodge, subCrit;
    ItemController _itemBase;
    ItemController _itemCurrent;
    /// <summary>
    /// The row index is the item type, and each entry is a sub stat id that SetRandomSubStat
    /// switches on.
    /// </summary>
    int[][] SubFollowType = new int[][]
{
        new int[]{0,3,7},
        new int[]{0},
        new int[]{0},
        new int[]{1,2,3,4},
        new int[]{0,1,2,4},
        new int[]{1,2,4,6},
        new int[]{0,1,2,4},
        new int[]{2,3,4,6},
        new int[]{1,2,3,6},
};
    /// <summary>
    /// Every stat field is zeroed first so values from the previous item never carry over; ruby
    /// items stop here with all stats at zero.
    /// </summary>
    public void SetStat()
    {
        ATK = 0; Armor = 0; AntiMagic = 0; Speed = 0;
        AtkSpeed = 0; HP = 0; Dodge = 0; Crit = 0;
        CritDamage = 0;

        subATK = 0; subArmor = 0; subAntiMagic = 0; subSpeed = 0;
        subAtkSpeed = 0; subDodge = 0; subHP = 0; subCrit = 0;
        if (_itemBase.type != (int)Constant.TABINVEN.RUBY)
        {
            SetStatItem();
            SetSubStat();
        }
    }
    /// <summary>
    /// Copies only the main stats that belong to the item type; stats not listed for a type stay at
    /// the zero that SetStat set.
    /// </summary>
    void SetStatItem()
    {
        switch (_itemBase.type)
        {
            case (int)Constant.TABINVEN.WEAPON:
                ATK = (int)_itemBase.ATK;
                Crit = (int)_itemBase.Crit;
                HP = _itemBase.HP;
                Armor = (int)_itemBase.Armor;
                AtkSpeed = _itemBase.AtkSpeed;
                break;
            case (int)Constant.TABINVEN.RUBY:
                break;
            case (int)Constant.TABINVEN.RING:
                Armor = (int)_itemBase.Armor;
                ATK = (int)_itemBase.ATK;
                break;
            case (int)Constant.TABINVEN.NECKLACE:
                CritDamage = _itemBase.CritDamage;
                ATK = (int)_itemBase.ATK;
                break;
            case (int)Constant.TABINVEN.SHIELD:
                Armor = (int)_itemBase.Armor;
                AtkSpeed = _itemBase.AtkSpeed;
                break;
            case (int)Constant.TABINVEN.PANTS:
                AntiMagic = _itemBase.AntiMagic;
                HP = _itemBase.HP;
                break;
            case (int)Constant.TABINVEN.HELMET:
                HP = _itemBase.HP;
                Armor = (int)_itemBase.Armor;
                break;
            case (int)Constant.TABINVEN.ARMOR:
                Armor = (int)_itemBase.Armor;
                Speed = _itemBase.Speed;
                break;
        }
    }
    void SetSubStat()
    {
        // otherSubStats is reused between calls, so it is cleared before collecting candidates for the
        // second sub stat.
        otherSubStats.Clear();
        // The int overload of Random.Range excludes its upper bound, so the index falls in 0 to
        // Length-1; in a row of three options each is equally likely.
        int index = UnityEngine.Random.Range(0, SubFollowType[_itemBase.type].Length);
        idSubStat = SubFollowType[_itemBase.type][index];
        SetRandomSubStat(idSubStat);


        // Purple items get a second sub stat that differs from the first; for types with one
        // option (1 and 2) otherSubStats stays empty and indexing it throws.
        if (_itemBase.colour == (int)Constant.ITEM.COLOUR.PURPLE)
        {
            // Collects every option of the type except the first pick, so the second sub stat
            // never repeats the first; for the row {0,3,7} with a first pick of 3, the candidates
            // are {0,7}.
            for (int i = 0; i < SubFollowType[_itemBase.type].Length; i++)
            {
                if (idSubStat != SubFollowType[_itemBase.type][i])
                {
                    otherSubStats.Add(SubFollowType[_itemBase.type][i]);
                }
            }
            int index2 = UnityEngine.Random.Range(0, otherSubStats.Count);
            idSubStat2 = otherSubStats[index2];
            SetRandomSubStat(idSubStat2);
        }

    }

    /// <summary>
    /// Each range string is "min-max". Splitting on '-' and adding 1 to max makes the draw
    /// inclusive, so "5-10" becomes Range(5, 11) and gives a value from 5 to 10. An id that matches
    /// no case leaves every sub stat at zero.
    /// </summary>
    void SetRandomSubStat(int _idSub)
    {
        switch (_idSub)
        {
            case (int)Constant.ITEM.TYPE_STAT.ATK:
                string[] str0 = _itemBase.stringsubATK.Split('-');
                subATK = UnityEngine.Random.Range(int.Parse(str0[0]), int.Parse(str0[1]) + 1);
                break;
            case (int)Constant.ITEM.TYPE_STAT.HP:
                string[] str1 = _itemBase.stringsubHP.Split('-');
                subHP = UnityEngine.Random.Range(int.Parse(str1[0]), int.Parse(str1[1]) + 1);
                break;
            case (int)Constant.ITEM.TYPE_STAT.ARMOR:
                string[] str3 = _itemBase.stringsubArmor.Split('-');
                subArmor = UnityEngine.Random.Range(int.Parse(str3[0]), int.Parse(str3[1]) + 1);
                break;
            case (int)Constant.ITEM.TYPE_STAT.ATK_SPEED:
                string[] str4 = _itemBase.stringsubAtkSpeed.Split('-');
                subAtkSpeed = UnityEngine.Random.Range(int.Parse(str4[0]), int.Parse(str4[1]) + 1);
                break;
            case (int)Constant.ITEM.TYPE_STAT.SPEED:
                string[] str5 = _itemBase.stringsubSpeed.Split('-');
                subSpeed = UnityEngine.Random.Range(int.Parse(str5[0]), int.Parse(str5[1]) + 1);
                break;

            case (int)Constant.ITEM.TYPE_STAT.ANTIMAGIC:
                string[] str6 = _itemBase.stringsubAntiMagic.Split('-');
                subAntiMagic = UnityEngine.Random.Range(int.Parse(str6[0]), int.Parse(str6[1]) + 1);
                break;
            case (int)Constant.ITEM.TYPE_STAT.DODGE:
                string[] str7 = _itemBase.stringsubDodge.Split('-');
                subDodge = UnityEngine.Random.Range(int.Parse(str7[0]), int.Parse(str7[1]) + 1);
                break;
            case (int)Constant.ITEM.TYPE_STAT.CRIT:
                string[] str8 = _itemBase.stringsubCrit.Split('-');
                subCrit = UnityEngine.Random.Range(int.Parse(str8[0]), int.Parse(str8[1]) + 1);
                break;
        }
    }

    /// <summary>
    /// Scratch list for SetSubStat's second draw, kept as a field and reused between calls.
    /// </summary>
    List<int> otherSubStats = new List<int>();
    public void ResetOldItems(ItemController _itemOld)
    {
        // Crystal items are left untouched.
        if (_itemOld.type != (int)Constant.TABINVEN.CRYSTAL)
        {
            _itemCurrent = _itemOld;
            // The template matching the item's type, level, colour and hero supplies both the
            // image name and the base values that everything below is derived from.
            _itemBase = DataController.GetInfoItemBytype(_itemCurrent.type, _itemCurrent.levelID, _itemCurrent.colour, _itemCurrent.heroID);
            _itemCurrent.nameImage = _itemBase.nameImage;
            SetStat();
            // The rerolled stats go to the item; CalculateUpgrade then scales the main ones by level.
            _itemCurrent.Crit = Crit; _itemCurrent.CritDamage = CritDamage; _itemCurrent.Dodge = Dodge;
            _itemCurrent.subATK = subATK; _itemCurrent.subArmor = subArmor; _itemCurrent.subAntiMagic = subAntiMagic; _itemCurrent.subSpeed = subSpeed;
            _itemCurrent.subAtkSpeed = subAtkSpeed; _itemCurrent.subDodge = subDodge; _itemCurrent.subHP = subHP; _itemCurrent.subCrit = subCrit;
            _itemCurrent.idSubStat = idSubStat; _itemCurrent.idSubStat2 = idSubStat2;
            // ATK, HP, Armor, AtkSpeed, Speed and AntiMagic computed by SetStat are never copied
            // to the item; CalculateUpgrade derives them from the template instead, so it must run
            // after the copy above.
            CalculateUpgrade();
        }
    }
    /// <summary>
    /// Percent added per item level, set only by CalculateUpgrade.
    /// </summary>
    int percentPerLevel;
    void CalculateUpgrade()
    {
        // Colours other than green, blue and purple keep percentPerLevel from the previous item, since the
        // field is not reset.
        switch (_itemCurrent.colour)
        {
            case (int)Constant.ITEM.COLOUR.GREEN:
                percentPerLevel = 10;
                break;
            case (int)Constant.ITEM.COLOUR.BLUE:
                percentPerLevel = 20;
                break;
            case (int)Constant.ITEM.COLOUR.PURPLE:
                percentPerLevel = 35;
                break;
        }

        // Each item level adds percentPerLevel percent of the base value; a blue item with base ATK 100 at
        // level 3 gets 100 + 100 * 20 / 100 * 3 = 160.
        _itemCurrent.ATK = _itemBase.ATK + _itemBase.ATK * percentPerLevel / 100f * _itemCurrent.levelItem;
        _itemCurrent.HP = _itemBase.HP + _itemBase.HP * percentPerLevel / 100f * _itemCurrent.levelItem;
        _itemCurrent.Armor = _itemBase.Armor + _itemBase.Armor * percentPerLevel / 100f * _itemCurrent.levelItem;
        _itemCurrent.AtkSpeed = _itemBase.AtkSpeed + _itemBase.AtkSpeed * percentPerLevel / 100f * _itemCurrent.levelItem;
        _itemCurrent.Speed = _itemBase.Speed + _itemBase.Speed * percentPerLevel / 100f * _itemCurrent.levelItem;
        _itemCurrent.AntiMagic = _itemBase.AntiMagic + _itemBase.AntiMagic * percentPerLevel / 100f * _itemCurrent.levelItem;
        if (_itemCurrent.type == (int)Constant.TABINVEN.NECKLACE)
        {
            // Necklace crit damage grows by one flat point per level rather than a percentage: a
            // base of 50 at level 3 gives 53.
            _itemCurrent.CritDamage = _itemBase.CritDamage + _itemCurrent.levelItem;
        }
    }
}
