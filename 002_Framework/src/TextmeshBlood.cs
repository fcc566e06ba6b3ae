using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>A damage number: shows the value, rises and is removed after half a second.</summary>
public class TextmeshBlood : MonoBehaviour
{
    public Text text;
    public int value;

    public void SetValue(int _value)
    {
        value = _value;
        if (text != null)
        {
            text.text = _value.ToString();
        }
        transform.DOMoveY(transform.position.y + 0.8f, 0.5f).SetEase(Ease.Linear);
        Destroy(gameObject, 0.5f);
    }
}
