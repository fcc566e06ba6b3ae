/*
 * Runs a rewards dialog that slides in when opened. It shows a daily login calendar built from
 * four 35-entry reward tables, a login-day counter with event ticks, and a set of purchasable
 * promo packs. Start reads the shared GameManager state once (daily box states, promo pack
 * purchases, hero levels, login counts) and lays out the calendar, prices and red dots from it.
 * Collecting a day, directly or after a rewarded ad, grants that day's table entry, marks the box
 * collected and redraws the calendar. Purchase callbacks grant fixed rewards and redraw the
 * matching button. The dialog destroys itself on close or when it routes the player to another
 * screen.
 */
using System.Globalization;
using DarkTonic.MasterAudio;
using DG.Tweening;
using Facebook.Unity;
using I2.Loc;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
/// <summary>
/// Most array fields are indexed in parallel. Ticked, boxBonus, textBonus and iconBonus are indexed
/// by day box. systemAll and btnTabs are indexed by tab, and systemLeft and btnOff by left-hand
/// section. pointReds follows the CheckClickPromo index.
/// </summary>
public class DailyRewards : MonoBehaviour
{
    /// <summary>
    /// The day box the player is on. SetSelected sets it to the number of boxes in state 2
    /// (collected), which assumes the collected boxes form a prefix of BonusDailyRewards.
    /// SetReceive and both collect handlers read it.
    /// </summary>
    public int idCollect;
    public RectTransform mainDaily;
    public GameObject[] pointReds;
    public GameObject[] btnTabs;
    public GameObject[] systemAll;
    public GameObject[] Ticked;
    public GameObject btnCollect;
    public GameObject btnCollectx2;
    public GameObject Selected;
    public GameObject[] tickedEvent;
    public GameObject btnBuyFishBone;
    public GameObject btnBuyShimon;
    public GameObject btnBuyAzula;
    public GameObject[] posTabAll;
    public GameObject btnBuyMonthly;
    public GameObject btnBuyMiniMonthly;
    public GameObject btnBuyStarter;
    public Text txtPriceMonthly;
    public Text txtPriceMiniMonthly;
    public Text txtPriceStarter;
    public Text txtPriceBuyFish;
    public Text txtPriceBuyShimon;
    public Text txtPriceBuyAzula;
    public Text txtPriceBuyAzulaSale;
    public Text txtPriceMonthlySale;
    public Text txtPriceMiniMonthlySale;
    public Text txtPriceStarterSale;
    public Text txtPriceBuyFishSale;
    public Text txtPriceBuyShimonSale;
    public Text txtPriceBuyLevelUp;
    public Text txtPriceBuyLevelUpSale;
    public Transform[] boxBonus;
    public Transform selectTab;
    public Transform pointParent;
    public Text[] textBonus;
    public Image[] iconBonus;
    public Sprite[] spriteBonus;
    public Text textLoginEvent;
    public GameObject _boxGreenItem;
    public Material _Gray;
    public GameObject _limitEventButton;
    public MainController _main;
    /// <summary>
    /// SetSelected sets this to false only when it finds a box that is ready to collect. In that
    /// case CheckActivePromo opens the calendar instead of a featured promo tab.
    /// </summary>
    bool isCollectDaily;
    public SetDataItemsInGame _SetIt;
    /// <summary>
    /// Only chooses which analytics event names are logged on open, and is appended to the purchase
    /// event names.
    /// </summary>
    public bool isPromoShowAfter = false;
    /// <summary>
    /// Static, so tab clicks are remembered after the dialog closes, for the rest of the run. 0
    /// means the tab at that index has not been opened yet, which shows its red dot. OnclickTabAll
    /// sets the entry to 1. Its nine entries index pointReds, so pointReds needs at least nine.
    /// </summary>
    public static int[] CheckClickPromo = new int[9];
    public GameObject[] systemLeft;
    public Image[] btnOff;
    public Sprite[] spriteBtn;
    public Sprite[] bgAll;
    public GameObject btnBuyLevelUp;
    /// <summary>
    /// Amount per day box when GameManager.countMonth is not 0, paired by index with idBonus2. Each
    /// of the four tables holds 35 entries, five weeks of seven. Values are held as ObscuredInt,
    /// which keeps them obscured in memory.
    /// </summary>
    ObscuredInt[] numberBonus2 = new ObscuredInt[] {20, 2500, 30, 50, 3, 50, 30,
                                                    20,3, 1, 30, 3, 50, 2500,20,3000,70,3,
                                                    70,2500,50,100,50,3,2500,30,50,1,30,5000,
                                                    100,50,3,150,1
                                                   };
    /// <summary>
    /// Amounts for the cycle where countMonth is 0, paired with idBonus1. For hero ids above 500,
    /// SetReceive ignores the amount and grants one unlock or one soul.
    /// </summary>
    ObscuredInt[] numberBonus1 = new ObscuredInt[] {100, 1, 100, 2000, 1, 100, 1,
                                                    150,1,100,3500, 1, 200, 1,150,1,150,
                                                    5000,2,300,1,250,1,200,7000,1,400,1,250,
                                                    1,200,10000,2,500,1
                                                   };
    /// <summary>
    /// Reward id per day for countMonth 0. The -1 entries at indices 6, 13, 20, 27 and 34 mark the
    /// last day of each week, which gives a random item instead of a fixed reward. Ids above 500
    /// unlock a hero.
    /// </summary>
    ObscuredInt[] idBonus1 = new ObscuredInt[] { 1, 501, 1, 0, 3, 2, -1, 1,
                                                 503, 1, 0, 3,2,-1,1,
                                                 504,1,0,3,2,-1,1,
                                                    508,1,0,4,2,-1,1,
                                                    511,1,0,4,2,-1
                                                   };
    /// <summary>
    /// Reward id per day for later cycles. It holds no -1 entry, so the weekly random item branches
    /// in ShowInfoItemDaily, ConvertSpriteToIcon and SetReceive are only reached through idBonus1.
    /// </summary>
    ObscuredInt[] idBonus2 = new ObscuredInt[] { 1, 0, 1, 1, 100, 2, 1,
                                                 1,101,3,1,103,1,0,1,
                                                 0,1,103,1,0,2, 1,2,104,
                                                 0,1,2, 4, 1, 0, 1,2, 105,
                                                 1, 4
                                               };

