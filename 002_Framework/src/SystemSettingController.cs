using UnityEngine;

/// <summary>The battle's pause panel (UIGP/systemSetting); pointMid is where the HUD opens its panels.</summary>
public class SystemSettingController : MonoBehaviour
{
    public Transform pointMid;
}
