/*
 * Collects pickups that enter this object's 2D trigger and turns each one into saved progress,
 * with the branch chosen by the pickup's tag. Gold, gem and soul pickups read an amount from
 * AllDrop, show floating text through whichever UI controller is assigned, add to the GameManager
 * totals, log the earning, notify the mission system and destroy the pickup. Material, ancient
 * token and event pickups increment GameManager counters and append a code to
 * GameManager.AllDropMaterial. Item and material pickups are kept and animated with RunScale; the
 * others are destroyed. Tags are tested in a fixed order, and only the first match is handled.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class CollectAllItems : MonoBehaviour
{
    public UIGamePlayController _UIGamePlay;
    public UIGoldDungeon _UIGoldDungeon;
    /// <summary>
    /// Percentage bonus on gold pickups: 0 leaves the amount unchanged, and 50 adds half again.
    /// </summary>
    public float percentGold;

    private const string ITEM_DROP = "ItemDrop";
    private const string GOLD_DROP = "GoldDrop";
    private const string GOLD_SMALL_DROP = "GoldSmallDrop";
    private const string GEM_DROP = "GemDrop";
    private const string SOUL_DROP = "SoulDrop";
    private const string MATERIAL_DROP = "MaterialDrop";
    private const string MATERIAL_UP_DROP = "MaterialUpDrop";
    private const string MATERIAL_SPECIAL_DROP = "MaterialSpecialDrop";
    private const string ANCIENT_TOKEN_DROP = "AncientToken";
    private const string HAT_DROP = "HatEvent";
    private const string SNOWBALL_DROP = "SnowballEvent";
    private const string CANDY_DROP = "CandyEvent";
    private const string OPENINVEN_DROP = "OpenEvent";
    private const string CHANGEITEM_DROP = "ChangeItem";
    private const string KEYBOSSEVENT_DROP = "KeyBossEvent";

    /// <summary>
    /// A collider with none of these tags falls through every branch and is ignored.
    /// </summary>
    void OnTriggerEnter2D(Collider2D target)
    {
        if (target.CompareTag(ITEM_DROP))
        {
            // During the killEnemies tutorial step the item is only animated and is never added to
            // the list.
            if (GameManager.Tutorial != GameManager.TutorialStep.killEnemies)
            {
                target.GetComponent<ItemDrop>().AddItemToList(1);
            }
            else
            {
                target.GetComponent<ItemDrop>().RunScale();
            }

            // The item is not destroyed here; it is moved to layer 0 and left to its scale
            // animation.
            target.gameObject.layer = 0;
        }
        else if (target.CompareTag(GOLD_DROP) || target.CompareTag(GOLD_SMALL_DROP))
        {
            if (target.CompareTag(GOLD_DROP))
            {
                // Counted once per large gold pickup, not by amount, so small gold never advances
                // this mission.
                EventManager.TriggerEvent("MissionSystem", MissionSystemConfigs.EVENT_CHECK.EARN_COINS, 1);
            }

            ObscuredInt number = (ObscuredInt)target.GetComponent<AllDrop>().number;
            // Example: amount 10 with percentGold 50 gives 10 + 10 * 50 / 100 = 15. The float
            // result is truncated by the int cast.
            number = (int)(number + number * percentGold / 100);

            if (_UIGamePlay != null)
            {
                // Doubling happens only on the gameplay UI path, and the doubled value is also
                // what the totals below receive; the gold dungeon path never doubles.
                if ((int)GameManager._saveDayDoubleGold > 0)
                {
                    number *= 2;
                }
                _UIGamePlay.InstanceText(transform, _UIGamePlay.textGoldGemSoul[0], (int)number);
            }
            else if (_UIGoldDungeon != null)
            {
                _UIGoldDungeon.InstanceText(transform, _UIGoldDungeon.textGold, (int)number);
            }

            // The lifetime total and coinStage both receive the same final amount.
            GameManager.totalCoin += (int)number;
            GameManager.LogEarnCurrency("CoinDrop", "Coin", (int)number);
            GameManager.coinStage += (int)number;
            EventManager.TriggerEvent("MissionSystem", MissionSystemConfigs.EVENT_CHECK.NUMBER_OF_COINS_AFTER_CLEARING_STAGE, number);
            Destroy(target.gameObject);
        }
        else if (target.CompareTag(GEM_DROP))
        {
            int number = target.GetComponent<AllDrop>().number;

            if (_UIGamePlay != null)
            {
                _UIGamePlay.InstanceText(transform, _UIGamePlay.textGoldGemSoul[1], number);
            }

            GameManager.totalGem += number;
            GameManager.LogEarnCurrency(GEM_DROP, "Gem", number);
            EventManager.TriggerEvent("MissionSystem", MissionSystemConfigs.EVENT_CHECK.EARN_GEM, number);
            Destroy(target.gameObject);
        }
        else if (target.CompareTag(SOUL_DROP))
        {
            int number = target.GetComponent<AllDrop>().number;

            if (_UIGamePlay != null)
            {
                _UIGamePlay.InstanceText(transform, _UIGamePlay.textGoldGemSoul[2], number);
            }

            GameManager.totalStone += number;
            GameManager.LogEarnCurrency(SOUL_DROP, "Stone", number);
            EventManager.TriggerEvent("MissionSystem", MissionSystemConfigs.EVENT_CHECK.EARN_SOUL, number);
            Destroy(target.gameObject);
        }
        else if (target.CompareTag(MATERIAL_DROP))
        {
            // type is used directly as the NumberMaterial index, and that same value is recorded
            // in AllDropMaterial.
            int slot = target.GetComponent<MaterialDrop>().type;
            GameManager.NumberMaterial[slot]++;
            GameManager.AllDropMaterial.Add(slot);
            target.GetComponent<MaterialDrop>().RunScale();
            target.gameObject.layer = 0;
        }
        else if (target.CompareTag(MATERIAL_UP_DROP))
        {
            // Drop types 15 to 20 (EnemyController) give slots 0 to 5. Slots 3 and above also
            // advance the ingot event.
            int slot = target.GetComponent<MaterialDrop>().type - 15;
            GameManager.MaterialUpgrade[slot]++;

            if(slot >= 3)
            {
                GameManager.progressCollectIngotEvent++;
            }

            // AllDropMaterial holds one code per pickup: plain material types as they are, upgrade
            // slots plus 100, special slots plus 1000, ancient tokens 2000 and event items from
            // 3000 up, which keeps the categories apart in one list.
            GameManager.AllDropMaterial.Add(slot + 100);
            target.GetComponent<MaterialDrop>().RunScale();
            target.gameObject.layer = 0;
        }
        else if (target.CompareTag(MATERIAL_SPECIAL_DROP))
        {
            // Special drop types start at 1000, so type 1002 becomes slot 2.
            int slot = target.GetComponent<MaterialDrop>().type - 1000;
            GameManager.MaterialCondition[slot]++;
            GameManager.AllDropMaterial.Add(slot + 1000);
            target.GetComponent<MaterialDrop>().RunScale();
            target.gameObject.layer = 0;
        }
        else if (target.CompareTag(ANCIENT_TOKEN_DROP))
        {
            GameManager.totalAncientToken++;
            GameManager.AllDropMaterial.Add(2000);
            Destroy(target.gameObject);
        }
        else if(target.CompareTag(CANDY_DROP))
        {
            // numberItemEvent indexes 0, 1 and 2 are bumped by the candy, snowball and hat
            // pickups, and each adds its own fixed code.
            GameManager.numberItemEvent[0]++;
            GameManager.AllDropMaterial.Add(3000);
            Destroy(target.gameObject);
        }
        else if (target.CompareTag(SNOWBALL_DROP))
        {
            GameManager.numberItemEvent[1]++;
            GameManager.AllDropMaterial.Add(3001);
            Destroy(target.gameObject);
        }
        else if (target.CompareTag(HAT_DROP))
        {
            GameManager.numberItemEvent[2]++;
            GameManager.AllDropMaterial.Add(3002);
            Destroy(target.gameObject);
        }
        else if (target.CompareTag(OPENINVEN_DROP))
        {
            GameManager.ItemOpenInvenEvent++;
            GameManager.AllDropMaterial.Add(3007);
            Destroy(target.gameObject);
        }
        else if(target.CompareTag(CHANGEITEM_DROP))
        {
            GameManager.numberSnowman++;
            GameManager.AllDropMaterial.Add(3006);
            Destroy(target.gameObject);
        }
        else if(target.CompareTag(KEYBOSSEVENT_DROP))
        {
            GameManager.key_KillBossEvent++;
            GameManager.AllDropMaterial.Add(3008);
            Destroy(target.gameObject);
        }
    }
}