    /// <summary>
    /// Tab that OnclickBtnAll should open next; -1 means none is pending. OnclickBtnAll resets it
    /// to -1 after using it, so later clicks fall back to the default tabs.
    /// </summary>
    int idTabClick = -1;



    /// <summary>
    /// The order matters. SetSelected sets isCollectDaily before CheckActivePromo uses it to choose
    /// the opening section. SetBonusEvent claims the event bonus before SetTickedEvent draws the
    /// ticks. CheckClickedPoint runs last, so all nine red dots end up matching CheckClickPromo,
    /// overriding what SetSelected and the SetBtnBuy methods set for pointReds 0, 2, 6 and 7.
    /// </summary>
    void Start()
    {
        AnimStart();
        SetSelected();
        SetBoxBonus();
        SetTextBonus();
        SetBonusEvent();
        SetTextLoginEvent();
        SetTickedEvent();
        SetBtnBuyFishBone();
        SetBtnBuyShimon();
        SetBtnBuyAzula();
        SetBtnBuyLevelUp();
        CheckActivePromo();
        CheckClickedPoint();
    }

    void CheckActivePromo()
    {
        // Stays 0 when no promo tab is featured.
        int idTabPromo = 0;
        checkPromoPack(1);
        checkPromoPack(2);
        checkPromoPack(6);
        checkPromoPack(7);
        checkPromoPack(8);
        // A _promoPack entry of 1 hides that pack's tab; 0 keeps it offered.
        if (GameManager._promoPack[3] == 1)
        {
            posTabAll[3].SetActive(false);
        }
        else
        {
            if (InappController.IsInitialized())
            {
                // Prices are filled only once the store has initialized; otherwise the texts keep
                // what the prefab shows. The store's price string is inserted as is, since a
                // numeric format specifier has no effect on a string argument. The sale text shows
                // ten times the decimal price with de-DE grouping: 4.99 becomes 49.90 and shows as
                // 50.
                txtPriceStarter.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.starter.pack").metadata.localizedPriceString);
                txtPriceStarterSale.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.starter.pack").metadata.localizedPrice * 10);
            }

            btnTabs[3].SetActive(true);
        }
        // Each later check overrides an earlier match, so the last passing check wins, giving
        // priority 8, 7, 6, 2, 3, 4, 5. A random roll is made only when the pack's entry is 0,
        // because && stops at the first false term. Example: packs 5 and 3 unbought, pack 4
        // bought, pack 3 rolls 30, and every later check fails, so tab 3 is featured.
        if (GameManager._promoPack[5] == 0)
        {
            idTabPromo = 5;
        }
        if (GameManager._promoPack[4] == 0 && Random.Range(0, 100) < 80)
        {
            idTabPromo = 4;
        }
        if (GameManager._promoPack[3] == 0 && Random.Range(0, 100) < 80)
        {
            idTabPromo = 3;
        }
        if (GameManager._promoPack[2] == 0 && Random.Range(0, 100) < 40 && GameManager.key_stageEasy > 10)
        {
            idTabPromo = 2;
        }
        if (GameManager._promoPack[6] == 0 && Random.Range(0, 100) < 40 && GameManager.key_stageEasy > 15)
        {
            idTabPromo = 6;
        }
        if (GameManager._promoPack[7] == 0 && Random.Range(0, 100) < 40 && GameManager.key_stageEasy > 20)
        {
            idTabPromo = 7;
        }
        if (GameManager._promoPack[8] == 0 && Random.Range(0, 100) < 50 && GameManager.levelTeam < 10)
        {
            idTabPromo = 8;
        }
        RefreshPromo();
        // If a box is still waiting to be collected, section 0 opens on tab 0 and the featured tab
        // is dropped. Otherwise the featured tab is queued in idTabClick. Any featured tab is 2 or
        // higher and opens in section 1. A value of 0 (nothing featured) opens section 0, whose
        // idTabClick path shows tab 0.
        if (!isCollectDaily)
        {
            idTabClick = -1;
            OnclickBtnAll(0);
        }
        else
        {
            idTabClick = idTabPromo;
            if (idTabClick > 1)
            {
                OnclickBtnAll(1);
            }
            else
            {
                OnclickBtnAll(0);
            }
        }
        // Only switches which pair of analytics event names records the featured tab index.
        if (isPromoShowAfter)
        {
            GameManager.LogEventFireBase("ShowStartPromo", "TabIndex", idTabPromo);
            FB.LogAppEvent("promoPack_" + idTabPromo);
        }
        else
        {
            GameManager.LogEventFireBase("ShowStartEventClick", "TabIndex", idTabPromo);
            FB.LogAppEvent("showStart_" + idTabPromo);
        }
    }

    /// <summary>
    /// Hides the tab slot of a pack whose entry is 1 and shows it for any other value.
    /// </summary>
    private void checkPromoPack(int idPack)
    {
        if (GameManager._promoPack[idPack] == 1)
        {
            posTabAll[idPack].SetActive(false);
        }
        else
        {
            posTabAll[idPack].SetActive(true);
        }
    }

