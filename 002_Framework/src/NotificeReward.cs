using UnityEngine;

/// <summary>
/// The board that shows what a shop bundle gave: one group of boards per shop page (type: 2 hero
/// bundles, 3 material bundles), one board per bundle id inside the group.
/// </summary>
public class NotificeReward : MonoBehaviour
{
    public Transform[] groups;

    public void SetReward(int type, int id)
    {
        for (int i = 0; i < groups.Length; i++)
        {
            groups[i].gameObject.SetActive(i == type);
        }
        foreach (Transform board in groups[type])
        {
            board.gameObject.SetActive(board.GetSiblingIndex() == id);
        }
    }

    public void OnclickClose()
    {
        Destroy(gameObject);
    }
}
