using UnityEngine;

/// <summary>The craft and upgrade screen: shows the info dialog of a material the player owns.</summary>
public class SystemCraftAndUpgrade : MonoBehaviour
{
    /// <summary>
    /// A material's id is its reward code: craft material i is 200 + i, upgrade material i 100 + i,
    /// condition material i 3 + i.
    /// </summary>
    public void ShowInfoMateral(int typeMaterial, int type)
    {
        int id, count;
        if (typeMaterial == 1)
        {
            id = 100 + type;
            count = GameManager.MaterialUpgrade[type];
        }
        else if (typeMaterial == 2)
        {
            id = 3 + type;
            count = GameManager.MaterialCondition[type];
        }
        else
        {
            id = 200 + type;
            count = GameManager.NumberMaterial[type];
        }
        var dialog = Instantiate(Resources.Load("_MaterialShow/DialogInfo") as GameObject, transform);
        dialog.GetComponent<DialogInfoMaterial>().ShowDialog(id, count, false);
    }
}
