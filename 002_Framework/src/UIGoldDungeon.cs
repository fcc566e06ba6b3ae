using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The gold dungeon scene's HUD: the gold picked up this run, counted on textGold, with a "+n"
/// that rises from the pickup and fades.
/// </summary>
public class UIGoldDungeon : MonoBehaviour
{
    public Text textGold;
    int goldDungeon;

    public void InstanceText(Transform pos, Text textTarget, int number)
    {
        goldDungeon += number;
        textTarget.text = goldDungeon.ToString();

        Text text = new GameObject("TextGold", typeof(RectTransform)).AddComponent<Text>();
        text.transform.SetParent(transform);
        text.transform.position = pos.position;
        text.text = "+" + number;
        // The "+n" rises one unit over 0.5 s and is removed at the end.
        text.transform.DOMoveY(pos.position.y + 1, 0.5f).OnComplete(() => Destroy(text.gameObject));
    }
}
