using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The popups GameManager shows: the reward popup, a notification toast and a mode's info dialog,
/// each made from its prefab and placed at the centre of the given parent.
/// </summary>
public static partial class GameManager
{
    static partial void ShowRewardPopup(int[] type, int[] number, Transform parent)
    {
        GameObject notice = Object.Instantiate(Resources.Load("NotificeRewardEvent")) as GameObject;
        notice.GetComponent<NotificeRewardGeneral>().SetBonusMulti(type, number);
        SetPopupParent(notice, parent);
    }

    static partial void ShowNotificationPopup(string text, Transform parent)
    {
        GameObject notice = Object.Instantiate(Resources.Load("SelectMap/NotificeToast")) as GameObject;
        notice.GetComponentInChildren<Text>().text = text;
        SetPopupParent(notice, parent);
    }

    static partial void ShowInfoModePopup(string title, string description, Transform parent)
    {
        GameObject info = Object.Instantiate(Resources.Load("_MaterialShow/DialogInfoMode")) as GameObject;
        Text[] texts = info.GetComponentsInChildren<Text>();
        texts[0].text = title;
        texts[1].text = description;
        SetPopupParent(info, parent);
    }

    static void SetPopupParent(GameObject popup, Transform parent)
    {
        popup.transform.SetParent(parent);
        popup.transform.localScale = Vector3.one;
        popup.transform.localPosition = Vector3.zero;
    }
}
