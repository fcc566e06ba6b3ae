using UnityEngine;

/// <summary>
/// The shop screen: its pages (bundles, hero bundles, chests, double gold/exp, the item shop) put
/// their popups under pointParent, show their notices through it, and refresh the item shop's buy
/// buttons (one per ItemsRefresh row) after a purchase. _Main is the menu whose currency bar shows
/// the totals.
/// </summary>
public class SystemShopController : MonoBehaviour
{
    public MainController _Main;
    public Transform pointParent;
    public GameObject[] btnBuyItems;
    private GameObject Noti;

    void OnEnable()
    {
        RestockItemShop();
        CheckBtnBuy();
    }

    /// <summary>
    /// Once the saved restock time has passed (or on the first visit), the item shop gets one row
    /// per buy button: a piece of gear of the item table, with the table's stats, for ten times its
    /// sell price in coins. The next restock is at midnight.
    /// </summary>
    void RestockItemShop()
    {
        if (GameManager._saveTimeItemShop != string.Empty && System.DateTime.Now < System.DateTime.FromBinary(System.Convert.ToInt64(GameManager._saveTimeItemShop)))
            return;
        System.Collections.Generic.List<ItemController> items = DataController.LoadTable<ItemController>("Items");
        DataController.ListItemRefresh.Clear();
        for (int i = 0; i < btnBuyItems.Length; i++)
        {
            ItemController item = items[Random.Range(0, items.Count)];
            // The row takes the item's fields of the same names (type, level, colour, hero, stats, prices).
            ItemsRefresh row = JsonUtility.FromJson<ItemsRefresh>(JsonUtility.ToJson(item));
            row.typeShop = 3;
            row.numberShop = 1;
            row.idPrice = 0;
            row.valuePrice = item.priceSell * 10;
            DataController.ListItemRefresh.Add(row);
        }
        GameManager._saveTimeItemShop = System.DateTime.Today.AddDays(1).ToBinary().ToString();
    }

    /// <summary>The row's info and buy dialog (InfoBuyItem).</summary>
    public void OnclickBuyItem(int id)
    {
        GameObject info = Instantiate(Resources.Load("SelectMap/InfoBuyItem")) as GameObject;
        InfoBuyItem _info = info.GetComponent<InfoBuyItem>();
        _info.itemRf = DataController.ListItemRefresh[id];
        _info._systemShop = this;
        SetChild(info);
    }

    /// <summary>A row's buy button shows while the row is not sold out.</summary>
    public void CheckBtnBuy()
    {
        for (int i = 0; i < btnBuyItems.Length; i++)
        {
            btnBuyItems[i].SetActive(i < DataController.ListItemRefresh.Count && DataController.ListItemRefresh[i].soldOut == 0);
        }
    }

    /// <summary>
    /// Shows notice kind type (6 not enough coins, 7 and 14 bag full, 9 not enough stones, 13 not
    /// enough gems); typeNoti 0 is a toast, any other value the full notice. A new notice replaces
    /// the previous one.
    /// </summary>
    public void ShowNotifice(int type, int typeNoti = 0)
    {
        if (Noti != null)
        {
            Destroy(Noti);
        }
        if (typeNoti == 0)
        {
            Noti = Instantiate(Resources.Load("SelectMap/NotificeToast")) as GameObject;
        }
        else
        {
            Noti = Instantiate(Resources.Load("SelectMap/Notifice")) as GameObject;
        }
        SetChild(Noti);
        Noti.GetComponent<NotificeController>().typeNotifice = type;
    }

    public void SetChild(GameObject child)
    {
        child.transform.SetParent(pointParent);
        child.transform.localScale = Vector3.one;
        child.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        child.SetActive(true);
    }
}
