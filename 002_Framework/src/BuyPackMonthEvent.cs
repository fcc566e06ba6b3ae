/*
 * Shows prices for five monthly event packs and starts their purchase. On Start, if the store
 * controller is initialized, each of the five product IDs is looked up, and when one is found its
 * localized price string is written into the matching price label. OnclickBuy maps a button index
 * to the same product IDs and passes it to InappController.Buy. Prices are read only once, so the
 * labels keep their scene text if the store is not ready at Start.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using System.Globalization;

public class BuyPackMonthEvent : MonoBehaviour
{
    public Text[] _textNumberLimit;
    /// <summary>
    /// Index k holds the price of product monthlyN with N = k + 1, so the array needs five entries
    /// when all five products exist.
    /// </summary>
    public Text[] _textPrice;
    public Button[] _button;
    public SystemEventController _systemEvent;
    void Start()
    {
        SetTextPrice();
    }
    void SetTextPrice()
    {
        if (InappController.IsInitialized())
        {
            // Because localizedPriceString is already a string, the n0 format and the de-DE
            // culture have no effect, and the label shows the store's text as given. When a
            // product is not found, its label is left unchanged.
            if (InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.event.monthly1") != null)
            {
                _textPrice[0].text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.event.monthly1").metadata.localizedPriceString);
            }
            if (InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.event.monthly2") != null)
            {
                _textPrice[1].text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.event.monthly2").metadata.localizedPriceString);
            }
            if (InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.event.monthly3") != null)
            {
                _textPrice[2].text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.event.monthly3").metadata.localizedPriceString);
            }
            if (InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.event.monthly4") != null)
            {
                _textPrice[3].text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.event.monthly4").metadata.localizedPriceString);
            }
            if (InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.event.monthly5") != null)
            {
                _textPrice[4].text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.event.monthly5").metadata.localizedPriceString);
            }
        }
    }
    /// <summary>
    /// idBuy 0 to 4 selects monthly1 to monthly5; any other value matches no case and buys nothing.
    /// </summary>
    public void OnclickBuy(int idBuy)
    {
        switch (idBuy)
        {
            case 0:
                InappController.Buy("com.mirorex.legend.guardians.event.monthly1");
                break;
            case 1:
                InappController.Buy("com.mirorex.legend.guardians.event.monthly2");
                break;
            case 2:
                InappController.Buy("com.mirorex.legend.guardians.event.monthly3");
                break;
            case 3:
                InappController.Buy("com.mirorex.legend.guardians.event.monthly4");
                break;
            case 4:
                InappController.Buy("com.mirorex.legend.guardians.event.monthly5");
                break;
        }
    }
}
