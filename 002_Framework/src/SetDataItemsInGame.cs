/*
 * Rolls the random stats and shop price of an item described by an ItemController. RandomStatItem
 * is the entry point: it stores the item in itemGet and zeroes every stat field. For any type
 * other than 2 it then copies base stats, rolls sub-stats and prices the item. An Epic item also
 * gets a second sub-stat and a special effect with its own percent. The lookup tables are indexed
 * by itemGet.type, so the other methods, including the public GetPrice, rely on itemGet having
 * been set first.
 */
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

public class SetDataItemsInGame : MonoBehaviour
{
    public int idSubStat;
    public int idSubStat2;
    public int idSpecial;
    public int percentSpecial;

    public int subATK;
    public int ATK;
    public int subArmor;
    public int Armor;
    public float subAntiMagic;
    public float subSpeed;
    public float subAtkSpeed;
    public float subDodge;
    public float subHP;
    
    public float AntiMagic;
    public float Speed;
    public float AtkSpeed;
    public float HP;

    public float Crit;
    public float CritDamage;
    public float Dodge;
    public float subCrit;

    private ItemController itemGet;

    public int idPrice;
    public int valuePriceShop;
    /// <summary>
    /// Row t lists the special ids an Epic item of type t can get. Rows 1 and 2 hold a single zero.
    /// </summary>
    private int[][] SpecialFollowType = new int[][]
    {
        new int[] {0,3,12,14},
        new int[1],
        new int[1], 
        
        new int[]{1,2, 7, 9, 10},
        new int[]{5,11,12},
        
        new int[]{0,3,9,10,12,15},
        new int[]{2,4,7,10,11,13},
        new int[]{1,2,5,7,9,10},
        new int[]{1,2,4,7,9,13},
        
    };

    /// <summary>
    /// Thresholds are cumulative percentages, so entry k of SpecialFollowType wins when the roll
    /// falls between threshold k-1 and threshold k. For type 7, {20,40,41,61,81,100} gives id 5
    /// only a 1% band.
    /// </summary>
    private float[][] percentSpecialFollowType = new float[][]
    {
        new float[] {40,50,80,100},
        new float[1],
        new float[1], 
        
        new float[]{20,40,60,80,100},
        new float[]{25,30,100},
        
        new float[]{20,39, 59, 79,80, 100},
        new float[]{25,50,73,98,99,100},
        new float[]{20,40,41,61,81,100},
        new float[]{20,40,60,80,99,100},
    
    };

    /// <summary>
    /// Row t lists the sub-stat ids that SetRandomSubStat can roll for an item of type t.
    /// </summary>
    private int[][] SubFollowType = new int[][]
    {
        new int[] {0,3,7},
        new int[1],
        new int[1],
        new int[]{1,2,3,4},
        new int[]{0,1,2,4},
        new int[]{1,2,4,6},
        new int[]{0,1,2,4},
        new int[]{2,3,4,6},
        new int[]{1,2,3,6},
    };
    
    /// <summary>
    /// This holds the candidate second sub-stats of an Epic item and is rebuilt on each call to
    /// SetNumberSpecial.
    /// </summary>
    List<int> otherSubStats=new List<int>( );

    public void RandomStatItem(ItemController _it)
    {
        itemGet = _it;

        // Every stat is zeroed before rolling, so no value from a previous item survives. idPrice
        // and valuePriceShop are not reset here, so a type-2 item keeps their earlier values.
        ATK = 0;
        Armor = 0;
        AntiMagic = 0;
        Speed = 0;
        AtkSpeed = 0;
        HP = 0;
        Dodge = 0;
        Crit = 0;
        CritDamage = 0;

        subATK = 0;
        subArmor = 0;
        subAntiMagic = 0;
        subSpeed = 0;
        subAtkSpeed = 0;
        subDodge = 0;
        subHP = 0;

        subCrit = 0;

        percentSpecial = 0;
        idSpecial = 0;

        if (itemGet.type != 2)
        {
            SetStatItem();

            SetNumberSpecial();

            GetPrice();
        }
    }

