/*
 * Shows the first-purchase bonus: a GameManager.countFirstPurchase of 1 shows the get button, and
 * any other value shows the reward text. Claiming sets the counter to 2, grants 5000 coin and 200
 * stone, sets hero 16 to level 1 and refreshes the view.
 */
using UnityEngine;
using UnityEngine.UI;

public class FirstPurchase : MonoBehaviour
{
    public GameObject btnGet, textReward;
    private void Start()
    {
        SetPurchase();
    }
    private void SetPurchase()
    {
        if (GameManager.countFirstPurchase == 1)
        {
            btnGet.SetActive(true);
            textReward.SetActive(false);
        }
        else
        {
            btnGet.SetActive(false);
            textReward.SetActive(true);
        }
    }
    public void OnclickGetReward()
    {
        GameManager.countFirstPurchase = 2;
        GameManager.totalCoin = GameManager.totalCoin + 5000;
        GameManager.LogEarnCurrency("FirstPurchase", "Coin", 5000);
        GameManager.totalStone = GameManager.totalStone + 200;
        GameManager.LogEarnCurrency("FirstPurchase", "Stone", 200);
        GameManager.levelHero[16] = 1;
        HeroInfo _heroByID = DataController.GetHeroByID(16);
        // GameManager.levelTalentSupport[11] adds points to the hero's pointLevel: 1 gives +2, 2
        // gives +3, 3 gives +5, and any other positive value adds nothing.
        if (GameManager.levelTalentSupport[11] > 0)
        {
            switch (GameManager.levelTalentSupport[11])
            {
                case 1:
                    _heroByID.pointLevel = _heroByID.pointLevel + 2;
                    break;
                case 2:
                    _heroByID.pointLevel = _heroByID.pointLevel + 3;
                    break;
                case 3:
                    _heroByID.pointLevel = _heroByID.pointLevel + 5;
                    break;
            }
        }
        SetPurchase();
    }
    public void OnclickClose()
    {
        Destroy(gameObject);
    }
    /// <summary>
    /// Loads the info dialog prefab as a child of this panel and shows the material with the given
    /// id.
    /// </summary>
    public void ShowInfoItem(int id)
    {
        GameObject dialog;
        dialog = Instantiate(Resources.Load("_MaterialShow/DialogInfo") as GameObject, transform);
        dialog.GetComponent<DialogInfoMaterial>().ShowDialog(id);
    }
}
