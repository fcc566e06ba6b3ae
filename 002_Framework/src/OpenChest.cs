using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The chest opening: on start it opens numberBuy chests of kind idChest, each giving one item
/// rolled from the item table's templates of the chest's level (levelID = idChest) with fresh
/// stats (_SetIt), added to the bag. The buyer has paid and checked the bag's room.
/// </summary>
public class OpenChest : MonoBehaviour
{
    public int idChest;
    public int numberBuy;
    public SetDataItemsInGame _SetIt;
    public List<ItemController> itemsOpened = new List<ItemController>();

    void Start()
    {
        List<ItemController> templates = DataController.LoadTable<ItemController>("Items").FindAll(i => i.levelID == idChest);
        for (int n = 0; n < numberBuy && templates.Count > 0; n++)
        {
            ItemController template = templates[Random.Range(0, templates.Count)];
            _SetIt.RandomStatItem(template);
            ItemController item = ItemController.Create(GameManager.countList, template.type, template.levelID, template.colour, template.heroID, 0, template.requied, -1, DataController.ItemBags.Count, template.nameImage, _SetIt.HP, _SetIt.ATK, _SetIt.Armor, _SetIt.AntiMagic, _SetIt.Speed, _SetIt.AtkSpeed, _SetIt.Dodge, _SetIt.Crit, _SetIt.CritDamage, _SetIt.subHP, _SetIt.subATK, _SetIt.subArmor, _SetIt.subAntiMagic, _SetIt.subSpeed, _SetIt.subAtkSpeed, _SetIt.subDodge, _SetIt.subCrit, "0", "0", "0", "0", "0", "0", "0", "0", template.priceUp, template.priceUpGem, template.priceSell, _SetIt.idSubStat, _SetIt.idSubStat2, _SetIt.idSpecial, _SetIt.percentSpecial, "0", "0", 0, 0f, 0, 0);
            DataController.ItemBags.Add(item);
            itemsOpened.Add(item);
            GameManager.countList++;
        }
        Debug.Log("Chest " + idChest + " opened " + itemsOpened.Count + " items");
    }

    public void OnclickClose()
    {
        Destroy(gameObject);
    }
}