    void SetStatItem()
    {
        // Each type copies only its own base stats. Any type not listed here, including 1 and 2,
        // keeps the zeros set by RandomStatItem.
        switch (itemGet.type)
        {
            case 0:
                ATK = (int) itemGet.ATK;
                Crit = (int) itemGet.Crit;
                HP = itemGet.HP;
                Armor = (int) itemGet.Armor;
                AtkSpeed = itemGet.AtkSpeed;
                break;

            case 2:
                break;

            case 3:
                Armor = (int) itemGet.Armor;
                ATK = (int) itemGet.ATK;
                break;

            case 4:
                CritDamage = itemGet.CritDamage;
                ATK = (int) itemGet.ATK;
                break;

            case 5:
                Armor = (int) itemGet.Armor;
                AtkSpeed = itemGet.AtkSpeed;
                break;

            case 6:
                AntiMagic = itemGet.AntiMagic;
                HP = itemGet.HP;
                break;

            case 7:
                HP = itemGet.HP;
                Armor = (int) itemGet.Armor;
                break;

            case 8:
                Armor = (int) itemGet.Armor;
                Speed = itemGet.Speed;
                break;
        }
    }

    /// <summary>
    /// Any non-Epic item gets exactly one sub-stat. An Epic item gets two different ones, because
    /// otherSubStats excludes the first pick.
    /// </summary>
    private void SetNumberSpecial()
    {
        otherSubStats.Clear();
        // The int overload of Random.Range excludes its maximum, so every entry of the row can be
        // picked.
        int ran = Random.Range(0, SubFollowType[itemGet.type].Length);
        
        idSubStat = SubFollowType[itemGet.type][ran];
        
        SetRandomSubStat(idSubStat);
        
        if (itemGet.colour == Colour.Epic)
        {
            for (int i = 0; i < SubFollowType[itemGet.type].Length; i++)
            {
                if (idSubStat != SubFollowType[itemGet.type][i])
                {
                    otherSubStats.Add(SubFollowType[itemGet.type][i]);
                }
            }

            int ran2 = Random.Range(0, otherSubStats.Count);
            
            idSubStat2 = otherSubStats[ran2];
            
            SetRandomSubStat(idSubStat2);

            // Example for type 0 with thresholds {40,50,80,100}: a roll of 45 fails the first test
            // (below 40) but passes the second (below 50), so the special is
            // SpecialFollowType[0][1], which is 3. If no test passes, idSpecial stays 0.
            float n = Random.Range(0.0f, 100.0f);
            if (n < percentSpecialFollowType[itemGet.type][0])
            {
                idSpecial = SpecialFollowType[itemGet.type][0];
            }

            else if (n < percentSpecialFollowType[itemGet.type][1])
            {
                idSpecial = SpecialFollowType[itemGet.type][1];
            }

            else if (n < percentSpecialFollowType[itemGet.type][2])
            {
                idSpecial = SpecialFollowType[itemGet.type][2];
            }

            else if (n < percentSpecialFollowType[itemGet.type][3])
            {
                idSpecial = SpecialFollowType[itemGet.type][3];
            }

            else if (n < percentSpecialFollowType[itemGet.type][4])
            {
                idSpecial = SpecialFollowType[itemGet.type][4];
            }

            else if (n < percentSpecialFollowType[itemGet.type][5])
            {
                idSpecial = SpecialFollowType[itemGet.type][5];
            }

            // This runs only for Epic items, so any other item keeps percentSpecial at 0.
            SetRandomPercentSpecial();
        }
    }

    /// <summary>
    /// Each sub-stat range comes from a "min-max" string holding two whole numbers. The +1 makes
    /// the maximum reachable, so "5-10" yields 5 to 10 inclusive.
    /// </summary>
    void SetRandomSubStat(int _idSub)
    {
        switch (_idSub)
        {
            case 0:
                string[] subATK_ = itemGet.stringsubATK.Split('-');
                subATK = Random.Range(int.Parse(subATK_[0]), int.Parse(subATK_[1]) + 1);
                break;
            case 1:
                string[] subHP_ = itemGet.stringsubHP.Split('-');
                subHP = Random.Range(int.Parse(subHP_[0]), int.Parse(subHP_[1]) + 1);
                break;
            case 2:
                string[] subArmor_ = itemGet.stringsubArmor.Split('-');
                subArmor = Random.Range(int.Parse(subArmor_[0]), int.Parse(subArmor_[1]) + 1);
                break;
            case 3:
                string[] subAtkSpeed_ = itemGet.stringsubAtkSpeed.Split('-');
                subAtkSpeed = Random.Range(int.Parse(subAtkSpeed_[0]), int.Parse(subAtkSpeed_[1]) + 1);
                break;
            case 4:
                string[] subSpeed_ = itemGet.stringsubSpeed.Split('-');
                subSpeed = Random.Range(int.Parse(subSpeed_[0]), int.Parse(subSpeed_[1]) + 1);
                break;
            case 5:
                string[] subAntiMagic_ = itemGet.stringsubAntiMagic.Split('-');
                subAntiMagic = Random.Range(int.Parse(subAntiMagic_[0]), int.Parse(subAntiMagic_[1]) + 1);
                break;
            case 6:
                string[] subDodge_ = itemGet.stringsubDodge.Split('-');
                subDodge = Random.Range(int.Parse(subDodge_[0]), int.Parse(subDodge_[1]) + 1);
                break;
            case 7:
                string[] subCrit_ = itemGet.stringsubCrit.Split('-');
                subCrit = Random.Range(int.Parse(subCrit_[0]), int.Parse(subCrit_[1]) + 1);
                break;
        }
    }


