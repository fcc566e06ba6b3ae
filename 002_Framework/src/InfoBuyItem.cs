/*
 * Shows a confirmation popup for one shop entry (itemRf), fills in its name, description, icon and
 * price, and on confirmation charges coins or gems and grants the goods. typeShop selects both the
 * display path and the reward: 0 to 2 are currencies, 3 is a piece of equipment added to the bag,
 * and 4 to 8 are material kinds. After a successful purchase, it raises mission events, marks the
 * entry sold out, asks the shop to refresh its buy buttons, and destroys itself.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using CodeStage.AntiCheat.ObscuredTypes;

public class InfoBuyItem : MonoBehaviour
{
    public ItemsRefresh itemRf;
    public SystemShopController _systemShop;
    public Image ImageOther;
    public Image ImagePrice;
    public Text textName;
    public Text textDes;
    public Text textDesOther;
    public Text textPrice;
    public Text textNumberOther;
    public Sprite[] spriteOther;
    public Sprite[] spritePrice;

    int countInBag;
    int[] idSubVN = { 0, 1, 4, 6, 2, 5, 7, 3 };
    string[] _nameTypeMaterial = { "Material", "MaterialUpgrade", "MaterialSpecial", "BlackPearl", "RaidTicket" };
    string[] _nameTypeResource = { "Coins", "SoulStone", "SoulEnergy" };
    string[] nameOther = { "Gold", "SoulStone", "SoulEnergy" };
    string[] Des = { "Damage","HP","Armor","CritRate","Speed","ResistMagic","Pene","Evasion","DamageSkill","Exp","Gold","CDSkill","CritDamage","EffectResist","BackStab","AttackSpeed" };
    private void OnEnable()
    {
        MasterAudio.PlaySound("UISFX", 1f, null, 0f, "openPaperScroll");
    }
    /// <summary>
    /// typeShop 3 gets no name, description or icon set here, only the price line.
    /// </summary>
    private void Start()
    {
        if (itemRf.typeShop < 3)
            SetOther();
        else
        {
            if (itemRf.typeShop != 3)
            {
                SetTextMaterial();
            }
        }

        textPrice.text = ScriptLocalization.Get("UIText/txt_AUI_Purchare") + " " + itemRf.valuePrice.ToString();
        // idPrice picks the price icon, and OnclickOk treats 0 as coins and 1 as gems.
        ImagePrice.sprite = spritePrice[itemRf.idPrice];

    }

    /// <summary>
    /// typeShop 4 to 8 maps to _nameTypeMaterial index 0 to 4, so it must stay in that range. Only
    /// 4 to 6 append "_" plus the material type to the keys, so typeShop 5 with type 2 reads
    /// "UIText/txt_MaterialUpgrade_2", while 7 and 8 use one key each.
    /// </summary>
    void SetTextMaterial()
    {
        textNumberOther.text = "x" + itemRf.numberShop.ToString();

        textName.text = ScriptLocalization.Get("UIText/txt_" + _nameTypeMaterial[itemRf.typeShop - 4] + (itemRf.typeShop <= 6 ? "_" + itemRf.type : string.Empty));
        textDes.text = ScriptLocalization.Get("InfoItem/Des_" + _nameTypeMaterial[itemRf.typeShop - 4] + (itemRf.typeShop <= 6 ? "_" + itemRf.type : string.Empty));
        textDesOther.text = ScriptLocalization.Get("InfoItem/UseTo_" + _nameTypeMaterial[itemRf.typeShop - 4] + (itemRf.typeShop <= 6 ? "_" + itemRf.type : string.Empty));

        ImageOther.transform.localScale = new Vector3(1, 1, 1);

        // Each kind offsets its type into one sprite number range. For example, typeShop 6 with
        // type 3 loads "ImageMaterial/Material1003", and types 7 and 8 use the fixed numbers 2001
        // and 1011.
        if (itemRf.typeShop == 4)
            SetImageMaterial(itemRf.type);
        else if (itemRf.typeShop == 5)
            SetImageMaterial(itemRf.type + 100);
        else if (itemRf.typeShop == 6)
            SetImageMaterial(itemRf.type + 1000);
        else if (itemRf.typeShop == 7)
            SetImageMaterial(2001);
        else if (itemRf.typeShop == 8)
            SetImageMaterial(1011);

        ImageOther.SetNativeSize();
    }
    void SetImageMaterial(int _typeMat)
    {
        ImageOther.sprite = Resources.Load<Sprite>("ImageMaterial/Material" + _typeMat);
    }
    /// <summary>
    /// typeShop 0 to 2 indexes nameOther, _nameTypeResource and spriteOther alike. The half scale
    /// is set before SetNativeSize, so the icon keeps its sprite's pixel size but is drawn at half
    /// that.
    /// </summary>
    void SetOther()
    {
        textName.text = ScriptLocalization.Get("UIText/txt_" + nameOther[itemRf.typeShop]);
        textNumberOther.text = "x" + itemRf.numberShop.ToString();

        textDes.text = ScriptLocalization.Get("InfoItem/Des_" + _nameTypeResource[itemRf.typeShop]);
        textDesOther.text = ScriptLocalization.Get("InfoItem/UseTo_" + _nameTypeResource[itemRf.typeShop]);

        ImageOther.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        ImageOther.sprite = spriteOther[itemRf.typeShop];
        ImageOther.SetNativeSize();
    }

    public void OnclickOk()
    {
        // Price ids other than 0 and 1 fall through with no charge and no reward. When the player
        // cannot afford the item, the shop shows notice 6 for coins or notice 13 for gems.
        switch (itemRf.idPrice)
        {
            case 0:
                if (GameManager.totalCoin >= itemRf.valuePrice)
                {
                    GameManager.totalCoin -= itemRf.valuePrice;
                    GameManager.LogSpendCurrency("BuyItemShop","Coin", itemRf.valuePrice);
                    AfterBuySuccess();
                }
                else
                    _systemShop.ShowNotifice(6, 0);
                break;
            case 1:
                if (GameManager.totalGem >= itemRf.valuePrice)
                {
                    GameManager.totalGem -= itemRf.valuePrice;
                    // Gems spent here also count toward the spend-gem event progress.
                    GameManager.progressSpendGemEvent += itemRf.valuePrice;
                    GameManager.LogSpendCurrency("BuyItemShop","Gem", itemRf.valuePrice);
                    AfterBuySuccess();
                }
                else
                    _systemShop.ShowNotifice(13, 0);
                break;
        }
    }

    /// <summary>
    /// Grants numberShop of the chosen resource, indexing the material arrays by itemRf.type. Coins
    /// and stone also log the earning and raise their own mission ids (51 and 53), while energy and
    /// materials only change the totals.
    /// </summary>
    void AfterBuySuccess()
    {
        if (itemRf.typeShop == 0)
        {
            GameManager.totalCoin += itemRf.numberShop;
            GameManager.LogEarnCurrency("BuyInShop","Coin",itemRf.numberShop);
            EventManager.TriggerEvent("MissionSystem", 51, itemRf.numberShop);
        }
        else if (itemRf.typeShop == 1)
        {
            GameManager.totalStone += itemRf.numberShop;
            GameManager.LogEarnCurrency("BuyInShop","Stone",itemRf.numberShop);
            EventManager.TriggerEvent("MissionSystem", 53, itemRf.numberShop);
        }
        else if (itemRf.typeShop == 2)
        {
            GameManager.totalEnergy += itemRf.numberShop;
        }
        else if (itemRf.typeShop == 3)
        {
            AddItemToList();
        }
        else if (itemRf.typeShop == 4)
            GameManager.NumberMaterial[itemRf.type] += itemRf.numberShop;
        else if (itemRf.typeShop == 5)
        {
            GameManager.MaterialUpgrade[itemRf.type] += itemRf.numberShop;
            // Only upgrade materials with type 3 or higher add to the ingot event progress.
            if (itemRf.type >= 3)
                // [Sự kiện] : Tích lũy x thỏi vàng
                GameManager.progressCollectIngotEvent += itemRf.numberShop;
        }
        else if (itemRf.typeShop == 6)
            GameManager.MaterialCondition[itemRf.type] += itemRf.numberShop;
        else if (itemRf.typeShop == 7)
            GameManager.totalBlackPearl += itemRf.numberShop;
        else if (itemRf.typeShop == 8)
            GameManager.totalTicketRaid += itemRf.numberShop;

        checkMission();

        // soldOut is set before CheckBtnBuy so the shop sees the entry as bought when it refreshes
        // its buttons.
        itemRf.soldOut = 1;
        _systemShop.CheckBtnBuy();
        MasterAudio.PlaySound("UISFX", 1f, null, 0f, "closePaperScroll");
        Destroy(this.gameObject);
    }

    void checkMission()
    {
        EventManager.TriggerEvent("MissionSystem", 67, 1); // [Nhiệm vụ]: hàng ngày, mua từ cửa hàng x lần
        EventManager.TriggerEvent("MissionSystem", 1003, 1); // [Nhiệm vụ]: cửa hàng, mua hàng x lần
    }
    public void OnclickNo()
    {
        MasterAudio.PlaySound("UISFX", 1f, null, 0f, "closePaperScroll");
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Entries whose isUse is -1 are counted against totalSlotBag. With 50 slots and 50 such
    /// entries, the shop shows notice 14 and no item is created.
    /// </summary>
    public void AddItemToList()
    {
        countInBag = 0;
        for (int i = 0; i < DataController.ItemBags.Count; i++)
        {
            if (DataController.ItemBags[i].isUse == -1)
                countInBag++;
        }
        if (countInBag < GameManager.totalSlotBag)
        {
            // The new item takes GameManager.countList as its id and the current bag count as its
            // position. countList then goes up by one, so the next item created gets a different
            // id.
            ItemController createItem = ItemController.Create(GameManager.countList, itemRf.type, itemRf.levelID, itemRf.colour, itemRf.heroID, 0,
                itemRf.requied, -1, DataController.ItemBags.Count, itemRf.nameImage,
                itemRf.HP, itemRf.ATK, itemRf.Armor, itemRf.AntiMagic, itemRf.Speed, itemRf.AtkSpeed, itemRf.Dodge, itemRf.Crit, itemRf.CritDamage,
                itemRf.subHP, itemRf.subATK, itemRf.subArmor, itemRf.subAntiMagic, itemRf.subSpeed, itemRf.subAtkSpeed, itemRf.subDodge, itemRf.subCrit,
                "0", "0", "0", "0",
                "0", "0", "0", "0",
                itemRf.priceUp, itemRf.priceUpGem, 30, itemRf.idSubStat, itemRf.idSubStat2,
                itemRf.idSpecial, itemRf.percentSpecial, "0", "0", 0, 0, 0,0);
            DataController.ItemBags.Add(createItem);
            GameManager.countList += 1;
        }
        else
        {
            _systemShop.ShowNotifice(14, 0);
        }
    }
}
