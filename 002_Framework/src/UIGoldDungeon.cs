using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The gold dungeon's HUD as the pickups see it: its gold counter and the "+n" label.</summary>
public class UIGoldDungeon : MonoBehaviour
{
    public Text textGold;

    /// <summary>Adds number to the counter and floats "+number" up from the collector.</summary>
    public void InstanceText(Transform point, Text counter, int number)
    {
        int.TryParse(counter.text, out int shown);
        counter.text = (shown + number).ToString();
        GameObject label = new GameObject("+" + number);
        label.AddComponent<Text>().text = "+" + number;
        label.transform.SetParent(transform);
        label.transform.position = point.position + new Vector3(0, 1, 0);
        label.transform.DOMoveY(label.transform.position.y + 1, 1).SetEase(Ease.Linear).OnComplete(() => Destroy(label));
    }
}
