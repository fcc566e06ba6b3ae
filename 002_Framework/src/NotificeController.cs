using UnityEngine;

/// <summary>A notice popup of several kinds; typeNotifice picks the content shown.</summary>
public class NotificeController : MonoBehaviour
{
    public int typeNotifice;
    public GameObject[] contents;

    void Start()
    {
        for (int i = 0; i < contents.Length; i++)
        {
            contents[i].SetActive(i == typeNotifice);
        }
    }

    public void OnclickClose()
    {
        Destroy(gameObject);
    }
}
