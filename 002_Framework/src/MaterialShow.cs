using UnityEngine;
using UnityEngine.UI;

/// <summary>One owned material in SystemMaterial's slots; a tap shows its info.</summary>
public class MaterialShow : MonoBehaviour
{
    /// <summary>Index in its material array.</summary>
    public int type;
    /// <summary>0 craft (NumberMaterial), 1 upgrade (MaterialUpgrade), 2 condition (MaterialCondition).</summary>
    public int typeMaterial;
    public int _Number;
    public SystemMaterial _systemMat;
    public Text textNumber;

    void Start()
    {
        textNumber.text = _Number.ToString();
    }

    public void OnclickMaterial()
    {
        _systemMat.ShowInfo(typeMaterial, type);
    }
}
