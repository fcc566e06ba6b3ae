using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bag screen's parts that its buy-slot dialog (BuySlotBag) refreshes: the item count against
/// the bag's size, the open slot boxes, and its notices.
/// </summary>
public class SystemInventoryController : MonoBehaviour
{
    public Text textNumberItem;
    public GameObject[] boxSlot;
    public Transform pointParent;
    private GameObject Noti;

    /// <summary>Items in the bag (isUse -1: not worn) over the bag's slots, e.g. "12/44".</summary>
    public void SettextNumberItem()
    {
        int count = 0;
        for (int i = 0; i < DataController.ItemBags.Count; i++)
        {
            if (DataController.ItemBags[i].isUse == -1)
            {
                count++;
            }
        }
        textNumberItem.text = count + "/" + GameManager.totalSlotBag;
    }

    /// <summary>One box per slot the bag has; the others stay hidden.</summary>
    public void checkBoxSlot()
    {
        for (int i = 0; i < boxSlot.Length; i++)
        {
            boxSlot[i].SetActive(i < GameManager.totalSlotBag);
        }
    }

    /// <summary>A toast of notice kind type (13 not enough gems).</summary>
    public void ShowNoti(int type, int typeNoti)
    {
        if (Noti != null)
        {
            Destroy(Noti);
        }
        Noti = Instantiate(Resources.Load("SelectMap/NotificeToast")) as GameObject;
        Noti.transform.SetParent(pointParent);
        Noti.transform.localScale = Vector3.one;
        Noti.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        Noti.GetComponent<NotificeController>().typeNotifice = type;
    }
}
