/*
 * Registers three hero packs as non-consumable and fourteen other products as consumable with
 * Unity IAP. It keeps the store controller and extension provider in static fields, so the static
 * Buy and RestorePurchases work from any screen once OnInitialized has stored them. A screen calls
 * Buy, and the store answers later with ProcessPurchase or OnPurchaseFailed on this listener.
 * ProcessPurchase picks the grant by exact product id, changes GameManager's static totals and
 * flags, tells any open screen of the matching kind through Each, then saves and completes. Init,
 * buy and purchase failures are only logged, so no screen hears of them.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The game's in-app purchases. It lives across scenes (made by the Loading scene), lists the
/// products with the store, and on a purchase the store confirms grants what the product gives,
/// sets the flags the screens read (the hero a pack unlocks, _promoPack, the card and double
/// gold/exp dates, countFirstPurchase 0 to 1), saves, then calls the buying screen's *Success handler.
/// </summary>
public class InappController : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static, so every instance shares it. Both this and the extension provider must be set for
    /// IsInitialized to pass.
    /// </summary>
    public static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    /// <summary>
    /// Each product id is this prefix plus a suffix, and ProcessPurchase's switch matches it
    /// exactly, so the ids registered with the store must be the same strings.
    /// </summary>
    const string idPack = "com.mirorex.legend.guardians.";
    public const string kamadier = idPack + "kamadier";
    public const string shimon = idPack + "shimon";
    public const string azula = idPack + "azula";
    public const string starterPack = idPack + "starter.pack";
    public const string bigMonthly = idPack + "big.monthly";
    public const string smallMonthly = idPack + "small.monthly";
    public const string doublePack = idPack + "double.pack";
    public const string doubleGold = idPack + "double.gold";
    public const string doubleExp = idPack + "double.exp";
    public const string bundle1 = idPack + "bundle1";
    public const string bundle2 = idPack + "bundle2";
    public const string bundleSoulGuardian = idPack + "bundle.soulguardian";
    public const string eventMonthly1 = idPack + "event.monthly1";
    public const string eventMonthly2 = idPack + "event.monthly2";
    public const string eventMonthly3 = idPack + "event.monthly3";
    public const string eventMonthly4 = idPack + "event.monthly4";
    public const string eventMonthly5 = idPack + "event.monthly5";

    /// <summary>The hero packs: one-time, so they are non-consumable and come back on a restore.</summary>
    static readonly string[] nonConsumables = { kamadier, shimon, azula };
    /// <summary>
    /// Consumables can be bought again and again, and each purchase runs its ProcessPurchase case
    /// once more.
    /// </summary>
    static readonly string[] consumables = { starterPack, bigMonthly, smallMonthly, doublePack, doubleGold, doubleExp, bundle1, bundle2, bundleSoulGuardian, eventMonthly1, eventMonthly2, eventMonthly3, eventMonthly4, eventMonthly5 };

    void Awake()
    {
        // Kept across scene loads so the store's callbacks still reach a live listener after the
        // Loading scene is gone.
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        // The static controller is set only in OnInitialized. An instance made after a successful
        // init skips this, and one made after a failed init tries again.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (string id in nonConsumables)
            builder.AddProduct(id, ProductType.NonConsumable);
        foreach (string id in consumables)
            builder.AddProduct(id, ProductType.Consumable);
        // The answer comes later, in OnInitialized or OnInitializeFailed on this object. Until
        // then Buy and RestorePurchases only log and return.
        UnityPurchasing.Initialize(this, builder);
    }

    public static bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public static void Buy(string productId)
    {
        if (!IsInitialized())
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
            return;
        }
        // A missing or unavailable product is logged and dropped, and the caller gets no result. A
        // started purchase reports back only through ProcessPurchase or OnPurchaseFailed.
        Product product = m_StoreController.products.WithID(productId);
        if (product != null && product.availableToPurchase)
        {
            Debug.Log("Purchasing product: " + productId);
            m_StoreController.InitiatePurchase(product);
        }
        else
        {
            Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
        }
    }

    public static void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }
        // Restore goes through the Apple extension and its callback only logs. Each restored
        // product arrives through ProcessPurchase like a new purchase.
        m_StoreExtensionProvider.GetExtension<IAppleExtensions>().RestoreTransactions(result =>
        {
            Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
        });
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Only logged: the controller stays null, so IsInitialized stays false until a later
        // InitializePurchasing succeeds.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // product may be null here, hence the null-conditional. No screen is told of the failure.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product?.definition.id, failureReason));
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        string id = args.purchasedProduct.definition.id;
        Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", id));
        // An id with no case grants nothing, but it still goes through the first-purchase flag,
        // the save and Complete below.
        switch (id)
        {
            case kamadier:
                // The arguments are hero index, coins, gems, stones and condition material: here
                // hero 7 with 10000, 300, 200 and 2. DailyRewards is told only on a first unlock.
                if (BuyHero(7, 10000, 300, 200, 2))
                    Each<DailyRewards>(d => d.BuyKamardierSuccess());
                // Not under the if: ShopBundle screens hear of it even when the hero was already
                // owned.
                Each<ShopBundle>(s => s.BuyKamardierSuccess());
                break;
            case shimon:
                if (BuyHero(13, 20000, 200, 300, 0))
                    Each<DailyRewards>(d => d.BuyShimonSuccess());
                break;
            case azula:
                if (BuyHero(14, 40000, 300, 500, 2))
                    Each<DailyRewards>(d => d.BuyAzulaSuccess());
                break;
            case starterPack:
                // Setting a _promoPack entry to 1 marks the pack as bought for the screens: index
                // 3 is the starter, 4 big monthly, 5 small monthly and 8 the level-up pack.
                GameManager._promoPack[3] = 1;
                AddCurrency(10000, 150, 200);
                GameManager.totalEnergy += 30;
                GameManager.totalTicket += 5;
                Each<DailyRewards>(d => d.BuySuccessStarter());
                break;
            case bigMonthly:
                GameManager._promoPack[4] = 1;
                // The purchase moment is stored as DateTime.ToBinary text, the same form as the
                // double gold and exp start times.
                GameManager._saveDayBigCard = DateTime.Now.ToBinary().ToString();
                AddCurrency(0, 500, 0);
                Each<DailyRewards>(d => d.BuySuccessMonthly());
                break;
            case smallMonthly:
                GameManager._promoPack[5] = 1;
                GameManager._saveDayMiniCard = DateTime.Now.ToBinary().ToString();
                AddCurrency(0, 300, 0);
                Each<DailyRewards>(d => d.BuySuccessMiniMonthly());
                break;
            case doublePack:
                // The level-up pack: three days of both double gold and double exp.
                GameManager._promoPack[8] = 1;
                AddDoubleGold();
                AddDoubleExp();
                Each<DailyRewards>(d => d.BuyPackageLevelUpSuccess());
                break;
            case doubleGold:
                AddDoubleGold();
                Each<ShopDoubleGoldExp>(s => s.BuyGoldSuccess());
                break;
            case doubleExp:
                AddDoubleExp();
                Each<ShopDoubleGoldExp>(s => s.BuyExpSuccess());
                break;
            case bundle1:
                for (int i = 0; i < 3; i++)
                    GameManager.MaterialUpgrade[i] += 20;
                Each<ShopBundle>(s => s.AfterBuyBundleMaterial(2));
                break;
            case bundle2:
                for (int i = 3; i < 6; i++)
                {
                    GameManager.MaterialUpgrade[i] += 20;
                    // Inside the loop, so the ingot event gains 20 for each of the three
                    // materials, 60 in all. bundle1's materials 0 to 2 do not count for it.
                    GameManager.progressCollectIngotEvent += 20;
                }
                AddCurrency(20000, 0, 0);
                Each<ShopBundle>(s => s.AfterBuyBundleMaterial(3));
                break;
            case bundleSoulGuardian:
                GameManager.totalAncientToken += 100;
                // Every fragment entry gains 15, whatever the array's length.
                for (int i = 0; i < GameManager.MaterialFragment.Length; i++)
                    GameManager.MaterialFragment[i] += 15;
                Each<ShopBundleHero>(s => s.BuySuccessBundleSoulGuardian());
                break;
            case eventMonthly1:
                // The five event packs differ only in amounts. For example, eventMonthly3 gives
                // 500 gems and 20 of each ingot, which is 60 ingot event progress.
                BuyMonthPack(100, 5);
                break;
            case eventMonthly2:
                BuyMonthPack(300, 10);
                break;
            case eventMonthly3:
                BuyMonthPack(500, 20);
                break;
            case eventMonthly4:
                BuyMonthPack(1000, 40);
                break;
            case eventMonthly5:
                BuyMonthPack(2000, 80);
                break;
        }
        // Only 0 becomes 1; any other value is left as it is.
        if (GameManager.countFirstPurchase == 0)
        {
            GameManager.countFirstPurchase = 1;
        }
        // Saved before returning Complete, because Complete tells the store the purchase is
        // finished and it will not be delivered again, so the grants must already be stored.
        GameManager.SaveGame();
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>Unlocks the hero with the pack's coins, gems, stones and condition material; a restore of an owned hero gives nothing again.</summary>
    static bool BuyHero(int idHero, int coin, int gem, int stone, int material)
    {
        // A level above 0 means owned, which is the case a restore brings. Then nothing is granted
        // and the caller skips its DailyRewards call.
        if (GameManager.levelHero[idHero] > 0)
        {
            return false;
        }
        GameManager.levelHero[idHero] = 1;
        AddCurrency(coin, gem, stone);
        // Only condition material 1 gains; shimon's 0 adds nothing.
        GameManager.MaterialCondition[1] += material;
        return true;
    }

    /// <summary>A month event pack: gems and that many of each ingot (upgrade materials 3 to 5, which count for the ingot event), shown on the open event screen.</summary>
    static void BuyMonthPack(int gem, int ingot)
    {
        AddCurrency(0, gem, 0);
        // Upgrade materials 3, 4 and 5 each gain ingot, and the event progress gains it three
        // times: eventMonthly1's 100 gems and 5 ingots give 15 progress.
        for (int i = 3; i < 6; i++)
        {
            GameManager.MaterialUpgrade[i] += ingot;
            GameManager.progressCollectIngotEvent += ingot;
        }
        // The ids and amounts pair by position, and only open SystemEventController screens show
        // them.
        Each<SystemEventController>(s => s.ShowNotificeRewardMulti(new[] { 1, 103, 104, 105 }, new[] { gem, ingot, ingot, ingot }));
    }

    static void AddCurrency(int coin, int gem, int stone)
    {
        GameManager.totalCoin += coin;
        GameManager.totalGem += gem;
        GameManager.totalStone += stone;
        // Each currency is logged even when its amount is 0, so bigMonthly's gems-only grant still
        // makes three logs.
        GameManager.LogEarnCurrency("Inapp", "Coin", coin);
        GameManager.LogEarnCurrency("Inapp", "Gem", gem);
        GameManager.LogEarnCurrency("Inapp", "Stone", stone);
    }

    /// <summary>Three more days of double gold: added to the days left, or from now when none are left.</summary>
    static void AddDoubleGold()
    {
        // With 2 days left the old start is kept and the count becomes 5. At 0 the start moves to
        // now and the count becomes 3.
        if (GameManager._saveDayDoubleGold == 0)
        {
            GameManager._saveTimeDoubleGold = DateTime.Now.ToBinary().ToString();
        }
        GameManager._saveDayDoubleGold += 3;
    }

    static void AddDoubleExp()
    {
        // Same rule as double gold: at 0 days a fresh three-day period starts now, while 1 day
        // left grows to 4 and the start is kept.
        if (GameManager._saveDayDoubleExp == 0)
        {
            GameManager._saveTimeDoubleExp = DateTime.Now.ToBinary().ToString();
        }
        GameManager._saveDayDoubleExp += 3;
    }

    /// <summary>Calls the success handler on each open screen of that kind.</summary>
    static void Each<T>(Action<T> success) where T : MonoBehaviour
    {
        // FindObjectsOfType finds active loaded objects only, so a closed screen is not told,
        // though the grant still stands.
        foreach (T screen in FindObjectsOfType<T>())
        {
            success(screen);
        }
    }
}
