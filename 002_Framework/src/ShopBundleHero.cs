/*
 * Runs a hero bundle panel: three gem-priced bundles and one store bundle share a single
 * confirmation dialog. OnclickBuyBundle records the chosen index and opens the dialog; OnclickOK
 * then either charges 200 gems and grants that bundle's rewards, or starts the store purchase for
 * index 3 and above. The store bundle's reward popup appears only when
 * BuySuccessBundleSoulGuardian is called. Reward popups are loaded from Resources and attached
 * under the shop controller's pointParent by SetChild.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class ShopBundleHero : MonoBehaviour
{
    public GameObject InfoBuyBundle;
    public SystemShopController _ShopCon;
    private int idBundle;
    public Text _txtPriceBundle;

    void Start()
    {
        if (InappController.IsInitialized())
        {
            CultureInfo _culture = CultureInfo.GetCultureInfo("de-DE");
            _txtPriceBundle.text = string.Format(_culture, "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.bundle.soulguardian").metadata.localizedPriceString);
        }
    }

    public void OnclickBuyBundle(int id)
    {
        idBundle = id;
        // No balance check happens here; the gem cost is checked only once the dialog is
        // confirmed.
        InfoBuyBundle.SetActive(true);
    }
    public void OnclickOK()
    {
        
        if (idBundle < 3)
        {
            if (GameManager.totalGem >= 200)
            {
                GameManager.totalGem -= 200;
                GameManager.progressSpendGemEvent += 200;
                GameManager.LogSpendCurrency("BuyBundleHero", "Gem", 200);
                // The three gem bundles differ only in which MaterialFragment slot gets 15: index
                // 0 fills slot 1, index 1 fills slot 0 and index 2 fills slot 2; each also gives
                // 30 ancient tokens, 8000 coin and 5 energy.
                switch (idBundle)
                {
                    case 0:
                        GameManager.totalAncientToken += 30;
                        GameManager.MaterialFragment[1] += 15;
                        GameManager.totalCoin += 8000;
                        GameManager.LogEarnCurrency("ShopBundleHero", "Coin", 8000);
                        GameManager.totalEnergy += 5;
                        break;
                    case 1:
                        GameManager.totalAncientToken += 30;
                        GameManager.MaterialFragment[0] += 15;
                        GameManager.totalCoin += 8000;
                        GameManager.LogEarnCurrency("ShopBundleHero", "Coin", 8000);
                        GameManager.totalEnergy += 5;
                        break;
                    case 2:
                        GameManager.totalAncientToken += 30;
                        GameManager.MaterialFragment[2] += 15;
                        GameManager.totalCoin += 8000;
                        GameManager.LogEarnCurrency("ShopBundleHero", "Coin", 8000);
                        GameManager.totalEnergy += 5;
                        break;

                }

                ShowNotificeReward(idBundle);
            }
            else
            {
                _ShopCon.ShowNotifice(13);
            }
        }
        else
        {
            // Any index of 3 or above goes to the store; nothing is granted here, since the
            // rewards follow the success callback.
            InappController.Buy("com.mirorex.legend.guardians.bundle.soulguardian");
        }
        // The dialog closes in every branch, including when there are not enough gems.
        InfoBuyBundle.SetActive(false);
    }
    public void BuySuccessBundleSoulGuardian()
    {
        // Index 3 tells the popup to show the store bundle's rewards, after the three gem bundles
        // at 0 to 2.
        ShowNotificeReward(3);
    }
    private void ShowNotificeReward(int id)
    {
        GameObject Info = (GameObject)Instantiate(Resources.Load("NotificeReward"));
        Info.GetComponent<NotificeReward>().SetReward(2, id);
        SetChild(Info);
    }
    public void OnclickClose()
    {
        InfoBuyBundle.SetActive(false);
    }
    void SetChild(GameObject child)
    {
        // SetParent keeps the world transform by default, so the scale and anchored position are
        // reset afterward to place the popup at the parent's origin at normal size.
        child.transform.SetParent(_ShopCon.pointParent);
        child.transform.localScale = Vector3.one;
        child.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        child.SetActive(true);
    }
}
