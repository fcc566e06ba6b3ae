/*
 * Shows an info panel for a chest picked by index and sells it in lots of one or ten for gems, or,
 * for chest 7, a single one for 5000 stone. OnclickOpenChest stores the index in idChest, which
 * every later buy handler reads, so it has to run first. Each buy handler hides the panel and
 * checks the balance and the bag through checkCountItem. It then deducts and logs the cost, sets
 * numberBuy and calls OpenChest, which hands both values to a spawned OpenChest prefab.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class ShopChest : MonoBehaviour
{
    public GameObject InfoChest;
    public GameObject btnOneTen;
    public GameObject btnRedItem;
    public Text nameChest;
    public Text textPriceChestOne;
    public Text textPriceChestTen;
    public Text DesChest;
    public Text BonusChest;
    public Spine.Unity.SkeletonGraphic _skeletonChest;
    private int idChest = 0;
    /// <summary>
    /// Both price tables are indexed by idChest, so chest ids run 0 to 8; for example, chest 1
    /// costs 20 gems for one and 180 for ten.
    /// </summary>
    ObscuredInt[] priceChestOne = { 0, 20, 40, 80, 120, 160, 200, 10000, 300 };
    ObscuredInt[] priceChestTen = { 0, 180, 360, 720, 1080, 1440, 1800, 10000, 2700 };
    public SystemShopController _ShopCon;
    private int numberBuy = 0;

    public void OnclickOpenChest(int id)
    {
        idChest = id;
        InfoChest.SetActive(true);
        SetInfoBoardChest();
    }
    private void SetInfoBoardChest()
    {
        // Localization keys are built by appending the id, so chest 3 reads
        // UIText/txt_AUI_nameChest_3.
        nameChest.text = I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_nameChest_" + idChest);
        // Chest 7 swaps the one/ten gem buttons for the red-item button and leaves the price
        // labels as they were.
        if (idChest != 7)
        {
            btnOneTen.SetActive(true);
            btnRedItem.SetActive(false);
            textPriceChestOne.text = priceChestOne[idChest].ToString();
            textPriceChestTen.text = priceChestTen[idChest].ToString();
        }
        else
        {
            btnOneTen.SetActive(false);
            btnRedItem.SetActive(true);
        }
        SetAnimationIdle();
        DesChest.text = I2.Loc.ScriptLocalization.Get("UIText/txt_Chest_" + idChest);
        BonusChest.text = I2.Loc.ScriptLocalization.Get("UIText/txt_BonusChest_" + idChest);
    }
    private void SetAnimationIdle()
    {
        // Idle clip names carry the same id suffix, for example close3, and are played looping.
        SetAnim("close" + idChest, true);
    }
    private void SetAnim(string name, bool loop)
    {
        // Track 0 is replaced only when a different clip is playing, so reopening the same chest
        // does not restart its idle loop.
        if (_skeletonChest.AnimationState.GetCurrent(0).animation.name != name)
            _skeletonChest.AnimationState.SetAnimation(0, name, loop);
    }
    public void OnclickClose()
    {
        DarkTonic.MasterAudio.MasterAudio.PlaySound("UISFX", 1f, null, 0f, "closePaperScroll", null, false, false);
        InfoChest.SetActive(false);
    }
    public void OnclickOpenOne()
    {
        // The panel is hidden before the checks, so it closes even when the purchase is refused.
        InfoChest.SetActive(false);
        if (GameManager.totalGem >= priceChestOne[idChest])
        {
            // checkCountItem returns true when the bag's items exceed max; with 30 slots and max 29
            // the bag is full only when all 30 are taken, so read the comparison before changing
            // it.
            if (!checkCountItem(GameManager.totalSlotBag - 1))
            {
                GameManager.totalGem -= priceChestOne[idChest];
                GameManager.LogSpendCurrency("BuyShopChest", "Gem", priceChestOne[idChest]);
                // Gem spending also counts toward progressSpendGemEvent; the stone purchase below
                // does not add to it.
                GameManager.progressSpendGemEvent += priceChestOne[idChest];
                numberBuy = 1;
                OpenChest();
            }
            else _ShopCon.ShowNotifice(7, 0);
        }
        else _ShopCon.ShowNotifice(13, 0);
    }
    public void OnclickOpenTen()
    {
        InfoChest.SetActive(false);
        if (GameManager.totalGem >= priceChestTen[idChest])
        {
            // With 30 bag slots this passes max 20, so the ten-buy is refused once more than 20
            // ItemBags entries have isUse equal to -1.
            if (!checkCountItem(GameManager.totalSlotBag - 10))
            {
                GameManager.totalGem -= priceChestTen[idChest];
                GameManager.LogSpendCurrency("BuyShopChest", "Gem", priceChestTen[idChest]);
                GameManager.progressSpendGemEvent += priceChestTen[idChest];
                numberBuy = 10;
                OpenChest();
            }
            else _ShopCon.ShowNotifice(7, 0);
        }
        else _ShopCon.ShowNotifice(13, 0);
    }
    void OpenChest()
    {
        // The new OpenChest receives idChest and numberBuy before SetChild attaches it to the
        // shop.
        GameObject opener = Instantiate(Resources.Load("SelectMap/OpenChest")) as GameObject;
        OpenChest _open = opener.GetComponent<OpenChest>();
        _open.idChest = idChest;
        _open.numberBuy = numberBuy;
        _ShopCon.SetChild(opener);
        // Both mission events add 1 per purchase, even when numberBuy is 10.
        EventManager.TriggerEvent("MissionSystem", 46, 1);
        EventManager.TriggerEvent("MissionSystem", 1002, 1);
    }
    bool checkCountItem(int max)
    {
        bool check = false;
        int _count = 0;
        int i;
        // Only ItemBags entries whose isUse is -1 are counted; entries with any other value are
        // ignored.
        for (i = 0; i < DataController.ItemBags.Count; i++)
        {
            if (DataController.ItemBags[i].isUse == -1)
            {
                _count++;
            }
        }
        // The comparison is strict, so a count equal to max still returns false and the purchase
        // goes ahead.
        if (_count > max) check = true;
        return check;
    }
    public void OnclickOpenRedItem()
    {
        InfoChest.SetActive(false);
        // The stone cost appears as the literal 5000 in the check, the deduction and the log, so a
        // change has to touch all three.
        if (GameManager.totalStone >= 5000)
        {
            if (!checkCountItem(GameManager.totalSlotBag - 1))
            {
                GameManager.totalStone -= 5000;
                GameManager.LogSpendCurrency("BuyEgg", "Stone", 5000);
                numberBuy = 1;
                OpenChest();
            }
            else _ShopCon.ShowNotifice(7, 0);
        }
        else _ShopCon.ShowNotifice(9, 0);
    }
}
