using DG.Tweening;
using UnityEngine;

/// <summary>A dropped piece of gear: its colour (0 green, 1 blue); picked up, it shrinks away.</summary>
public class ItemDrop : MonoBehaviour
{
    public int idColor;

    /// <summary>
    /// Picked up: a piece of gear of this colour and the given level (a random one of the shared
    /// types 3 to 8, stats rolled by the drop's SetDataItemsInGame) joins the bag and the stage's
    /// drop list. A full bag keeps the drop on the ground and raises "NotificeItemsFull".
    /// </summary>
    public void AddItemToList(int levelID)
    {
        if (DataController.ItemBags.Count >= GameManager.totalSlotBag)
        {
            EventManager.TriggerEvent("NotificeItemsFull", null, null);
            return;
        }
        int type = Random.Range(3, 9);
        ItemController itemGet = DataController.GetInfoItemBytype(type, levelID, idColor, -1);
        SetDataItemsInGame _SetIt = GetComponent<SetDataItemsInGame>();
        _SetIt.RandomStatItem(itemGet);
        ItemController item = ItemController.Create(GameManager.countList, type, levelID, idColor, -1, 1,
                    1, -1, DataController.ItemBags.Count,
                    itemGet.nameImage, _SetIt.HP, _SetIt.ATK,
                    _SetIt.Armor, _SetIt.AntiMagic,
                    _SetIt.Speed, _SetIt.AtkSpeed, _SetIt.Dodge, _SetIt.Crit,
                    _SetIt.CritDamage, _SetIt.subHP, _SetIt.subATK, _SetIt.subArmor,
                    _SetIt.subAntiMagic, _SetIt.subSpeed,
                    _SetIt.subAtkSpeed, _SetIt.subDodge,
                    _SetIt.subCrit, "0", "0", "0", "0",
                    "0", "0", "0", "0", itemGet.priceUp, itemGet.priceUpGem, (int)itemGet.priceSell, _SetIt.idSubStat,
                    _SetIt.idSubStat2, _SetIt.idSpecial, _SetIt.percentSpecial, "0", "0", 0, 0, 0, 0);
        DataController.ItemBags.Add(item);
        DataController.ItemDropShow.Add(item);
        GameManager.countList++;
        RunScale();
    }

    public void RunScale()
    {
        transform.DOScale(0f, 0.3f).SetEase(Ease.Linear).OnComplete(() => Destroy(gameObject));
    }
}