    void SetRandomPercentSpecial()
    {
        // The upper bounds are exclusive, so Random.Range(2, 11) gives 2 to 10.
        switch (idSpecial)
        {
            case 0:
                percentSpecial = Random.Range(2, 11);
                break;

            case 1:
                // Specials 1, 2 and 7 use a wider range for item types 3 and 7 than for the other
                // types.
                switch (itemGet.type)
                {
                    case 3:
                        percentSpecial = Random.Range(5, 11);
                        break;
                    case 7:
                        percentSpecial = Random.Range(10, 21);
                        break;
                    default:
                        percentSpecial = Random.Range(4, 10);
                        break;
                }
                break;

            case 2:
                switch (itemGet.type)
                {
                    case 3:
                        percentSpecial = Random.Range(3, 9);
                        break;
                    case 7:
                        percentSpecial = Random.Range(10, 21);
                        break;
                    default:
                        percentSpecial = Random.Range(4, 9);
                        break;
                }
                break;

            case 3:
                percentSpecial = Random.Range(6, 13);
                break;

            case 4:
                percentSpecial = Random.Range(3, 6);
                break;
            case 5:
                percentSpecial = Random.Range(10, 21);
                break;
            case 7:
                switch (itemGet.type)
                {
                    case 3:
                        percentSpecial = Random.Range(7, 13);
                        break;
                    case 7:
                        percentSpecial = Random.Range(10, 21);
                        break;
                    default:
                        percentSpecial = Random.Range(4, 9);
                        break;
                }

                break;
            case 9:
                percentSpecial = Random.Range(5, 21);
                break;
            case 10:
                percentSpecial = Random.Range(10, 26);
                break;
            case 11:
                percentSpecial = Random.Range(2, 11);
                break;
            case 12:
                percentSpecial = Random.Range(5, 11);
                break;
            case 13:
                percentSpecial = Random.Range(10, 21);
                break;
            case 14:
                percentSpecial = Random.Range(20, 26);
                break;
            case 15:
                percentSpecial = Random.Range(1, 4);
                break;
        }
    }

    public void GetPrice()
    {
        // The int overload of Random.Range picks idPrice as 0 or 1.
        idPrice = Random.Range(0, 2);

        // Level bands are below 1, 1 to 2, and 3 to 4. At level 5 or above, valuePriceShop is left
        // unchanged.
        if (itemGet.levelID<1)
        {
            if (idPrice==0)
            {
                SetValuePrice(3000,3600,1500);
            }

            else
            {
                // Each idPrice 1 price is the idPrice 0 price divided by 20 and truncated, so 5850
                // becomes 292 and 7425 becomes 371.
                SetValuePrice(150,180,75);
            }
        }
        
        else if (itemGet.levelID < 3)
        {
            if (idPrice==0)
            {
                SetValuePrice(5850,7425,3600);
            }

            else
            {
                SetValuePrice(292,371,180);
            }
        }

        else if (itemGet.levelID < 5)
        {
            if (idPrice==0)
            {
                SetValuePrice(9000,7800,6000);
            }

            else
            {
                SetValuePrice(450,390,300);
            }
        }
    }

    void SetValuePrice(int priceWp, int priceAccessory, int priceArmor)
    {
        // Type 0 takes the first price, types 4 and 6 take the second, and every other type takes
        // the third.
        if (itemGet.type==0)
        {
            valuePriceShop = priceWp;
        }

        else if (itemGet.type == 4 || itemGet.type == 6)
        {
            valuePriceShop = priceAccessory;
        }

        else
        {
            valuePriceShop = priceArmor;
        }

        // Multiplying before dividing keeps the scaling in integers. The factor runs from 90 to
        // 119, so 3000 becomes anywhere from 2700 to 3570, with the division truncating.
        valuePriceShop = (valuePriceShop * Random.Range(90, 120)) / 100;
    }
}
