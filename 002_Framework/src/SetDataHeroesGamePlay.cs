/*
 * Computes a hero's final combat stats, either for the player's own hero (SetDataInfo) or for a
 * PVP bot (SetDataCompetitor), and writes them into a HeroStat record. Both paths reset the
 * accumulator fields, then sum flat and percent values from equipped items. They count set pieces
 * for CalculateSet and CongSet, then add talent-table bonuses and per-quality awakening stats
 * through CongAwekening. Next they combine the flat sums with level growth and the stored cur
 * values and scale the result by the percent totals. Crit, dodge and magic resist are mapped onto
 * capped ranges using a level-bracket cap. Only SetDataInfo also applies potion boosts, the
 * tutorial bonus and challenge penalties from an attached UIGamePlay.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class SetDataHeroesGamePlay : MonoBehaviour
{
    /// <summary>
    /// These accumulators are rebuilt from scratch by each compute call. Flat stats sum item,
    /// talent and quality values, while the percent fields start at 0 or at a base such as 100 or
    /// 150 before bonuses are added or subtracted. Some of them, such as speedTrust and the
    /// percentReduce values, are set here but not copied into _StatHr.
    /// </summary>
    public ObscuredFloat atk, armor, hp, crit, critDamage, speed, speedTrust, atkSpeed,
        antiMagic, dodge, timeCd, curAtkSpeed, percentAtk, percentHp, percentArmor,
        percentCritRate, percentSpeed, percentAntiMagic, percentDodge, percentExp,
        percentGold, percentCDSkill, percentCritDamage, percentAtkAfter, percentReduceTimeEff,
        percentAtkSpeed, percentLifeSteal, percentReduceMeleeDmg, percentReduceRangeDmg,
        percentReceive, percentHurt, percentReduceBossDmg, percentReduceCritDmg;
    /// <summary>
    /// Scratch reference for the item being summed; it is overwritten for each equipped item and is
    /// left pointing at the last one.
    /// </summary>
    private ItemController item;
    public HeroInfo _InfoHr;
    /// <summary>
    /// Receives the final numbers: the compute methods overwrite its hp, attack, armor, crit,
    /// dodge, antiMagic, timecd, speed and atkSpeed, while reading its cur values and iTimecd as
    /// inputs.
    /// </summary>
    public HeroStat _StatHr;

    /// <summary>
    /// Level bracket that picks the entry in capCritRate, capEvasion and capMagicResist: levels
    /// 1–10 give 0, 11–20 give 1, and so on. Because those tables have six entries, the level must
    /// stay between 1 and 60.
    /// </summary>
    private int indexCap;

    /// <summary>
    /// Per-level growth for the hero's current quality, set by the quality switch and multiplied by
    /// level minus one.
    /// </summary>
    private ObscuredFloat iHP, iAtk, iArmor;
    /// <summary>
    /// Stored base values copied from the HeroStat record and added once on top of the item sums
    /// and level growth.
    /// </summary>
    private ObscuredFloat curHP, curAtk, curArmor;
    /// <summary>
    /// Chosen from quality (1, 2 or 3), or forced to 4 when the hero has a non-zero skin.
    /// </summary>
    public int idChangeSkin = 1;
    /// <summary>
    /// Holds the levelID of the last equipped Weapon-type item, or -1 when none is equipped.
    /// </summary>
    public int idRedItem = -1;
    public UIGamePlayController _UIGamePlay;
    /// <summary>
    /// Piece count per set level, indexed by item levelID; CalculateSet turns counts of 2, 4 and 6
    /// into bonuses.
    /// </summary>
    private int[] setPieces = new int[13];
    /// <summary>
    /// Raw stat value that reaches the top of the range in each level bracket: crit and dodge reach
    /// 30 at the cap, and magic resist reaches 40.
    /// </summary>
    private int[] capCritRate = { 100, 400, 800, 2000, 3000, 4000 };
    private int[] capEvasion = { 100, 400, 700, 1500, 2500, 3500 };
    private int[] capMagicResist = { 100, 400, 700, 1200, 1800, 2700 };
    /// <summary>
    /// Highest levelQuality for each quality from 0 to 4. The awakening loop walks levels 0 through
    /// this value, so quality 0 contributes six levels and quality 4 contributes only level 0.
    /// </summary>
    private int[] levelMax = { 5, 5, 10, 10, 0 };
    /// <summary>
    /// Each talent table is indexed by a talent level from 0 to 3, with index 0 giving no bonus; a
    /// level outside that range would throw.
    /// </summary>
    private int[] atkSpeedIncrease = { 0, 10, 21, 32 };
    private int[] atkIncrease = { 0, 10, 15, 21 };
    private int[] critRateIncrease = { 0, 7, 10, 15 };
    private int[] percentAtkIncrease = { 0, 5, 7, 10 };
    /// <summary>
    /// Paired with percentReceiveDamageDef: the receive multiplier falls by the defensive entry and
    /// rises by this attack entry.
    /// </summary>
    private int[] percentReceiveDamg = { 0, 5, 5, 5 };
    private float[] percentAtkSpeedIncrease = { 0, 1.2f, 2.4f, 3.7f };
    private int[] percentCritDamageIncrease = { 0, 8, 15, 22 };
    private float[] percentReceiveDamageDef = { 0, 3.5f, 4.9f, 7.1f };

    /// <summary>
    /// The defense and support tables use the same 0–3 indexing; the percentReduce tables are
    /// subtracted from a base of 100.
    /// </summary>
    private int[] hpIncrease = { 0, 50, 100, 150 };
    private int[] armorIncrease = { 0, 5, 12, 20 };
    private float[] percentSpeedIncrease = { 0, 1.1f, 3.9f, 5.2f };
    private int[] percentReduceBossDmgIncrease = { 0, 3, 8, 15 };
    private int[] percentReduceCritDmgIncrease = { 0, 8, 13, 20 };
    private int[] percentAntiMagicIncrease = { 0, 7, 13, 20 };
    private int[] percentDodgeIncrease = { 0, 3, 7, 11 };
    private float[] percentReduceMeleeDmgIncrease = { 0, 2.7f, 5.9f, 10.3f };
    private float[] percentReduceRangeDmgIncrease = { 0, 1.6f, 4.4f, 8.1f };
    private int[] percentArmor11Increase = { 0, 3, 7, 12 };
    private int[] percentHp11Increase = { 0, 6, 9, 15 };
    private int[] percentExpIncrease = { 0, 15, 25, 40 };
    private int[] percentGoldIncrease = { 0, 5, 9, 15 };
    private int[] timeCdIncrease = { 0, 4, 10, 18 };
    /// <summary>
    /// Used by ChallengeItem to scale the item-derived flat stats when support talent 12 is above
    /// 0; for example, level 3 multiplies hp by 1.2.
    /// </summary>
    private int[] percentSup12 = { 0, 5, 10, 20 };

    //Item Support
    private bool isAtkSupport, isHpSupport, isArmorSupport, isCritSupport, isSpeedSupport;

    /// <summary>
    /// Rebuilds the stats of hero idHr from the bag items equipped on it, the GameManager talent
    /// levels, potion boosts and the hero's quality data, then applies challenge penalties when a
    /// UIGamePlay is attached. Every accumulator is reset first, so repeated calls do not stack,
    /// apart from the potion flags.
    /// </summary>
    public void SetDataInfo(int idHr)
    {
        hp = 0;
        atk = 0;
        crit = 0;
        idChangeSkin = 1;
        idRedItem = -1;
        critDamage = 0;
        armor = 0;
        antiMagic = 0;
        dodge = 0;
        speed = 0;
        speedTrust = 0;
        atkSpeed = 0;
        timeCd = 0;
        percentAtk = 0;
        percentHp = 0;
        percentArmor = 0;
        percentCritRate = 0;
        percentSpeed = 0;
        percentAntiMagic = 0;
        percentDodge = 0;
        percentExp = 0;
        percentGold = 0;
        percentCDSkill = 0;
        // Crit damage starts at 150 and is later folded into critDamage, so a hero with no items
        // and crit-damage talent level 0 ends with critDamage 150.
        percentCritDamage = 150;
        percentAtkAfter = 100;
        percentReduceTimeEff = 0;
        percentAtkSpeed = 0;
        percentLifeSteal = 0;
        // These multipliers start at 100 and talents subtract from them; for example,
        // melee-reduction talent level 2 leaves percentReduceMeleeDmg at 94.1.
        percentReceive = 100;
        percentHurt = 30;
        percentReduceBossDmg = 100;
        percentReduceMeleeDmg = 100;
        percentReduceRangeDmg = 100;
        percentReduceCritDmg = 100;

        // Example: level 25 gives (25 - 1) / 10 = 2 by integer division, so a crit cap of
        // capCritRate[2] = 800 applies.
        indexCap = (GameManager.levelHero[idHr] - 1) / 10;
        // setPieces persists across calls and the item loop only ever increments it, so it must be
        // cleared here first.
        for (int i = 0; i < setPieces.Length; i++)
        {
            setPieces[i] = 0;
        }

        for (int i = 0; i < DataController.ItemBags.Count; i++)
        {
            // A bag entry whose isUse equals this hero's id counts as equipped on it; every other
            // bag entry is skipped.
            if (DataController.ItemBags[i].isUse == idHr)
            {
                item = DataController.GetListItemByID(DataController.ItemBags[i].ItemID);
                hp += (item.HP + item.subHP);
                // ATK and subATK are each cut to int before they are added, so 10.7 and 2.5 add
                // 12. Armor is handled the same way, while hp and the other stats keep their
                // fractions.
                atk += ((int)item.ATK + (int)item.subATK);
                armor += ((int)item.Armor + (int)item.subArmor);
                antiMagic += (item.AntiMagic + item.subAntiMagic);
                dodge += (item.Dodge + item.subDodge);
                speed += (item.Speed + item.subSpeed);
                atkSpeed += (item.AtkSpeed + item.subAtkSpeed);
                crit += (item.Crit + item.subCrit);
                critDamage += item.CritDamage;
                // Only Xanh items carry a special bonus; idSpecial values without a case, such as
                // 6 or 8, add nothing.
                if (item.colour == (int)ColourType.Xanh)
                {
                    switch (item.idSpecial)
                    {
                        case 0:
                            percentAtk += item.percentSpecial;
                            break;
                        case 1:
                            percentHp += item.percentSpecial;
                            break;
                        case 2:
                            percentArmor += item.percentSpecial;
                            break;
                        case 3:
                            percentCritRate += item.percentSpecial;
                            break;
                        case 4:
                            percentSpeed += item.percentSpecial;
                            break;
                        case 5:
                            percentAntiMagic += item.percentSpecial;
                            break;
                        case 7:
                            percentDodge += item.percentSpecial;
                            break;
                        case 9:
                            percentExp += item.percentSpecial;
                            break;
                        case 10:
                            percentGold += item.percentSpecial;
                            break;
                        case 11:
                            percentCDSkill += item.percentSpecial;
                            break;
                        case 12:
                            percentCritDamage += item.percentSpecial;
                            break;
                        case 13:
                            percentReduceTimeEff += item.percentSpecial;
                            break;
                        case 14:
                            percentAtkAfter += item.percentSpecial;
                            break;
                        case 15:
                            percentAtkSpeed += item.percentSpecial;
                            break;
                    }
                }

                // Awakened items add GameManager.percentItemAwaken[levelAwaken] to the percent
                // stat tied to their type. Types 1 and 2, and any type without a case, gain
                // nothing.
                if (item.levelAwaken > 0)
                {
                    switch (item.type)
                    {
                        case 0:
                            percentAtk += GameManager.percentItemAwaken[item.levelAwaken];
                            break;
                        case 3:
                            percentDodge += GameManager.percentItemAwaken[item.levelAwaken];
                            break;
                        case 4:
                            percentCritDamage += GameManager.percentItemAwaken[item.levelAwaken];
                            break;
                        case 5:
                            percentCritRate += GameManager.percentItemAwaken[item.levelAwaken];
                            break;
                        case 6:
                            percentArmor += GameManager.percentItemAwaken[item.levelAwaken];
                            break;
                        case 7:
                            percentHp += GameManager.percentItemAwaken[item.levelAwaken];
                            break;
                        case 8:
                            percentAntiMagic += GameManager.percentItemAwaken[item.levelAwaken];
                            break;
                    }
                }

                // Only item types above 2 count toward a set; setPieces has 13 slots, so levelID must
                // stay below 13.
                if (item.type > 2)
                {
                    setPieces[item.levelID]++;
                }

                // With several weapons equipped, the last one in bag order sets idRedItem.
                if (item.type == (int)EnumItemType.Weapon)
                {
                    SetRedItem(item.levelID);
                }
            }
        }

        // Set bonuses must run after the item loop, since they read the per-set piece counts that
        // loop fills in setPieces.
        CalculateSet();

        // ChallengeItem runs before the talent and awakening stats are added, so its scaling and
        // its penalty touch only the summed item stats.
        ChallengeItem();

        //Attack speed
        atkSpeed += atkSpeedIncrease[GameManager.levelTalentAtkFake[0]];

        //Attack
        atk += atkIncrease[GameManager.levelTalentAtkFake[1]];

        //Crit rate
        percentCritRate += critRateIncrease[GameManager.levelTalentAtkFake[6]];

        //Tăng % sát thương gây ra
        percentAtk += percentAtkIncrease[GameManager.levelTalentAtkFake[7]];

        //Tăng % sát thương nhận vào
        percentReceive -= (percentReceiveDamageDef[GameManager.levelTalentDefFake[7]] -
                           percentReceiveDamg[GameManager.levelTalentAtkFake[7]]);

        //Tăng attack speed (%)
        percentAtkSpeed += percentAtkSpeedIncrease[GameManager.levelTalentAtkFake[8]];
        //Tăng sát thương chí mạng (%)
        critDamage += (percentCritDamageIncrease[GameManager.levelTalentAtkFake[12]] + percentCritDamage);


        //_______________________________________
        //Tăng HP
        hp += hpIncrease[GameManager.levelTalentDefFake[0]];

        //Tăng giáp
        armor += armorIncrease[GameManager.levelTalentDefFake[1]];

        //Tăng tốc độ (%)
        percentSpeed += percentSpeedIncrease[GameManager.levelTalentDefFake[2]];

        //Tăng % giảm sát thương sát thương từ boss
        percentReduceBossDmg -= (percentReduceBossDmgIncrease[GameManager.levelTalentDefFake[3]]);


        //Tăng % giảm sát thương sát thương nhận vào từ đòn chí mạng
        percentReduceCritDmg -= (percentReduceCritDmgIncrease[GameManager.levelTalentDefFake[4]]);


        //Tăng % kháng phép
        percentAntiMagic += (percentAntiMagicIncrease[GameManager.levelTalentDefFake[5]]);


        //Tăng % né đòn
        percentDodge += (percentDodgeIncrease[GameManager.levelTalentDefFake[6]]);

        //Tăng % giảm sát thương nhận vào
        percentReduceMeleeDmg -= (percentReduceMeleeDmgIncrease[GameManager.levelTalentDefFake[8]]);
        // Melee and range reduction share defense talent 8 but read separate tables, so at level 3
        // melee drops to 89.7 and range to 91.9.
        percentReduceRangeDmg -= (percentReduceRangeDmgIncrease[GameManager.levelTalentDefFake[8]]);

        //% Giáp
        percentArmor += percentArmor11Increase[GameManager.levelTalentDefFake[11]];

        //% HP
        percentHp += percentHp11Increase[GameManager.levelTalentDefFake[11]];

        //-- Support
        //% Kinh nghiệm nhân vật đạt được
        percentExp += percentExpIncrease[GameManager.levelTalentSupportFake[0]];

        //% Vàng nhận được
        percentGold += percentGoldIncrease[GameManager.levelTalentSupportFake[1]];

        //Hồi chiêu của kỹ năng
        timeCd += (timeCdIncrease[GameManager.levelTalentSupportFake[9]] + percentCDSkill);

        //Nhận boost hoặc quest ở new game play
        if (_UIGamePlay != null)
        {
            // A slot other than -1 marks a boost to apply. The slot is reset to -1 so this call
            // consumes it, while the matching flag stays set on this component and keeps adding
            // the bonus on later calls.
            if (GameManager.idPotionSupport[0] != -1)
            {
                isAtkSupport = true;
                GameManager.idPotionSupport[0] = -1;
            }

            if (GameManager.idPotionSupport[1] != -1)
            {
                isHpSupport = true;
                GameManager.idPotionSupport[1] = -1;
            }

            if (GameManager.idPotionSupport[2] != -1)
            {
                isArmorSupport = true;
                GameManager.idPotionSupport[2] = -1;
            }

            if (GameManager.idPotionSupport[3] != -1)
            {
                isCritSupport = true;
                GameManager.idPotionSupport[3] = -1;
            }

            if (GameManager.idPotionSupport[4] != -1)
            {
                isSpeedSupport = true;
                GameManager.idPotionSupport[4] = -1;
            }

            if (isAtkSupport)
            {
                percentAtk += 10;
            }

            if (isHpSupport)
            {
                percentHp += 20;
            }

            if (isArmorSupport)
            {
                percentArmor += 10;
            }

            if (isCritSupport)
            {
                percentCritRate += 10;
            }

            if (isSpeedSupport)
            {
                percentSpeed += 25;
            }
        }

        // The hero's info, stat record and attribute table are fetched only after all item and
        // talent sums are done, since the steps below combine both.
        _InfoHr = DataController.GetHeroByID(idHr);

        _StatHr = DataController.GetStatHeroByID(idHr);

        HeroAttribute heroAttribute = DataController.GetAttributeHeroByID(idHr);

        // The stored cur values are read before awakening runs; CongAwekening adds to the flat
        // accumulators, not to these.
        curHP = _StatHr.curHP;
        curAtk = _StatHr.curAtk;
        curArmor = _StatHr.curArmor;

        // Awakening covers every quality below the current one in full and the current quality up
        // to levelQuality. Example: quality 1 with levelQuality 2 calls CongAwekening for quality
        // 0 levels 0–5 and quality 1 levels 0–2, nine calls in all.
        for (int i = 0; i <= _InfoHr.quality; i++)
        {
            for (int j = 0; j < (levelMax[i] + 1); j++)
            {
                if (i >= _InfoHr.quality)
                {
                    if (j < _InfoHr.levelQuality + 1)
                    {
                        CongAwekening(idHr, i, j);
                    }
                }
                else
                {
                    CongAwekening(idHr, i, j);
                }
            }
        }

        // Quality selects which growth column applies per level; a quality outside 0–4 leaves iHP,
        // iAtk and iArmor as they were after the previous call.
        switch (_InfoHr.quality)
        {
            case 0:
                iHP = heroAttribute.ihp1;
                iAtk = heroAttribute.iatk1;
                iArmor = heroAttribute.iarmor1;
                idChangeSkin = 1;
                break;
            case 1:
                iHP = heroAttribute.ihp2;
                iAtk = heroAttribute.iatk2;
                iArmor = heroAttribute.iarmor2;
                idChangeSkin = 2;

                break;
            case 2:
                iHP = heroAttribute.ihp3;
                iAtk = heroAttribute.iatk3;
                iArmor = heroAttribute.iarmor3;
                idChangeSkin = 3;

                break;
            case 3:
                iHP = heroAttribute.ihp4;
                iAtk = heroAttribute.iatk4;
                iArmor = heroAttribute.iarmor4;
                idChangeSkin = 3;

                break;
            case 4:
                iHP = heroAttribute.ihp5;
                iAtk = heroAttribute.iatk5;
                iArmor = heroAttribute.iarmor5;
                idChangeSkin = 3;

                break;
        }

        // Any non-zero skin overrides the quality-based skin id.
        if (_InfoHr.skin != 0)
        {
            idChangeSkin = 4;
        }


        // Base = flat sum + (level - 1) × growth + stored value. Example: flat hp 100, level 11,
        // iHP 20 and curHP 500 give 800, and percentHp 25 then yields 1000.
        ObscuredFloat hpBase =
            (hp + (GameManager.levelHero[idHr] - 1) * iHP + curHP);
        ObscuredFloat atkBase =
            (atk + (GameManager.levelHero[idHr] - 1) * iAtk + curAtk);
        ObscuredFloat armorBase =
            (armor + (GameManager.levelHero[idHr] - 1) * iArmor + curArmor);
        ObscuredFloat speedBase = speed;
        // The percent bonus acts on the whole base, and the result is cut to int.
        _StatHr.hp = (int)(hpBase + hpBase * percentHp / 100);
        _StatHr.attack = (int)(atkBase + atkBase * percentAtk / 100);
        _StatHr.armor = (int)(armorBase + armorBase * percentArmor / 100);


        //Né tránh
        ObscuredFloat tempDodge = (dodge + _StatHr.curDodge);
        // The boosted dodge is truncated, then scaled onto a 0–30 range against the bracket cap.
        // Example: dodge 200 with percentDodge 10 becomes 220; at cap 100 that gives 66, which is
        // clamped to 30.
        tempDodge = (int)(tempDodge + tempDodge * percentDodge / 100);
        _StatHr.dodge = 30 * tempDodge / capEvasion[indexCap];
        if (_StatHr.dodge > 30)
        {
            _StatHr.dodge = 30;
        }


        //Chí mạng
        crit += _StatHr.curCrit;
        // crit is updated in place, so after the call this public field holds the boosted raw
        // value rather than the 0–30 result stored in _StatHr.crit.
        crit = (int)(crit + crit * percentCritRate / 100);
        _StatHr.crit = 30 * crit / capCritRate[indexCap];
        if (_StatHr.crit > 30)
        {
            _StatHr.crit = 30;
        }

        //Giảm hiệu ứng phép thuật
        ObscuredFloat tempAntiMagic = (antiMagic + _StatHr.curAntiMagic);
        // Magic resist follows the same path as dodge but maps onto 0–40; a value of 350 in
        // bracket 1 (cap 400) gives 35.
        tempAntiMagic = (int)(tempAntiMagic + tempAntiMagic * percentAntiMagic / 100);
        _StatHr.antiMagic = 40 * tempAntiMagic / capMagicResist[indexCap];
        if (_StatHr.antiMagic > 40)
        {
            _StatHr.antiMagic = 40;
        }

        //Hồi chiêu kỹ năng
        _StatHr.timecd =
            (int)(timeCd +
                  (GameManager.levelHero[idHr] - 1) * _StatHr.iTimecd + _StatHr.curTimecd);

        //tính passive
        if (_UIGamePlay != null)
        {
            // Inside gameplay, the Marksman passive applies only while isChallengeSkillPassive is
            // off; without a UIGamePlay it always applies.
            if (!_UIGamePlay.isChallengeSkillPassive)
            {
                if (idHr == (int)HeroType.Marksman)
                {
                    // The passive scales with lvlSk[3]: at level 2 it adds 10.2 speed and 38.8
                    // attack speed.
                    speedBase = speedBase + _InfoHr.lvlSk[3] * 2.6f + 5f;
                    atkSpeed = atkSpeed + _InfoHr.lvlSk[3] * 8.4f + 22f;
                }
            }
        }
        else
        {
            if (idHr == (int)HeroType.Marksman)
            {
                speedBase = speedBase + _InfoHr.lvlSk[3] * 2.6f + 5f;
                atkSpeed = atkSpeed + _InfoHr.lvlSk[3] * 8.4f + 22f;
            }
        }

        // Only the percent bonus is cut to int; speedBase keeps its fraction.
        _StatHr.speed = speedBase + (int)(speedBase * percentSpeed / 100);

        // Movement speed used in play: speed 300 with curSpeed 110 gives 2 + 1 = 3, and anything
        // above 3.5 is clamped.
        speedTrust = _StatHr.speed / 150 + _StatHr.curSpeed / 110;
        if (speedTrust > 3.5f)
        {
            speedTrust = 3.5f;
        }

        // curAtkSpeed counts attack speed in thousandths above 1, so 250 becomes a
        // _StatHr.atkSpeed of 1.25.
        curAtkSpeed = atkSpeed + (atkSpeed * percentAtkSpeed / 100);

        // While GameManager.Tutorial is 0, these flat boosts are added after all percentages, so
        // they are not scaled.
        if (GameManager.Tutorial == 0)
        {
            curAtkSpeed = curAtkSpeed + 120;
            _StatHr.hp += 1500;
            _StatHr.attack += 200;
        }

        _StatHr.atkSpeed = 1 + curAtkSpeed / 1000;


        //Challenge
        if (_UIGamePlay != null)
        {
            // Challenge penalties come last and act on final values. Hp, attack, armor and attack
            // speed lose a percentage, while crit and dodge lose points from their capped value
            // and are floored at 0.
            if (_UIGamePlay.isChallengeHp)
            {
                _StatHr.hp = (int)(_StatHr.hp - _StatHr.hp * _UIGamePlay.percentDesHp / 100);
            }

            if (_UIGamePlay.isChallengeAtkSpd)
            {
                curAtkSpeed = (int)(curAtkSpeed - curAtkSpeed * (_UIGamePlay.percentDesAtkSpd) / 100);
                // _StatHr.atkSpeed was already set above, so it must be recomputed from the
                // reduced curAtkSpeed.
                _StatHr.atkSpeed = 1 + curAtkSpeed / 1000;
            }

            if (_UIGamePlay.isChallengeAtk)
            {
                _StatHr.attack = (_StatHr.attack - _StatHr.attack * (_UIGamePlay.percentDesAtk) / 100);
            }

            if (_UIGamePlay.isChallengeSpd)
            {
                // The hero moves at speedTrust, already worked out from the final speed above.
                speedTrust = speedTrust - speedTrust * (_UIGamePlay.percentDesSpd) / 100;
              
            }

            if (_UIGamePlay.isChallengeArmor)
            {
                _StatHr.armor = (int)(_StatHr.armor - _StatHr.armor * (_UIGamePlay.percentDesArmor) / 100);
            }

            if (_UIGamePlay.isChallengeCrit)
            {
                _StatHr.crit -= _UIGamePlay.percentDesCrit;
                if (_StatHr.crit < 0)
                {
                    _StatHr.crit = 0;
                }
            }

            if (_UIGamePlay.isChallengeDodge)
            {
                _StatHr.dodge -= _UIGamePlay.percentDesDodge;
                if (_StatHr.dodge < 0)
                {
                    _StatHr.dodge = 0;
                }
            }

            if (_UIGamePlay.isChallengeCDSkill)
            {
                // The cooldown challenge subtracts a fixed 20, with no lower bound.
                _StatHr.timecd -= 20;
                Debug.Log(_StatHr.timecd);
            }
        }
    }

    //item set
    private void CalculateSet()
    {
        // Thresholds are cumulative: six pieces of one set apply combos 0, 1 and 2, while
        // setPieces[4] = 5 adds only combos 0 and 1.
        for (int i = 0; i < setPieces.Length; i++)
        {
            if (setPieces[i] >= 2)
            {
                CongSet(i, 0);
            }


            if (setPieces[i] >= 4)
            {
                CongSet(i, 1);
            }

            if (setPieces[i] >= 6)
            {
                CongSet(i, 2);
                // Each set that reaches six pieces writes mission 62's progress; sets are visited
                // in ascending levelID, so the highest complete set writes last.
                CheckMissionSystem(i);
            }
        }
    }

    /// <summary>
    /// Progress is assigned, not added, from the band that the set's levelID falls in under the
    /// SetArmorType order; a levelID at or above VenomSet leaves progress unchanged.
    /// </summary>
    private void CheckMissionSystem(int levelID)
    {
        MissionMain m = DataController.GetMissionMainByID(62);
        if (levelID < (int)SetArmorType.CrimsonSet)
        {
            m.progress = 1;
        }
        else if (levelID < (int)SetArmorType.ThunderSet)
        {
            m.progress = 6;
        }
        else if (levelID < (int)SetArmorType.AlbinoSet)
        {
            m.progress = 11;
        }
        else if (levelID < (int)SetArmorType.ShadowSet)
        {
            m.progress = 15;
        }
        else if (levelID < (int)SetArmorType.VenomSet)
        {
            m.progress = 20;
        }
    }

    /// <summary>
    /// GameManager.idCsSet[levelID][combo] chooses which percent stat a set combo raises, and
    /// CsSetItem[levelID][combo] gives the amount; a stat code without a case adds nothing.
    /// </summary>
    private void CongSet(int levelID, int combo)
    {
        switch (GameManager.idCsSet[levelID][combo])
        {
            case 0:
                percentAtk = percentAtk + GameManager.CsSetItem[levelID][combo];
                break;
            case 1:
                percentHp = percentHp + GameManager.CsSetItem[levelID][combo];
                break;
            case 2:
                percentSpeed = percentSpeed + GameManager.CsSetItem[levelID][combo];
                break;
            case 3:
                percentCritRate += GameManager.CsSetItem[levelID][combo];
                break;
            case 4:
                percentArmor = percentArmor + GameManager.CsSetItem[levelID][combo];
                break;
            case 5:
                percentAntiMagic = percentAntiMagic + GameManager.CsSetItem[levelID][combo];
                break;
            //Case thêm tăng % tốc độ đánh
            case 6:
                percentAtkSpeed = percentAtkSpeed + GameManager.CsSetItem[levelID][combo];
                break;
            //Thêm né
            case 7:
                percentDodge = percentDodge + GameManager.CsSetItem[levelID][combo];
                break;
        }
    }

    /// <summary>
    /// Scales the flat stats gathered so far, which at this point in SetDataInfo are only the item
    /// sums. The support-talent boost comes before the challenge penalty, so the penalty reduces
    /// the boosted value. Example: hp 1000 with talent 12 at level 2 and percentDesItem 30 gives
    /// 1100, then 770.
    /// </summary>
    public void ChallengeItem()
    {
        //Talent vàng
        if (GameManager.levelTalentSupportFake[12] > 0)
        {
            hp = (int)(hp + hp * percentSup12[GameManager.levelTalentSupportFake[12]] / 100);
            atk = (int)(atk + atk * percentSup12[GameManager.levelTalentSupportFake[12]] / 100);
            armor = (int)(armor + armor * percentSup12[GameManager.levelTalentSupportFake[12]] / 100);
            antiMagic = (int)(antiMagic + antiMagic * percentSup12[GameManager.levelTalentSupportFake[12]] / 100);
            dodge = (int)(dodge + dodge * percentSup12[GameManager.levelTalentSupportFake[12]] / 100);
            speed = (int)(speed + speed * percentSup12[GameManager.levelTalentSupportFake[12]] / 100);
            atkSpeed = (int)(atkSpeed + atkSpeed * percentSup12[GameManager.levelTalentSupportFake[12]] / 100);
            // Crit uses a flat 5% at any talent level above 0.
            crit = (int)(crit + crit * 5 / 100);
        }


        //Giảm chỉ số trang bị
        if (_UIGamePlay != null)
        {
            // The item penalty applies only inside gameplay and only when that challenge is
            // active.
            if (_UIGamePlay.isChallengeItem)
            {
                hp = (int)(hp - hp * _UIGamePlay.percentDesItem / 100);
                atk = (int)(atk - atk * _UIGamePlay.percentDesItem / 100);
                armor = (int)(armor - armor * _UIGamePlay.percentDesItem / 100);
                antiMagic = (int)(antiMagic - antiMagic * _UIGamePlay.percentDesItem / 100);
                dodge = (int)(dodge - dodge * _UIGamePlay.percentDesItem / 100);

                speed = (int)(speed - speed * _UIGamePlay.percentDesItem / 100);
                atkSpeed = (int)(atkSpeed - atkSpeed * _UIGamePlay.percentDesItem / 100);
                crit = (int)(crit - crit * _UIGamePlay.percentDesItem / 100);
            }
        }
    }

    /// <summary>
    /// Adds one quality level's flat stats, read from DataController, to the accumulators;
    /// antiMagic is not among them.
    /// </summary>
    private void CongAwekening(int idHr, int _quality, int _levelquality)
    {
        HeroQualityAttribute heroQualityAttribute =
            DataController.GetQualityAttributeHeroByID(idHr, _quality, _levelquality);
        atk += heroQualityAttribute.attack;
        armor += heroQualityAttribute.armor;
        hp += heroQualityAttribute.hp;
        atkSpeed += heroQualityAttribute.atkSpeed;
        speed += heroQualityAttribute.speed;
        crit += heroQualityAttribute.crit;
        dodge += heroQualityAttribute.dodge;
    }

    private void SetRedItem(int _levelRedItem)
    {
        idRedItem = _levelRedItem;
    }


    //PVP
    public void SetDataCompetitor(int idCompetitor, int LevelHeroBot, TalentArena talentArena, HeroInfo InfoheroBot,
        List<ItemController> _listItem)
    {
        // Builds a PVP bot's stats the same way as SetDataInfo, but from the given item list,
        // TalentArena levels, bot HeroInfo and LevelHeroBot. It skips ChallengeItem, the
        // boss-damage, exp and gold talents, potions, the tutorial bonus and the challenge
        // penalties. percentHurt starts at 70 here instead of 30.
        hp = 0;
        atk = 0;
        crit = 0;
        idChangeSkin = 1;
        idRedItem = -1;
        critDamage = 0;
        armor = 0;
        antiMagic = 0;
        dodge = 0;
        speed = 0;
        speedTrust = 0;
        atkSpeed = 0;
        timeCd = 0;
        percentAtk = 0;
        percentHp = 0;
        percentArmor = 0;
        percentCritRate = 0;
        percentSpeed = 0;
        percentAntiMagic = 0;
        percentDodge = 0;
        percentExp = 0;
        percentGold = 0;
        percentCDSkill = 0;
        percentCritDamage = 150;
        percentAtkAfter = 100;
        percentReduceTimeEff = 0;
        percentAtkSpeed = 0;
        percentLifeSteal = 0;
        percentReceive = 100;
        percentHurt = 70;
        percentReduceBossDmg = 100;
        percentReduceMeleeDmg = 100;
        percentReduceRangeDmg = 100;
        percentReduceCritDmg = 100;


        // Same level bracket as in SetDataInfo, taken from the bot's level.
        indexCap = (LevelHeroBot - 1) / 10;
        for (int i = 0; i < setPieces.Length; i++)
        {
            setPieces[i] = 0;
        }


        //Set cho nhân vật Bot
        for (int i = 0; i < _listItem.Count; i++)
        {
            // Each entry is looked up again by its ItemID within the same list, so items that
            // share an ItemID all resolve to the first matching entry.
            item = GetListItemByID(_listItem[i].ItemID, _listItem);
            hp += (item.HP + item.subHP);
            atk += ((int)item.ATK + (int)item.subATK);
            armor += ((int)item.Armor + (int)item.subArmor);
            antiMagic += (item.AntiMagic + item.subAntiMagic);
            dodge += (item.Dodge + item.subDodge);
            speed += (item.Speed + item.subSpeed);
            atkSpeed += (item.AtkSpeed + item.subAtkSpeed);
            crit += (item.Crit + item.subCrit);
            critDamage += item.CritDamage;
            if (item.colour == (int)ColourType.Xanh)
            {
                switch (item.idSpecial)
                {
                    case 0:
                        percentAtk += item.percentSpecial;
                        break;
                    case 1:
                        percentHp += item.percentSpecial;
                        break;
                    case 2:
                        percentArmor += item.percentSpecial;
                        break;
                    case 3:
                        percentCritRate += item.percentSpecial;
                        break;
                    case 4:
                        percentSpeed += item.percentSpecial;
                        break;
                    case 5:
                        percentAntiMagic += item.percentSpecial;
                        break;
                    case 7:
                        percentDodge += item.percentSpecial;
                        break;
                    case 9:
                        percentExp += item.percentSpecial;
                        break;
                    case 10:
                        percentGold += item.percentSpecial;
                        break;
                    case 11:
                        percentCDSkill += item.percentSpecial;
                        break;
                    case 12:
                        percentCritDamage += item.percentSpecial;
                        break;
                    case 13:
                        percentReduceTimeEff += item.percentSpecial;
                        break;
                    case 14:
                        percentAtkAfter += item.percentSpecial;
                        break;
                    case 15:
                        percentAtkSpeed += item.percentSpecial;
                        break;
                }
            }

            if (item.levelAwaken > 0)
            {
                switch (item.type)
                {
                    case 0:
                        percentAtk += GameManager.percentItemAwaken[item.levelAwaken];
                        break;
                    case 3:
                        percentDodge += GameManager.percentItemAwaken[item.levelAwaken];
                        break;
                    case 4:
                        percentCritDamage += GameManager.percentItemAwaken[item.levelAwaken];
                        break;
                    case 5:
                        percentCritRate += GameManager.percentItemAwaken[item.levelAwaken];
                        break;
                    case 6:
                        percentArmor += GameManager.percentItemAwaken[item.levelAwaken];
                        break;
                    case 7:
                        percentHp += GameManager.percentItemAwaken[item.levelAwaken];
                        break;
                    case 8:
                        percentAntiMagic += GameManager.percentItemAwaken[item.levelAwaken];
                        break;
                }
            }

            if (item.type > 2)
            {
                setPieces[item.levelID]++;
            }

            if (item.type == (int)EnumItemType.Weapon)
            {
                SetRedItem(item.levelID);
            }
        }

        CalculateSet();



        atkSpeed += atkSpeedIncrease[talentArena.talentAttack[0]];
        atk += atkIncrease[talentArena.talentAttack[1]];

        percentCritRate += critRateIncrease[talentArena.talentAttack[6]];
        percentAtk += percentAtkIncrease[talentArena.talentAttack[7]];


        percentReceive -= (percentReceiveDamageDef[talentArena.talentDefense[7]] - percentReceiveDamg[talentArena.talentAttack[7]]);
        percentAtkSpeed += percentAtkSpeedIncrease[talentArena.talentAttack[8]];
        critDamage += (percentCritDamageIncrease[talentArena.talentAttack[12]] + percentCritDamage);

        hp += hpIncrease[talentArena.talentDefense[0]];
        armor += armorIncrease[talentArena.talentDefense[1]];
        percentSpeed += percentSpeedIncrease[talentArena.talentDefense[2]];

        percentReduceCritDmg -= (percentReduceCritDmgIncrease[talentArena.talentDefense[4]]);
        percentAntiMagic += (percentAntiMagicIncrease[talentArena.talentDefense[5]]);
        percentDodge += (percentDodgeIncrease[talentArena.talentDefense[6]]);
        percentReduceMeleeDmg -= (percentReduceMeleeDmgIncrease[talentArena.talentDefense[8]]);
        percentReduceRangeDmg -= (percentReduceRangeDmgIncrease[talentArena.talentDefense[8]]);
        percentArmor += percentArmor11Increase[talentArena.talentDefense[11]];
        percentHp += percentHp11Increase[talentArena.talentDefense[11]];

        // The bot's cooldown takes only the talent table; percentCDSkill from items is not added
        // here.
        timeCd += (timeCdIncrease[talentArena.talentSupport[9]]);

        // No HeroInfo is fetched; the bot's quality, skin and skill levels come from InfoheroBot.
        _StatHr = DataController.GetStatHeroByID(idCompetitor);

        HeroAttribute heroAttribute = DataController.GetAttributeHeroByID(idCompetitor);

        //Thêm tiềm năng
        for (int i = 0; i <= InfoheroBot.quality; i++)
        {
            // Same awakening walk as in SetDataInfo, using the bot's quality and levelQuality.
            for (int j = 0; j < (levelMax[i] + 1); j++)
            {
                if (i >= InfoheroBot.quality)
                {
                    if (j < InfoheroBot.levelQuality + 1)
                    {
                        CongAwekening(idCompetitor, i, j);
                    }
                }
                else
                {
                    CongAwekening(idCompetitor, i, j);
                }
            }
        }

        curHP = _StatHr.curHP;
        curAtk = _StatHr.curAtk;
        curArmor = _StatHr.curArmor;

        switch (InfoheroBot.quality)
        {
            case 0:
                iHP = heroAttribute.ihp1;
                iAtk = heroAttribute.iatk1;
                iArmor = heroAttribute.iarmor1;
                idChangeSkin = 1;
                break;
            case 1:
                iHP = heroAttribute.ihp2;
                iAtk = heroAttribute.iatk2;
                iArmor = heroAttribute.iarmor2;
                idChangeSkin = 2;
                break;
            case 2:
                iHP = heroAttribute.ihp3;
                iAtk = heroAttribute.iatk3;
                iArmor = heroAttribute.iarmor3;
                idChangeSkin = 3;
                break;
            case 3:
                iHP = heroAttribute.ihp4;
                iAtk = heroAttribute.iatk4;
                iArmor = heroAttribute.iarmor4;
                idChangeSkin = 3;
                break;
            case 4:
                iHP = heroAttribute.ihp5;
                iAtk = heroAttribute.iatk5;
                iArmor = heroAttribute.iarmor5;
                idChangeSkin = 3;
                break;
        }

        if (InfoheroBot.skin != 0)
        {
            idChangeSkin = 4;
        }

        // Same base-plus-growth formula as SetDataInfo, with LevelHeroBot as the level.
        ObscuredFloat hpBase =
            (hp + (LevelHeroBot - 1) * iHP + curHP);
        ObscuredFloat atkBase =
            (atk + (LevelHeroBot - 1) * iAtk + curAtk);
        ObscuredFloat armorBase =
            (armor + (LevelHeroBot - 1) * iArmor + curArmor);
        ObscuredFloat speedBase = speed;
        _StatHr.hp = (int)(hpBase + (hpBase * percentHp / 100));
        _StatHr.attack = (int)(atkBase + (atkBase * percentAtk / 100));
        _StatHr.armor = (int)(armorBase + (armorBase * percentArmor / 100));


        //Chí mạng
        crit += _StatHr.curCrit;
        crit = (int)(crit + crit * percentCritRate / 100);
        _StatHr.crit = 30 * crit / capCritRate[indexCap];
        if (_StatHr.crit > 30)
        {
            _StatHr.crit = 30;
        }


        //Né tránh
        ObscuredFloat tempDodge = (dodge + _StatHr.curDodge);
        tempDodge = (int)(tempDodge + tempDodge * percentDodge / 100);
        _StatHr.dodge = 30 * tempDodge / capEvasion[indexCap];
        if (_StatHr.dodge > 30)
        {
            _StatHr.dodge = 30;
        }


        //Giảm hiệu ứng phép thuật
        ObscuredFloat tempAntiMagic = (antiMagic + _StatHr.curAntiMagic);
        tempAntiMagic = (int)(tempAntiMagic + tempAntiMagic * percentAntiMagic / 100);
        _StatHr.antiMagic = 40 * tempAntiMagic / capMagicResist[indexCap];
        if (_StatHr.antiMagic > 40)
        {
            _StatHr.antiMagic = 40;
        }

        //Hồi chiêu kỹ năng
        _StatHr.timecd =
            (int)(timeCd +
                  (LevelHeroBot - 1) * _StatHr.iTimecd + _StatHr.curTimecd);

        // Unlike SetDataInfo, the bot's Marksman passive has no challenge check.
        if (idCompetitor == (int)HeroType.Marksman)
        {
            speedBase = speedBase + InfoheroBot.lvlSk[3] * 2.6f + 5f;
            atkSpeed = atkSpeed + InfoheroBot.lvlSk[3] * 8.4f + 22f;
        }

        _StatHr.speed = speedBase + (int)(speedBase * percentSpeed / 100);

        speedTrust = _StatHr.speed / 150 + _StatHr.curSpeed / 110;
        if (speedTrust > 3.5f)
        {
            speedTrust = 3.5f;
        }

        curAtkSpeed = atkSpeed + (atkSpeed * percentAtkSpeed / 100);
        // No tutorial bonus or challenge penalty follows, so this is the bot's final attack speed.
        _StatHr.atkSpeed = 1 + curAtkSpeed / 1000;
    }

    /// <summary>
    /// Linear search that returns the first item whose ItemID matches, or null when none does.
    /// </summary>
    private ItemController GetListItemByID(int id, List<ItemController> _list)
    {
        ItemController _result = null;
        for (int i = 0; i < _list.Count; i++)
        {
            if (_list[i].ItemID == id)
            {
                _result = _list[i];
                break;
            }
        }

        return _result;
    }
}
