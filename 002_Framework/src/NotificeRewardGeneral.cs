using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The reward popup: one row per reward (its icon and "x" amount) under content, made from the
/// itemBonus row. It only shows; the caller or GameManager.GetYourReward grants.
/// </summary>
public class NotificeRewardGeneral : MonoBehaviour
{
    public Transform content;
    public GameObject itemBonus;

    /// <summary>One reward; _nameImage names an item's picture, empty for a reward code's icon.</summary>
    public void SetBonus(int type, int number, string _nameImage)
    {
        AddBonus(type, number, _nameImage);
    }

    public void SetBonusMulti(int[] type, int[] number)
    {
        for (int i = 0; i < type.Length; i++)
        {
            AddBonus(type[i], number[i], string.Empty);
        }
    }

    void AddBonus(int type, int number, string _nameImage)
    {
        GameObject row = Instantiate(itemBonus, content);
        row.SetActive(true);
        row.GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>(_nameImage != string.Empty ? "ImageItem/" + _nameImage : "ImageBonus/" + type);
        row.GetComponentInChildren<Text>().text = "x" + number;
    }

    public void OnclickClose()
    {
        Destroy(gameObject);
    }
}
