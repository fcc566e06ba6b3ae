using UnityEngine;

/// <summary>A toast message; typeNotifice picks the text. It disappears after 2 seconds.</summary>
public class NotificeController : MonoBehaviour
{
    public int typeNotifice;

    void Start()
    {
        Destroy(gameObject, 2f);
    }
}
