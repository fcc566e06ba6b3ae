/*
 * Runs a shop panel that sells two material bundles for gems and several bundles through the
 * in-app store. Gem bundles go through a confirmation: OnclickBuyMaterial checks the balance and
 * stores idBundle, then OnclickOK charges the price at that same index and grants the rewards
 * through AfterBuyBundleMaterial. Store purchases are started through InappController, and the
 * success callback BuyKamardierSuccess re-runs the one-time pack check. Price labels are filled
 * only if the store is already initialized when Start runs.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class ShopBundle : MonoBehaviour {

    public GameObject PackFishBone;
    public SystemShopController _ShopCon;
    public GameObject NotificeBuy;
    public Text _txtPriceKarma, _txtPriceBundle1, _txtPriceBundle2;

    public int idBundle;
    /// <summary>
    /// Gem price by bundle index: index 0 costs 150 and index 1 costs 700.
    /// </summary>
    private ObscuredInt[] priceGemMaterialBundle = { 150 , 700 };
    void Start () {
        SetPackOneTimePurchase();
    }
    private void SetPackOneTimePurchase()
    {
        // A nonzero value in slot 7 of levelHero hides the one-time pack; OnclickBuyFishBone
        // checks the same slot, so the pack cannot be bought again once it is set.
        if((int)GameManager.levelHero[7]  > 0)
        {
            PackFishBone.SetActive(false);
        }

        if (InappController.IsInitialized())
        {
            CultureInfo _culture = CultureInfo.GetCultureInfo("de-DE");

            _txtPriceKarma.text = string.Format(_culture, "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.kamadier").metadata.localizedPriceString);
            _txtPriceBundle1.text = string.Format(_culture, "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.bundle1").metadata.localizedPriceString);
            _txtPriceBundle2.text = string.Format(_culture, "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.bundle2").metadata.localizedPriceString);
        }
    }

    public void OnclickBuyFishBone()
    {
        if((int)GameManager.levelHero[7] == 0)
        {
            InappController.Buy("com.mirorex.legend.guardians.kamadier");
        }
    }
    public void BuyKamardierSuccess()
    {
        SetPackOneTimePurchase();
    }

    public void OnClickRestore()
    {
        InappController.RestorePurchases();
    }

    public  void OnclickBuyStartingBundle()
    {
    }

    public void OnclickBuyMaterial(int _idBundle)
    {
        // Indices 0 and 1 are gem bundles and 2 and 3 go to the store; any other index above 3
        // does nothing.
        if(_idBundle < 2)
        {
            if(GameManager.totalGem >= priceGemMaterialBundle[_idBundle])
            {
                idBundle = _idBundle;
                // This only opens the confirmation; gems are taken later, in OnclickOK.
                NotificeBuy.SetActive(true);
                DarkTonic.MasterAudio.MasterAudio.PlaySound("UISFX", 1f, null, 0f, "openPaperScroll", null, false, false);
            }
            else
            {
                _ShopCon.ShowNotifice(13);
            }
        }
        else if(_idBundle == 2)
        {
            InappController.Buy("com.mirorex.legend.guardians.bundle1");
        }
        else if (_idBundle == 3)
        {
            InappController.Buy("com.mirorex.legend.guardians.bundle2");
        }
    }


    public void AfterBuyBundleMaterial(int id)
    {
        switch (id)
        {
            case 0:
                // Bundle 0 adds 5 to each of material slots 0, 1 and 2.
                for (int i = 0; i < 3; i++)
                {
                    GameManager.MaterialUpgrade[i] += 5;
                }
                break;
            case 1:
                for (int i = 3; i < 6; i++)
                {
                    GameManager.MaterialUpgrade[i] += 5;
                    // This runs inside the loop, so the event progress grows by 15 in total while
                    // slots 3, 4 and 5 each get 5.
                    GameManager.progressCollectIngotEvent += 5;
                }
                GameManager.totalCoin += 5000;
                GameManager.LogEarnCurrency("ShopBundle", "Coin", 5000);
                break;
        }
         // The popup is shown for every id, including one that matches neither case.
         ShowNotificeReward(id);
       
    }
    private void ShowNotificeReward(int id)
    {
        // The reward popup is created from the Resources prefab and handed to the shop controller
        // to be parented.
        GameObject Info = (GameObject)Instantiate(Resources.Load("NotificeReward"));
        Info.GetComponent<NotificeReward>().SetReward(3, id);
        _ShopCon.SetChild(Info);
    }
    public void OnclickOK()
    {

        // idBundle is whatever the last OnclickBuyMaterial stored; for idBundle 1 this takes 700
        // gems and adds 700 to the spend-event progress.
        GameManager.totalGem -= priceGemMaterialBundle[idBundle];
        GameManager.progressSpendGemEvent += (int)priceGemMaterialBundle[idBundle];
        GameManager.LogSpendCurrency("BuyBundle", "Gem", (int)priceGemMaterialBundle[idBundle]);

        AfterBuyBundleMaterial(idBundle);
        NotificeBuy.SetActive(false);
        DarkTonic.MasterAudio.MasterAudio.PlaySound("UISFX", 1f, null, 0f, "closePaperScroll", null, false, false);
    }
    public void OnclickNo()
    {
        // Declining only closes the dialog; no gems have been taken at this point.
        NotificeBuy.SetActive(false);
        DarkTonic.MasterAudio.MasterAudio.PlaySound("UISFX", 1f, null, 0f, "closePaperScroll", null, false, false);
    }


}