    /// <summary>
    /// Shows each red dot while its tab has not been opened (entry 0) and hides it once the tab has
    /// been clicked.
    /// </summary>
    void CheckClickedPoint()
    {
        for (int i = 0; i < CheckClickPromo.Length; i++)
        {
            if (CheckClickPromo[i] == 0)
            {
                pointReds[i].SetActive(true);
            }else{
                pointReds[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Redraws the starter button and the two monthly card buttons from purchase state. The starter
    /// and monthly card purchase callbacks call it again after a buy.
    /// </summary>
    void RefreshPromo()
    {
        if (GameManager._promoPack[3] == 1)
        {
            btnBuyStarter.SetActive(false);
        }
        else
        {
            btnBuyStarter.SetActive(true);
        }
        // _saveDayMiniCard holds a DateTime.ToBinary value as a string. When it is empty, the buy
        // button and sale price are shown.
        if (GameManager._saveDayMiniCard != string.Empty)
        {
            System.DateTime saveDateTime = System.DateTime.FromBinary(System.Convert.ToInt64(GameManager._saveDayMiniCard));
            // The card can be bought again when pack 5 is not owned or more than 29 whole days
            // have passed. Otherwise the price text shows the days left, 30 minus the elapsed
            // whole days: a card saved 12 days ago puts 18 into the localized template.
            if (GameManager._promoPack[5] == 0 || (System.DateTime.Now - saveDateTime).Days > 29)
            {
                if (InappController.IsInitialized())
                {
                    txtPriceMiniMonthly.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.small.monthly").metadata.localizedPriceString);
                    txtPriceMiniMonthlySale.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.small.monthly").metadata.localizedPrice * 5);
                }
                btnBuyMiniMonthly.SetActive(true);
                txtPriceMiniMonthlySale.gameObject.SetActive(true);
            }
            else
            {
                txtPriceMiniMonthly.text = string.Format(I2.Loc.ScriptLocalization.Get("UIText/txt_cardRemaining"), 30 - (System.DateTime.Now - saveDateTime).Days);
                btnBuyMiniMonthly.SetActive(false);
                txtPriceMiniMonthlySale.gameObject.SetActive(false);
            }
        }
        else
        {
            if (InappController.IsInitialized())
            {
                txtPriceMiniMonthly.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.small.monthly").metadata.localizedPriceString);
                txtPriceMiniMonthlySale.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.small.monthly").metadata.localizedPrice * 5);
            }
            btnBuyMiniMonthly.SetActive(true);
            txtPriceMiniMonthlySale.gameObject.SetActive(true);
        }
        // Same rule for the big monthly card, based on pack 4 and _saveDayBigCard. Its sale text
        // is also five times the price.
        if (GameManager._saveDayBigCard != string.Empty)
        {
            System.DateTime saveDateTime = System.DateTime.FromBinary(System.Convert.ToInt64(GameManager._saveDayBigCard));
            if (GameManager._promoPack[4] == 0 || (System.DateTime.Now - saveDateTime).Days > 29)
            {
                if (InappController.IsInitialized())
                {
                    txtPriceMonthly.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.big.monthly").metadata.localizedPriceString);
                    txtPriceMonthlySale.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.big.monthly").metadata.localizedPrice * 5);
                }
                btnBuyMonthly.SetActive(true);
                txtPriceMonthlySale.gameObject.SetActive(true);
            }
            else
            {
                txtPriceMonthly.text = string.Format(I2.Loc.ScriptLocalization.Get("UIText/txt_cardRemaining"), 30 - (System.DateTime.Now - saveDateTime).Days);
                btnBuyMonthly.SetActive(false);
                txtPriceMonthlySale.gameObject.SetActive(false);
            }
        }
        else
        {
            if (InappController.IsInitialized())
            {
                txtPriceMonthly.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.big.monthly").metadata.localizedPriceString);
                txtPriceMonthlySale.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.big.monthly").metadata.localizedPrice * 5);
            }
            btnBuyMonthly.SetActive(true);
            txtPriceMonthlySale.gameObject.SetActive(true);
        }
    }

    // DailyRewards
    private void AnimStart()
    {
        // Slides the panel in to x = 0 over 0.5 s. OnclickClose slides it back out to -2000.
        mainDaily.DOAnchorPosX(0, 0.5f).SetEase(Ease.OutSine);
    }

    private void SetTextLoginEvent()
    {
        // The login day count is capped at 10 in the text only; GameManager._saveLoginEvent itself
        // is left unchanged.
        textLoginEvent.text = I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_titleLoginDay") + ": " + (GameManager._saveLoginEvent <= 10 ? GameManager._saveLoginEvent.ToString() : "10");
    }
    private void SetBonusEvent()
    {
        // One event bonus for every second login day: day = logins / 2 - 1 with integer division.
        // So 6 logins give index 2, and 1 login gives -1, which matches no index. An entry already
        // marked 1 is not granted again, and it is marked before the grant.
        int day = GameManager._saveLoginEvent / 2 - 1;
        for (int i = 0; i < GameManager.BonusEvent.Length; i++)
        {
            if (i == day && GameManager.BonusEvent[i] == 0)
            {
                GameManager.BonusEvent[i] = 1;
                ReceiveBonusEvent(i);
                break;
            }
        }
    }

    /// <summary>
    /// Opens the item info dialog for the given id under this panel.
    /// </summary>
    public void ShowInfoItem(int id)
    {
        GameObject notice = (GameObject)Instantiate(Resources.Load("_MaterialShow/DialogInfo"), transform);
        notice.GetComponent<DialogInfoMaterial>().ShowDialog(id, 0);
    }
    /// <summary>
    /// id is the day box index. A fixed reward opens the info dialog for the table's reward id. A
    /// weekly random item (-1) opens dialog 1000 plus a per-week offset: box 13 is week 1, offset
    /// 32, so dialog 1032. The dialog is shifted 200 units to the right.
    /// </summary>
    public void ShowInfoItemDaily(int id)
    {
        if (GameManager.countMonth == 0)
        {
            if (idBonus1[id] != -1)
            {
                GameObject notice = (GameObject)Instantiate(Resources.Load("_MaterialShow/DialogInfo"), transform);
                notice.GetComponent<RectTransform>().anchoredPosition = new Vector2(200f, 0.0f);
                notice.GetComponent<DialogInfoMaterial>().ShowDialog(idBonus1[id], 0);
            }
            else
            {
                int weekOffset = 0;
                if (id / 7 == 0)
                {
                    weekOffset = 0;
                }
                else if (id / 7 == 1)
                {
                    weekOffset = 32;
                }
                else if (id / 7 == 2)
                {
                    weekOffset = 36;
                }
                else if (id / 7 == 3)
                {
                    weekOffset = 47;
                }
                else if (id / 7 == 4)
                {
                    weekOffset = 51;
                }
                GameObject notice = (GameObject)Instantiate(Resources.Load("_MaterialShow/DialogInfo"), transform);
                notice.GetComponent<RectTransform>().anchoredPosition = new Vector2(200f, 0.0f);
                notice.GetComponent<DialogInfoMaterial>().ShowDialog(1000 + weekOffset, 0);
            }
        }
        else
        {
            // Any countMonth other than 0 reads idBonus2, with the same fallback.
            if (idBonus2[id] != -1)
            {
                GameObject notice = (GameObject)Instantiate(Resources.Load("_MaterialShow/DialogInfo"), transform);
                notice.GetComponent<RectTransform>().anchoredPosition = new Vector2(200f, 0.0f);
                notice.GetComponent<DialogInfoMaterial>().ShowDialog(idBonus2[id], 0);
            }
            else
            {
                int weekOffset = 0;
                if (id / 7 == 0)
                {
                    weekOffset = 0;
                }
                else if (id / 7 == 1)
                {
                    weekOffset = 32;
                }
                else if (id / 7 == 2)
                {
                    weekOffset = 36;
                }
                else if (id / 7 == 3)
                {
                    weekOffset = 47;
                }
                else if (id / 7 == 4)
                {
                    weekOffset = 51;
                }
                GameObject notice = (GameObject)Instantiate(Resources.Load("_MaterialShow/DialogInfo"), transform);
                notice.GetComponent<RectTransform>().anchoredPosition = new Vector2(200f, 0.0f);
                notice.GetComponent<DialogInfoMaterial>().ShowDialog(1000 + weekOffset, 0);
            }
        }


    }

    /// <summary>
    /// Event indices 1 to 4 each add 2 souls to hero 1, through the HeroInfo returned by
    /// DataController. Index 0 and indices above 4 match no case and grant nothing.
    /// </summary>
    private void ReceiveBonusEvent(int id)
    {
        HeroInfo hero = DataController.GetHeroByID(1);
        switch (id)
        {
            case 1:
                hero.soul += 2;
                break;
            case 2:
                hero.soul += 2;
                break;
            case 3:
                hero.soul += 2;
                break;
            case 4:
                hero.soul += 2;
                break;
        }
    }

    /// <summary>
    /// Copies BonusEvent into the ticks: 0 hides the tick and any other value shows it. tickedEvent
    /// needs as many entries as BonusEvent.
    /// </summary>
    private void SetTickedEvent()
    {
        for (int i = 0; i < GameManager.BonusEvent.Length; i++)
        {
            if (GameManager.BonusEvent[i] == 0)
            {
                tickedEvent[i].SetActive(false);
            }
            else
            {
                tickedEvent[i].SetActive(true);
            }
        }
    }

    // DailyTab

    public void OnclickTabAll(int idTab)
    {
        // Shows only the panel at idTab and gives its button the active background bgAll[0]; the
        // other buttons get bgAll[1]. systemAll and btnTabs must be the same length. The tab is
        // then marked as seen and the red dots are refreshed.
        for (int i = 0; i < systemAll.Length; i++)
        {
            if (i == idTab)
            {
                systemAll[i].SetActive(true);
                btnTabs[i].GetComponent<Image>().sprite = bgAll[0];
            }
            else
            {
                systemAll[i].SetActive(false);
                btnTabs[i].GetComponent<Image>().sprite = bgAll[1];
            }
        }
        CheckClickPromo[idTab] = 1;
        CheckClickedPoint();
    }

    public void ShowTabPromo(int idTab)
    {
        // Only logs the tab click; the tab itself is switched by OnclickTabAll.
        FB.LogAppEvent("ClickTab" + idTab);
    }

    /// <summary>
    /// Fills each day box's label and icon from the current cycle's tables, so first-cycle box 0
    /// reads x100. textBonus sets the loop count, so it, iconBonus and boxBonus must not have more
    /// entries than the 35-entry tables.
    /// </summary>
    private void SetTextBonus()
    {
        for (int i = 0; i < textBonus.Length; i++)
        {
            textBonus[i].text = "x" + (GameManager.countMonth == 0 ? numberBonus1[i] : numberBonus2[i]).ToString();
            ConvertSpriteToIcon((GameManager.countMonth == 0 ? idBonus1[i] : idBonus2[i]), i);
        }
    }

    /// <summary>
    /// Maps a reward id to a spriteBonus index and an icon scale. The icon is set to the sprite's
    /// native size before the scale is applied. An id that is not listed leaves sprite 0 and a zero
    /// scale, so the icon is drawn at no size.
    /// </summary>
    private void ConvertSpriteToIcon(int idBonus, int _idCollect)
    {
        int idSprite = 0;
        Vector2 scaleImg = Vector2.zero;
        switch (idBonus)
        {
            case 0:
                idSprite = 0;
                scaleImg = new Vector2(0.35f, 0.35f);
                break;
            case 1:
                idSprite = 1;
                scaleImg = new Vector2(0.35f, 0.35f);
                break;
            case 2:
                idSprite = 2;
                scaleImg = new Vector2(0.35f, 0.35f);
                break;
            case 3:
                idSprite = 3;
                scaleImg = Vector2.one; ;
                break;
            case 4:
                idSprite = 4;
                scaleImg = Vector2.one;
                break;
            case 100:
                idSprite = 5;
                scaleImg = Vector2.one;
                break;
            case 101:
                idSprite = 6;
                scaleImg = Vector2.one;
                break;
            case 102:
                idSprite = 7;
                scaleImg = Vector2.one;
                break;

            case 103:
                idSprite = 8;
                scaleImg = Vector2.one;
                break;
            case 104:
                idSprite = 9;
                scaleImg = Vector2.one;
                break;
            case 105:
                idSprite = 10;
                scaleImg = Vector2.one;
                break;
            // Hero rewards use a non-uniform scale. The Vector3 converts to Vector2, dropping the
            // z value.
            case 501:
                idSprite = 11;
                scaleImg = new Vector3(0.76f, 0.87f, 1f);
                break;
            case 503:
                idSprite = 12;
                scaleImg = new Vector3(0.76f, 0.87f, 1f);
                break;
            case 504:
                idSprite = 13;
                scaleImg = new Vector3(0.76f, 0.87f, 1f);
                break;
            case 508:
                idSprite = 14;
                scaleImg = new Vector3(0.76f, 0.87f, 1f);
                break;
            case 511:
                idSprite = 15;
                scaleImg = new Vector3(0.76f, 0.87f, 1f);
                break;
            // Weekly random item. A green background is added under the day box, and sprites 16 to
            // 20 are picked by week: box 27 gives 27 / 7 = 3, so sprite 19. Each call instantiates
            // a new background; SetTextBonus, called once from Start, is the only caller here.
            case -1:

                GameObject boxbg = Object.Instantiate(_boxGreenItem);
                boxbg.transform.SetParent(boxBonus[_idCollect]);
                boxbg.transform.localPosition = Vector3.zero;
                boxbg.transform.localScale = new Vector2(0.9f, 0.9f);
                boxbg.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 4, 0);

                var week = _idCollect / 7;
                if (week == 0)
                {
                    idSprite = 16;
                }
                else if (week == 1)
                {
                    idSprite = 17;
                }
                else if (week == 2)
                {
                    idSprite = 18;
                }
                else if (week == 3)
                {
                    idSprite = 19;
                }
                else if (week == 4)
                {
                    idSprite = 20;
                }
                scaleImg = new Vector2(0.8f, 0.8f);
                break;

        }
        iconBonus[_idCollect].sprite = spriteBonus[idSprite];
        iconBonus[_idCollect].SetNativeSize();
        iconBonus[_idCollect].transform.localScale = scaleImg;
    }


    private void SetBtnBuyFishBone()
    {
        // A level above 0 for hero 7 counts as owned, which hides the button, both prices and red
        // dot 2.
        if (GameManager.levelHero[7] > 0)
        {
            btnBuyFishBone.SetActive(false);
            txtPriceBuyFish.gameObject.SetActive(false);
            txtPriceBuyFishSale.gameObject.SetActive(false);
            pointReds[2].SetActive(false);
        }
        else
        {
            // Prices are set only when the store has initialized and the product exists. The sale
            // text shows four times the price.
            if (InappController.IsInitialized())
            {
                if (InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.kamadier") != null)
                {
                    txtPriceBuyFish.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.kamadier").metadata.localizedPriceString);
                }
                if (InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.kamadier") != null)
                {
                    txtPriceBuyFishSale.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.kamadier").metadata.localizedPrice * 4);
                }
            }
            pointReds[2].SetActive(true);
        }
    }

    private void SetSelected()
    {
        // Counts the boxes in state 2 anywhere in the array. The count is used as an index, so it
        // is only correct when the collected boxes come first.
        idCollect = 0;

        for (int i = 0; i < GameManager.BonusDailyRewards.Length; i++)
        {
            if (GameManager.BonusDailyRewards[i] == 2)
            {
                idCollect++;
            }
        }
        // Example: states [2, 2, 1, 0] give idCollect 2 and checkNumberBox 3, so box 2 can be
        // collected now. With [2, 2, 0, 0] the count is 2, so the highlight sits on box 2 but the
        // button stays hidden until that box turns 1. When every box is 2, idCollect equals the
        // length and the highlight is hidden.
        if (idCollect < GameManager.BonusDailyRewards.Length)
        {
            // The highlight is reparented into the current box and re-centred 3 units up, so it
            // moves along with each collect.
            Selected.SetActive(true);
            Selected.transform.SetParent(boxBonus[idCollect]);
            Selected.transform.localPosition = Vector3.zero;
            Selected.transform.localScale = Vector3.one;
            Selected.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 3f);
            if (idCollect < checkNumberBox())
            {
                isCollectDaily = false;
                pointReds[0].SetActive(true);
                btnCollect.SetActive(true);
            }
            else
            {
                isCollectDaily = true;
                pointReds[0].SetActive(false);
                btnCollect.SetActive(false);
            }
        }
        else
        {
            isCollectDaily = true;
            pointReds[0].SetActive(false);
            Selected.SetActive(false);
            btnCollect.SetActive(false);
        }
    }

    /// <summary>
    /// Counts the boxes that are ready (1) or collected (2), wherever they are in the array.
    /// </summary>
    int checkNumberBox()
    {
        int index = 0;
        for (int i = 0; i < GameManager.BonusDailyRewards.Length; i++)
        {
            if (GameManager.BonusDailyRewards[i] >= 1)
            {
                index++;
            }
        }
        return index;
    }

    /// <summary>
    /// Collected boxes (state 2 or above) get the gray material and a tick. States 0 and 1 only
    /// hide the tick and leave the material unchanged, since nothing here restores it.
    /// </summary>
    private void SetBoxBonus()
    {
        for (int i = 0; i < GameManager.BonusDailyRewards.Length; i++)
        {
            if (GameManager.BonusDailyRewards[i] == 0)
            {
                Ticked[i].SetActive(false);
            }
            else if (GameManager.BonusDailyRewards[i] == 1)
            {
                Ticked[i].SetActive(false);
            }
            else
            {
                SetBoxGray(boxBonus[i]);
                Ticked[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Grays the box's Image and the Image on its first child; the box needs at least one child
    /// with an Image.
    /// </summary>
    public void SetBoxGray(Transform box)
    {
        box.GetComponent<Image>().material = _Gray;
        box.GetChild(0).gameObject.GetComponent<Image>().material = _Gray;
    }

    /// <summary>
    /// Plays the close sound, slides the panel off to the left in 0.25 s and destroys the object
    /// when the tween completes. MainController's daily red dot is refreshed right away, before the
    /// destroy.
    /// </summary>
    public void OnclickClose()
    {
        MasterAudio.FireCustomEvent("CloseDialog", transform);
        mainDaily.DOAnchorPosX(-2000f, 0.25f).SetEase(Ease.Linear).OnComplete(DestroyObject);
        _main.SetPointRedDailyReward();
    }

    void DestroyObject()
    {
        Destroy(gameObject);
    }

    // New System

    public void OnclickBtnAll(int idBtnAll)
    {
        // Shows only the chosen left-hand section. Its button gets spriteBtn[0] and stops taking
        // raycasts, so it can't be clicked again while active. The other buttons get spriteBtn[1]
        // and stay clickable.
        for (int i = 0; i < systemLeft.Length; i++)
        {
            if (i == idBtnAll)
            {
                systemLeft[i].SetActive(true);
                btnOff[i].sprite = spriteBtn[0];
                btnOff[i].raycastTarget = false;
            }
            else
            {
                systemLeft[i].SetActive(false);
                btnOff[i].sprite = spriteBtn[1];
                btnOff[i].raycastTarget = true;
            }
        }
        // A tab queued in idTabClick wins and is used only once. Without one, section 0 opens tab
        // 0. Section 1 opens tab 2 unless pack 2 is bought, then tab 3 unless pack 3 is also
        // bought, and tab 4 when both are bought.
        switch (idBtnAll)
        {
            case 0:
                if (idTabClick != -1)
                {
                    OnclickTabAll(idTabClick);
                    idTabClick = -1;
                }
                else
                {
                    OnclickTabAll(0);
                }
                break;
            case 1:
                if (idTabClick != -1)
                {
                    OnclickTabAll(idTabClick);
                    idTabClick = -1;
                }
                else if (GameManager._promoPack[2] == 1 && GameManager._promoPack[3] == 0)
                {
                    OnclickTabAll(3);
                }
                else if (GameManager._promoPack[2] == 1 && GameManager._promoPack[3] == 1)
                {
                    OnclickTabAll(4);
                }
                else
                {
                    OnclickTabAll(2);
                }
                break;
        }
    }
    public void OnclickCollect()
    {
        // Only a box in state 1 can be collected. SetReceive has to run before the state changes
        // and before SetSelected, because it reads idCollect and SetSelected then moves idCollect
        // to the next box.
        if (GameManager.BonusDailyRewards[idCollect] == 1)
        {
            SetReceive(1);
            GameManager.BonusDailyRewards[idCollect] = 2;
            SetSelected();
            SetBoxBonus();

            checkMissionLogin();
        }
    }

    public void OnclickCollectX2()
    {
        // Only starts the rewarded ad for a box in state 1; the doubled reward is granted in
        // CollectX2Success.
        if (GameManager.BonusDailyRewards[idCollect] == 1)
        {
            // show ads
            AdsVideoController.ShowAdsDoubleReward(transform.root);
        }
    }

    public void CollectX2Success()
    {
        // Grants the current box at double amounts and marks it collected, in the same order as
        // OnclickCollect. It uses idCollect as it stands, so the box checked when the ad started
        // must still be the current one.
        SetReceive(2);
        GameManager.BonusDailyRewards[idCollect] = 2;
        SetSelected();
        SetBoxBonus();
        checkMissionLogin();
    }

    /// Buy InApp
    public void OnclickBuyPackageFishBone()
    {
        // Starts the purchase only while hero 7 is at level 0. BuyKamardierSuccess grants the pack
        // rewards and redraws the button.
        if (GameManager.levelHero[7] == 0)
        {
            InappController.Buy("com.mirorex.legend.guardians.kamadier");
        }
    }

    public void OnclickBuyPackageShimon()
    {
        // Starts the purchase only while hero 13 is at level 0; BuyShimonSuccess handles the
        // grant.
        if (GameManager.levelHero[13] == 0)
        {
            InappController.Buy("com.mirorex.legend.guardians.shimon");
        }
    }

    public void OnclickBuyPackageAzula()
    {
        // Starts the purchase only while hero 14 is at level 0; BuyAzulaSuccess handles the grant.
        if (GameManager.levelHero[14] == 0)
        {
            InappController.Buy("com.mirorex.legend.guardians.azula");
        }
    }

    public void OnclickBuyPackageLevelUp()
    {
        // There is no ownership check here; SetBtnBuyLevelUp hides the button once pack 8 is
        // recorded as bought.
        InappController.Buy("com.mirorex.legend.guardians.double.pack");
    }

    public void BuyPackageLevelUpSuccess()
    {
        // Redraws the level-up button and, when a MainController is assigned, its exp and gold
        // display.
        SetBtnBuyLevelUp();
        if (_main != null)
        {
            _main.SetUIExpGold();
        }

    }

    private void SetBtnBuyLevelUp()
    {
        // A pack 8 entry of 1 hides the button and the sale text. Otherwise the sale text shows
        // twice the price.
        if (GameManager._promoPack[8] == 1)
        {
            btnBuyLevelUp.SetActive(false);
            txtPriceBuyLevelUpSale.gameObject.SetActive(false);
        }
        else
        {
            if (InappController.IsInitialized())
            {
                txtPriceBuyLevelUp.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.double.pack").metadata.localizedPriceString);
                txtPriceBuyLevelUpSale.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.double.pack").metadata.localizedPrice * 2);
            }
            btnBuyLevelUp.SetActive(true);
        }
    }

    public void BuyAzulaSuccess()
    {
        // idReward and numberReward are parallel arrays passed to GetYourNoReward; for example,
        // reward 0 is paired with 40000. The refresh hides the button only if hero 14's level is
        // already above 0 by this point.
        int[] idReward = new int[] { 0, 1, 2, 4 };
        int[] numberReward = new int[] { 40000, 300, 500, 2 };
        GameManager.GetYourNoReward(idReward, numberReward, transform.root);
        SetBtnBuyAzula();
    }

    private void SetBtnBuyAzula()
    {
        // Same pattern as the other hero packs, for hero 14 with red dot 7; the sale text shows
        // three times the price.
        if (GameManager.levelHero[14] > 0)
        {
            btnBuyAzula.SetActive(false);
            txtPriceBuyAzula.gameObject.SetActive(false);
            txtPriceBuyAzulaSale.gameObject.SetActive(false);
            pointReds[7].SetActive(false);
        }
        else
        {
            if (InappController.IsInitialized())
            {
                txtPriceBuyAzula.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.azula").metadata.localizedPriceString);
                txtPriceBuyAzulaSale.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.azula").metadata.localizedPrice * 3);
            }
            pointReds[7].SetActive(true);
        }
    }

    public void BuyShimonSuccess()
    {
        // Grants three paired rewards. The logged event name carries isPromoShowAfter and
        // GameManager.countShowPromo.
        int[] idReward = new int[] { 0, 1, 2 };
        int[] numberReward = new int[] { 20000, 200, 300 };
        GameManager.GetYourNoReward(idReward, numberReward, transform.root);
        SetBtnBuyShimon();
        FB.LogAppEvent("Buy Shimon_" + isPromoShowAfter + "_" + GameManager.countShowPromo);
    }

    private void SetBtnBuyShimon()
    {
        // Hero 13 with red dot 6; the sale text shows three times the price.
        if (GameManager.levelHero[13] > 0)
        {
            btnBuyShimon.SetActive(false);
            txtPriceBuyShimon.gameObject.SetActive(false);
            txtPriceBuyShimonSale.gameObject.SetActive(false);
            pointReds[6].SetActive(false);
        }
        else
        {
            if (InappController.IsInitialized())
            {
                txtPriceBuyShimon.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.shimon").metadata.localizedPriceString);
                txtPriceBuyShimonSale.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", InappController.m_StoreController.products.WithID("com.mirorex.legend.guardians.shimon").metadata.localizedPrice * 3);
            }
            pointReds[6].SetActive(true);
        }
    }

    public void BuyKamardierSuccess()
    {
        // Grants four paired rewards, then redraws the hero 7 button, which hides only once that
        // hero's level is above 0.
        int[] idReward = new int[] { 0, 1, 2, 4 };
        int[] numberReward = new int[] { 10000, 300, 200, 2 };
        GameManager.GetYourNoReward(idReward, numberReward, transform.root);
        SetBtnBuyFishBone();
        FB.LogAppEvent("Buy Zod_" + isPromoShowAfter + "_" + GameManager.countShowPromo);
    }

    public void BuyStarterPackage()
    {
        InappController.Buy("com.mirorex.legend.guardians.starter.pack");
    }

    public void BuySuccessStarter()
    {
        // Grants five paired rewards. RefreshPromo then hides the starter button if pack 3 is
        // marked bought by then. posTabAll and btnTabs for pack 3 are not changed here.
        int[] idReward = new int[] { 0, 1, 2, 5, 6 };
        int[] numberReward = new int[] { 10000, 150, 200, 30, 5 };
        GameManager.GetYourNoReward(idReward, numberReward, transform.root);
        RefreshPromo();
        FB.LogAppEvent("Buy Starter_" + isPromoShowAfter + "_" + GameManager.countShowPromo);
    }

    public void BuyMonthlyCard()
    {
        InappController.Buy("com.mirorex.legend.guardians.big.monthly");
    }

    public void BuyMiniMonthlyCard()
    {
        InappController.Buy("com.mirorex.legend.guardians.small.monthly");
    }

    public void BuySuccessMonthly()
    {
        // Grants 500 of reward 1 and redraws the card buttons. RefreshPromo shows the days left
        // once pack 4 and _saveDayBigCard are set.
        GameManager.GetYourNoReward(1, 500, transform.root);
        RefreshPromo();
        FB.LogAppEvent("Buy Monthly_" + isPromoShowAfter + "_" + GameManager.countShowPromo);
    }

    public void BuySuccessMiniMonthly()
    {
        // Grants 300 of reward 1. The mini card shows the days left once pack 5 and
        // _saveDayMiniCard are set.
        GameManager.GetYourNoReward(1, 300, transform.root);
        RefreshPromo();
        FB.LogAppEvent("Buy Mini Monthly_" + isPromoShowAfter + "_" + GameManager.countShowPromo);
    }

    private void SetReceive(int multiplier)
    {
        // The table pair follows GameManager.countMonth, as in SetTextBonus, so the reward granted
        // matches the label shown. idCollect must be the box being collected.
        ObscuredInt[] idBonus = (GameManager.countMonth == 0 ? idBonus1 : idBonus2);
        ObscuredInt[] numberBonus = (GameManager.countMonth == 0 ? numberBonus1 : numberBonus2);
        // Reward ids 0–2 also feed mission progress and 3–4 add to MaterialCondition, while
        // 100–105 only grant the reward. Hero ids 501–508 unlock the hero at level 1, or add one
        // soul if the hero is already owned. The amounts are scaled by multiplier (2 after the ad).
        switch (idBonus[idCollect])
        {
            case 0:
                GameManager.GetYourReward(0, numberBonus[idCollect] * multiplier, transform.root);
                checkMission(0, numberBonus[idCollect] * multiplier);
                break;
            case 1:
                GameManager.GetYourReward(1, numberBonus[idCollect] * multiplier, transform.root);
                checkMission(1, numberBonus[idCollect] * multiplier);
                break;
            case 2:
                GameManager.GetYourReward(2, numberBonus[idCollect] * multiplier, transform.root);
                checkMission(2, numberBonus[idCollect] * multiplier);
                break;
            case 3:
                GameManager.GetYourReward(3, numberBonus[idCollect] * multiplier, transform.root);
                GameManager.MaterialCondition[0] += numberBonus[idCollect] * multiplier;
                break;
            case 4:
                GameManager.GetYourReward(4, numberBonus[idCollect] * multiplier, transform.root);
                GameManager.MaterialCondition[1] += numberBonus[idCollect] * multiplier;
                break;
            case 100:
                GameManager.GetYourReward(100, numberBonus[idCollect] * multiplier, transform.root);
                break;
            case 101:
                GameManager.GetYourReward(101, numberBonus[idCollect] * multiplier, transform.root);
                break;
            case 102:
                GameManager.GetYourReward(102, numberBonus[idCollect] * multiplier, transform.root);
                break;
            case 103:
                GameManager.GetYourReward(103, numberBonus[idCollect] * multiplier, transform.root);
                break;
            case 104:
                GameManager.GetYourReward(104, numberBonus[idCollect] * multiplier, transform.root);
                break;
            case 105:
                GameManager.GetYourReward(105, numberBonus[idCollect] * multiplier, transform.root);
                break;
            case 501:
                if (GameManager.levelHero[1] == 0)
                {
                    GameManager.levelHero[1] = 1;
                }
                else
                {
                    HeroInfo hero = DataController.GetHeroByID(1);
                    hero.soul += 1;
                }
                break;
            case 503:
                if (GameManager.levelHero[3] == 0)
                {
                    GameManager.levelHero[3] = 1;
                }
                else
                {
                    HeroInfo hero = DataController.GetHeroByID(3);
                    hero.soul += 1;
                }
                break;
            case 504:
                if (GameManager.levelHero[4] == 0)
                {
                    GameManager.levelHero[4] = 1;
                }
                else
                {
                    HeroInfo hero = DataController.GetHeroByID(4);
                    hero.soul += 1;
                }
                break;
            case 508:
                if (GameManager.levelHero[8] == 0)
                {
                    GameManager.levelHero[8] = 1;
                }
                else
                {
                    HeroInfo hero = DataController.GetHeroByID(8);
                    hero.soul += 1;
                }
                break;
            case 511:
                if (GameManager.levelHero[11] == 0)
                {
                    GameManager.levelHero[11] = 1;
                }
                else
                {
                    HeroInfo hero = DataController.GetHeroByID(11);
                    hero.soul += 1;
                }
                break;
            case -1:
                // Weekly random item: idCollect / 7 picks the item arguments, so box 20 is week 2
                // and calls GetRandomItemDaily(4, 2, 2, 0). The multiplier is not applied, so a
                // doubled collect still gives one item.
                int week = idCollect / 7;
                if (week == 0)
                {
                    GetRandomItemDaily(0, 0, 2, 0);
                }
                else if (week == 1)
                {
                    GetRandomItemDaily(7, 1, 2, 0);
                }
                else if (week == 2)
                {
                    GetRandomItemDaily(4, 2, 2, 0);
                }
                else if (week == 3)
                {
                    GetRandomItemDaily(3, 3, 2, 0);
                }
                else if (week == 4)
                {
                    GetRandomItemDaily(8, 4, 2, 0);
                }
                break;
        }
    }

    private void GetRandomItemDaily(int typesItemDrop, int levelID, int idColor, int heroID)
    {
        // _SetIt rolls random stats into its own fields, and Create reads those fields straight
        // away, so RandomStatItem must run first. GameManager.countList is passed as the first
        // argument and then incremented, so the next item gets a new value. The bag count is taken
        // before the Add.
        ItemController baseItem = DataController.GetInfoItemBytype(typesItemDrop, levelID, idColor, heroID);
        _SetIt.RandomStatItem(baseItem);
        ItemController item = ItemController.Create(GameManager.countList, typesItemDrop, levelID, idColor, heroID, 0, baseItem.requied, -1, DataController.ItemBags.Count, baseItem.nameImage, _SetIt.HP, _SetIt.ATK, _SetIt.Armor, _SetIt.AntiMagic, _SetIt.Speed, _SetIt.AtkSpeed, _SetIt.Dodge, _SetIt.Crit, _SetIt.CritDamage, _SetIt.subHP, _SetIt.subATK, _SetIt.subArmor, _SetIt.subAntiMagic, _SetIt.subSpeed, _SetIt.subAtkSpeed, _SetIt.subDodge, _SetIt.subCrit, "0", "0", "0", "0", "0", "0", "0", "0", baseItem.priceUp, baseItem.priceUpGem, baseItem.priceSell, _SetIt.idSubStat, _SetIt.idSubStat2, _SetIt.idSpecial, _SetIt.percentSpecial, "0", "0", 0, 0f, 0, 0);
        DataController.ItemBags.Add(item);
        GameManager.countList++;
    }
    /// <summary>
    /// Reward types 0, 1 and 2 raise MissionSystem events 51, 52 and 53 with the amount granted;
    /// any other type raises nothing.
    /// </summary>
    void checkMission(int type, int bonus)
    {
        switch (type)
        {
            case 0:
                EventManager.TriggerEvent("MissionSystem", 51, bonus);
                break;
            case 1:
                EventManager.TriggerEvent("MissionSystem", 52, bonus);
                break;
            case 2:
                EventManager.TriggerEvent("MissionSystem", 53, bonus);
                break;
        }
    }

    void checkMissionLogin()
    {
        // Sets mission 37's progress to the number of collected boxes, and only ever raises it: 3
        // collected with progress 5 leaves it at 5.
        int progress = 0;
        MissionMain mission = DataController.GetMissionMainByID(37);
        for (int i = 0; i < GameManager.BonusDailyRewards.Length; i++)
        {
            if (GameManager.BonusDailyRewards[i] == 2)
            {
                progress++;
            }
        }
        if (mission.progress < progress)
        {
            mission.progress = progress;
        }
    }

    private void OpenChest(int idChest)
    {
        // Opens the chest popup for one chest of idChest, placed under pointParent by SetChild.
        GameObject notice = (GameObject)Instantiate(Resources.Load("SelectMap/OpenChest"));
        notice.GetComponent<OpenChest>().idChest = idChest;
        notice.GetComponent<OpenChest>().numberBuy = 1;
        SetChild(notice);
    }

    public void SetChild(GameObject child)
    {
        // Parents a spawned popup under pointParent, resets its scale to 1 and its anchored
        // position to the centre, then activates it. The popup needs a RectTransform.
        child.transform.SetParent(pointParent);
        child.transform.localScale = Vector3.one;
        child.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        child.SetActive(true);
    }

    private void ReceiveSet()
    {
        // Adds one item to the bag, built from a template looked up with (2, 1, 0, 0) with all
        // stats zeroed, and advances countList as GetRandomItemDaily does.
        ItemController baseItem = DataController.GetInfoItemBytype(2, 1, 0, 0);
        ItemController item = ItemController.Create(GameManager.countList, 2, 0, 1, 0, 1, baseItem.requied, -1, DataController.ItemBags.Count, baseItem.nameImage, 0, 0, 0, 0, 0, 0, 0, 0f, 0f, 0, 0, 0, 0f, 0f, 0f, 0f, 0f, "0", "0", "0", "0", "0", "0", "0", "0", baseItem.priceUp, baseItem.priceUpGem, 0, 0, 0, 0, 0, "0", "0", 0, 0f, 0, 0);
        DataController.ItemBags.Add(item);
        GameManager.countList++;
    }

    #region // Event

    public void OnclickLimitEvent()
    {
        // Shows a localized notice through AdsVideoController's singleton under pointParent.
        AdsVideoController.singleton.ShowNotifice(I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_nextVersion"), 1, 0, pointParent);
        
    }
    public void OnclickShopEvent()
    {
        // Spawns the event shop popup, passes it pointParent, and places it with SetChild.
        GameObject notice = (GameObject)Instantiate(Resources.Load("SelectMap/ShopEvent"));
        notice.GetComponent<ShopEventController>().pointParent = pointParent;
        SetChild(notice);
    }

    public void ShowNotificeReward(int type, int number, string _nameImage)
    {
        // Spawns a reward notice for the given type, amount and image name under pointParent.
        GameObject notice = (GameObject)Instantiate(Resources.Load("NotificeRewardEvent"));
        notice.GetComponent<NotificeRewardGeneral>().SetBonus(type, number, _nameImage);
        SetChild(notice);
    }

    #endregion //
    #region // Goto

    public void GotoMission(int idMission)
    {
        // Routes a mission index to the matching MainController screen; indices 0, 1, 4 and 5 all
        // go to OnclickStart. The dialog is then destroyed whatever the index, so an unlisted
        // index only closes it. Unlike OnclickClose, this skips the slide-out and the red dot
        // refresh.
        switch (idMission)
        {
            case 0:
                _main.OnclickStart();
                break;
            case 1:
                _main.OnclickStart();
                break;
            case 2:
                _main.ShowCraft(0);
                break;
            case 3:
                _main.OnclickInventory();
                break;
            case 4:
                _main.OnclickStart();
                break;
            case 5:
                _main.OnclickStart();
                break;
            case 6:
                _main.OnclickArena();
                break;
            case 7:
                _main.OnclickDeadCity();
                break;
            case 8:
                _main.OnclickChaoGate();
                break;
            case 9:
                _main.OnclickGoldDungeon();
                break;
            case 10:
                _main.OnclickSummoner();
                break;
            case 11:
                _main.ShowCraft(1);
                break;
        }
        Destroy(gameObject);
    }

    #endregion //
}
