/*
 * Shows the time left on two timed boosts, one for gold and one for experience, and sells each as
 * an in-app product. On enable it fills the price labels from the store when the store is
 * initialized. It then rebuilds both countdowns from the start time and day count saved in
 * GameManager and ticks once a second. When a countdown reaches zero, the tick clears the saved
 * day count and hides its label. The purchase-success methods add 72 hours and refresh the main
 * screen.
 */
using System;
using System.Globalization;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class ShopDoubleGoldExp : MonoBehaviour
{
    public Text _textTimeGold;
    public Text _textTimeExp;
    private DateTime Timenow;
    /// <summary>
    /// Remaining seconds of each boost, decremented once a second by RunTimeSingle.
    /// </summary>
    private ObscuredInt timeCDGold = 0;
    private ObscuredInt timeCDExp = 0;
    public SystemShopController _systemShop;
    public Text _txtPriceGold;
    public Text _txtPriceExp;
    private void OnEnable()
    {
        if (InappController.IsInitialized())
        {
            _txtPriceGold.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.double.gold").metadata.localizedPriceString);
            _txtPriceExp.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.double.exp").metadata.localizedPriceString);
        }
        SetGoldExp();
        RunTimeInvoke();
    }
    private void SetGoldExp()
    {
        Timenow = DateTime.Now;
        if (GameManager._saveDayDoubleGold > 0)
        {
            _textTimeGold.transform.gameObject.SetActive(true);
            // The saved start time is read back with FromBinary, so it has to hold a
            // DateTime.ToBinary value.
            DateTime oldDate = DateTime.FromBinary(Convert.ToInt64(GameManager._saveTimeDoubleGold));
            TimeSpan ts = Timenow - oldDate;
            // Remaining seconds are the bought days in seconds minus the elapsed time; for
            // example, 3 days with 1 day 2 h 0 min 5 s elapsed gives 259200 - 5 - 7200 - 86400 =
            // 165595.
            timeCDGold = 86400 * GameManager._saveDayDoubleGold - ts.Seconds - 60 * ts.Minutes - 3600 * ts.Hours - ts.Days * 86400;
        }
        else _textTimeGold.transform.gameObject.SetActive(false);
        if (GameManager._saveDayDoubleExp > 0)
        {
            _textTimeExp.transform.gameObject.SetActive(true);
            DateTime oldDate = DateTime.FromBinary(Convert.ToInt64(GameManager._saveTimeDoubleExp));
            TimeSpan ts = Timenow - oldDate;
            timeCDExp = 86400 * GameManager._saveDayDoubleExp - ts.Seconds - 60 * ts.Minutes - 3600 * ts.Hours - ts.Days * 86400;
        }
        else _textTimeExp.transform.gameObject.SetActive(false);
    }
    void RunTimeInvoke()
    {
        // Cancelling first keeps a repeated enable from stacking a second repeating call; the zero
        // delay makes the first tick run right away.
        CancelInvoke("RunTimeSingle");
        InvokeRepeating("RunTimeSingle", 0f, 1f);
    }
    private void RunTimeSingle()
    {
        if (GameManager._saveDayDoubleGold > 0)
        {
            timeCDGold--;
            if (timeCDGold <= 0)
            {
                timeCDGold = 0;
                // Zeroing the saved day count skips this branch on later ticks and keeps
                // SetGoldExp from showing the label again.
                GameManager._saveDayDoubleGold = 0;
                _textTimeGold.transform.gameObject.SetActive(false);
            }
            else SetTextTime(_textTimeGold, timeCDGold);
        }
        if (GameManager._saveDayDoubleExp > 0)
        {
            timeCDExp--;
            if (timeCDExp <= 0)
            {
                timeCDExp = 0;
                GameManager._saveDayDoubleExp = 0;
                _textTimeExp.transform.gameObject.SetActive(false);
            }
            else SetTextTime(_textTimeExp, timeCDExp);
        }
    }
    void SetTextTime(Text _textTime, int timeCD)
    {
        // Hours are not wrapped at 24, so 165595 seconds shows as 45:59:55.
        int seconds = timeCD % 60;
        int minutes = timeCD / 60 % 60;
        int hours = timeCD / 3600;
        _textTime.text = string.Format("{0:0}:{1:00}:{2:00}", hours, minutes, seconds);
    }
    public void OnclickBuyExp()
    {
        InappController.Buy("com.mirorex.legend.guardians.double.exp");
    }
    public void BuyExpSuccess()
    {
        // This adds 72 hours, or 259200 seconds, on top of any time left. The countdown only
        // advances while GameManager._saveDayDoubleExp is above zero, and this method does not
        // change that value.
        timeCDExp += 72 * 3600;
        _textTimeExp.transform.gameObject.SetActive(true);
        SetTextTime(_textTimeExp, timeCDExp);
        SetUIMain();
    }
    public void OnclickBuygold()
    {
        InappController.Buy("com.mirorex.legend.guardians.double.gold");
    }
    public void BuyGoldSuccess()
    {
        timeCDGold += 72 * 3600;
        _textTimeGold.transform.gameObject.SetActive(true);
        SetTextTime(_textTimeGold, timeCDGold);
        SetUIMain();
    }
    void SetUIMain()
    {
        // The main screen is refreshed only when the shop holds a reference to it.
        if (_systemShop._Main != null)
            _systemShop._Main.SetUIExpGold();
    }
}
