/*
 * Shows an info dialog for one material or equipment piece. It creates an icon prefab from
 * Resources under this object, fills the name and description texts from localization keys, and
 * passes the id, count and clickable flag to the icon's IconMaterial. Ids below 1000 or from 3000
 * up use keys and prefabs built from the id itself. Ids from 1000 to 2999 index three parallel
 * arrays of equipment keys and sprite names at idMat - 1000. ShowDialogItemShow reaches the same
 * arrays by sprite name instead of by id, and CloseDialog removes the whole dialog.
 */
using UnityEngine.UI;
using UnityEngine;
using I2.Loc;

public class DialogInfoMaterial : MonoBehaviour
{

    /// <summary>
    /// Receives the localized name; the description goes to _desMatTxt.
    /// </summary>
    public Text _nameMatTxt;
    public Text _desMatTxt;

    /// <summary>
    /// key tên bản địa hóa của trang bị
    /// </summary>
    private string[] keyNameEquipment = new string[] { "Weapon_0_name_1" , "Weapon_0_name_2" , "Weapon_0_name_3" , "Weapon_0_name_4", //4 vũ kì
        "Weapon_1_name_1","Weapon_1_name_2","Weapon_1_name_3","Weapon_1_name_4","Weapon_2_name_1","Weapon_2_name_2",
        "Weapon_2_name_3","Weapon_2_name_4","Weapon_3_name_1","Weapon_3_name_2","Weapon_3_name_3","Weapon_3_name_4",
        "Weapon_4_name_1","Weapon_4_name_2","Weapon_4_name_3","Weapon_4_name_4","Weapon_5_name_1","Weapon_5_name_2",
        "Weapon_5_name_3","Weapon_5_name_4","Weapon_6_name_1","Weapon_6_name_2","Weapon_6_name_3","Weapon_6_name_4",//7 huyền thoại
        "Set1_Name","Set1_Name","Set1_Name","Set1_Name","Set1_Name","Set1_Name",//set 1
        "Set2_Name","Set2_Name","Set2_Name","Set2_Name","Set2_Name","Set2_Name",//set 2
        "Set3_Name","Set3_Name","Set3_Name","Set3_Name","Set3_Name","Set3_Name",//set 3
        "Set4_Name","Set4_Name","Set4_Name","Set4_Name","Set4_Name","Set4_Name",//set 4
        "Set5_Name","Set5_Name","Set5_Name","Set5_Name","Set5_Name","Set5_Name",//set 5
        "Set6_Name","Set6_Name","Set6_Name","Set6_Name","Set6_Name","Set6_Name",//set 6
        "Set7_Name","Set7_Name","Set7_Name","Set7_Name","Set7_Name","Set7_Name",//set 7
        "Set8_Name","Set8_Name","Set8_Name","Set8_Name","Set8_Name","Set8_Name",//set 8
        "Set9_Name","Set9_Name","Set9_Name","Set9_Name","Set9_Name","Set9_Name",//set 9
        "Set10_Name","Set10_Name","Set10_Name","Set10_Name","Set10_Name","Set10_Name",//set 10
        "Set11_Name","Set11_Name","Set11_Name","Set11_Name","Set11_Name","Set11_Name",//set 11
        "Set12_Name","Set12_Name","Set12_Name","Set12_Name","Set12_Name","Set12_Name",//set 12
        "Set13_Name","Set13_Name","Set13_Name","Set13_Name","Set13_Name","Set13_Name",//set 13
    };
    /// <summary>
    /// Description keys, parallel to keyNameEquipment: 28 weapon keys in groups of four, then 13
    /// sets of six in the order Ring, Cloak, Body, Shoes, Gloves, Helmet. That makes 106 entries,
    /// so one index means the same piece in all three arrays.
    /// </summary>
    private string[] keyDesEquipment = new string[]
    {
        "Weapon_0_des_1","Weapon_0_des_2","Weapon_0_des_3","Weapon_0_des_4", "Weapon_1_des_1","Weapon_1_des_2","Weapon_1_des_3","Weapon_1_des_4",
        "Weapon_2_des_1","Weapon_2_des_2","Weapon_2_des_3","Weapon_2_des_4", "Weapon_3_des_1","Weapon_3_des_2","Weapon_3_des_3","Weapon_3_des_4",
        "Weapon_4_des_1","Weapon_4_des_2","Weapon_4_des_3","Weapon_4_des_4", "Weapon_5_des_1","Weapon_5_des_2","Weapon_5_des_3","Weapon_5_des_4", 
        "Weapon_6_des_1","Weapon_6_des_2","Weapon_6_des_3","Weapon_6_des_4","Set1_Ring","Set1_Cloak","Set1_Body","Set1_Shoes","Set1_Gloves","Set1_Helmet",
        "Set2_Ring","Set2_Cloak","Set2_Body","Set2_Shoes","Set2_Gloves","Set2_Helmet","Set3_Ring","Set3_Cloak","Set3_Body","Set3_Shoes","Set3_Gloves","Set3_Helmet",
        "Set4_Ring","Set4_Cloak","Set4_Body","Set4_Shoes","Set4_Gloves","Set4_Helmet","Set5_Ring","Set5_Cloak","Set5_Body","Set5_Shoes","Set5_Gloves","Set5_Helmet",
        "Set6_Ring","Set6_Cloak","Set6_Body","Set6_Shoes","Set6_Gloves","Set6_Helmet","Set7_Ring","Set7_Cloak","Set7_Body","Set7_Shoes","Set7_Gloves","Set7_Helmet",
        "Set8_Ring","Set8_Cloak","Set8_Body","Set8_Shoes","Set8_Gloves","Set8_Helmet","Set9_Ring","Set9_Cloak","Set9_Body","Set9_Shoes","Set9_Gloves","Set9_Helmet",
        "Set10_Ring","Set10_Cloak","Set10_Body","Set10_Shoes","Set10_Gloves","Set10_Helmet","Set11_Ring","Set11_Cloak","Set11_Body","Set11_Shoes","Set11_Gloves","Set11_Helmet",
        "Set12_Ring","Set12_Cloak","Set12_Body","Set12_Shoes","Set12_Gloves","Set12_Helmet","Set13_Ring","Set13_Cloak","Set13_Body","Set13_Shoes","Set13_Gloves","Set13_Helmet"
    };

    /// <summary>
    /// Sprite names under ImageItem, in the same order and count as the key arrays. For example,
    /// idMat 1030 gives index 30, the third entry of the first set: name key Set1_Name, description
    /// key Set1_Body, sprite WandererArmor. indexOf searches this array to turn a sprite name back
    /// into that shared index.
    /// </summary>
    private string[] nameIconEquipment = new string[] 
    {
        "WpDragonWing","WpMorningGlory","WpWasp","WpHitandRun", 
        "WpDragonClaw","WpNightmareEdge","WpLegacyofGrace","WpGuardianofAshes", 
        "WpDragonScale","WpEdgeofDarkness",    "WpVictorWhisper",    "WpEmeraldStone", 
        "WpDragonEye","WpIceHeart",    "WpHopeEnd",    "WpGiftofUnholyBlight", 
        "WpWorldSlayer",    "WpCreasentMoon",    "WpRavenWing",    "WpWarAxe", 
        "WpMonsterHunter",    "WpBlackDeath",    "WpSabertooth",    "WpSoulSmasher", 
        "WpShadowfang","WpGodslayer", "WpDoombringer", "WpSilverlight","WandererRing","WandererCloak","WandererArmor","WandererShoes",
        "WandererGloves","WandererHat", "SentryRing","SentryCloak","SentryArmor","SentryShoes","SentryGloves","SentryHat","HunterRing",      
        "HunterCloak","HunterArmor","HunterShoes","HunterGloves","HunterHat",
        "FieryFelineRing","FieryFelineCloak","FieryFelineArmor","FieryFelineShoes","FieryFelineGloves","FieryFelineHat","ApprenticeWizardRing",
        "ApprenticeWizardCloak","ApprenticeWizardArmor","ApprenticeWizardShoes","ApprenticeWizardGloves","ApprenticeWizardHat","CloverRing",
        "CloverCloak","CloverArmor","CloverShoes","CloverGloves","CloverHat","DemonBloodRing","DemonBloodCloak","DemonBloodArmor","DemonBloodShoes",
        "DemonBloodGloves","DemonBloodHat","GreenBeetleRing","GreenBeetleCloak","GreenBeetleArmor","GreenBeetleShoes","GreenBeetleGloves",
        "GreenBeetleHat","FrozenPrinceRing","FrozenPrinceCloak","FrozenPrinceArmor","FrozenPrinceShoes","FrozenPrinceGloves","FrozenPrinceHat",
        "LavaStoneRing","LavaStoneCloak","LavaStoneArmor","LavaStoneShoes","LavaStoneGloves","LavaStoneHat","PhoenixRebirthRing",
        "PhoenixRebirthCloak","PhoenixRebirthArmor","PhoenixRebirthShoe","PhoenixRebirthGloves","PhoenixRebirthHat","ImmortalKingRing",
        "ImmortalKingCloak","ImmortalKingArmor","ImmortalKingShoes","ImmortalKingGloves","ImmortalKingHat","ShadowBaneRing","ShadowBaneCloak",
        "ShadowBaneArmor","ShadowBaneShoes","ShadowBaneGloves","ShadowBaneHat"
    };
    /// <summary>
    /// Picks the branch by the idMat range, builds the icon, then fills the texts. count and
    /// isClickable go unchanged to IconMaterial.SetInfo. Each call adds a new icon child, and
    /// nothing here removes an earlier one.
    /// </summary>
    public void ShowDialog(int idMat , int count = 0, bool isClickable = false)
    {
        // Non-equipment ids use the keys InfoMaterial/info_mat_<id> and info_des_mat_<id> and the
        // prefab _MaterialShow/icon<id>.
        if (idMat < 1000 || idMat >=3000)
        {
            // Ids 500 to 599 share the icon500 prefab. For example, 512 loads icon500 and gets its
            // hero sprite below.
            GameObject icon = Instantiate(Resources.Load("_MaterialShow/icon"+ (idMat >=500 && idMat<600?500:idMat))) as GameObject;
            _nameMatTxt.text = ScriptLocalization.Get("InfoMaterial/info_mat_" + idMat);
            _desMatTxt.text = ScriptLocalization.Get("InfoMaterial/info_des_mat_" + idMat);


            // Hero ids swap the nested image sprite to IconHero/iconHero-<idMat - 500>, so 512
            // gives iconHero-12. The prefab must have that Image at child 0 of child 0.
            if (idMat >= 500 && idMat < 600)
            {
                /// cập nhật ảnh hiển thị thành hero
                icon.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("IconHero/iconHero-" + (idMat - 500));
            }

            // SetParent keeps the world transform by default, so the local scale is reset to one
            // afterwards and the icon is placed at a fixed anchored offset inside the dialog.
            icon.transform.SetParent(transform);
            icon.transform.localScale = Vector3.one;
            icon.GetComponent<RectTransform>().anchoredPosition = new Vector2(-200, 80);

            icon.GetComponent<IconMaterial>().SetInfo(idMat,count,isClickable);
        }
        else 
        {
            // Equipment ids use index idMat - 1000 into the three parallel arrays. They hold 106
            // entries, so only ids 1000 to 1105 resolve.
            GameObject icon = Instantiate(Resources.Load("_MaterialShow/icon1000")) as GameObject;
            _nameMatTxt.text = ScriptLocalization.Get("InfoItem/" +keyNameEquipment[idMat - 1000] );
            _desMatTxt.text = ScriptLocalization.Get("InfoItem/" +keyDesEquipment[idMat - 1000]);

            // Equipment icons set the sprite on child 0 directly, one level shallower than the
            // hero branch.
            icon.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("ImageItem/"+ nameIconEquipment[idMat - 1000]);

            icon.transform.SetParent(transform);
            icon.transform.localScale = Vector3.one;
            icon.GetComponent<RectTransform>().anchoredPosition = new Vector2(-200, 80);

            icon.GetComponent<IconMaterial>().SetInfo(idMat, count,isClickable);

        }

    }
    /// <summary>
    /// Shows the equipment dialog from a sprite name. indexOf maps the name to the shared array
    /// index i, which picks the name and description keys, and i is also what SetInfo receives.
    /// </summary>
    public void ShowDialogItemShow(string nameImage, int count , bool isClickable)
    {
        int i = indexOf(nameImage);
        Debug.Log(i);
        GameObject icon = Instantiate(Resources.Load("_MaterialShow/icon1000")) as GameObject;
        _nameMatTxt.text = ScriptLocalization.Get("InfoItem/" + keyNameEquipment[i]);
        _desMatTxt.text = ScriptLocalization.Get("InfoItem/" + keyDesEquipment[i]);

        // The sprite is loaded from nameImage itself rather than from the array entry at i.
        icon.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("ImageItem/" + nameImage);

        icon.transform.SetParent(transform);
        icon.transform.localScale = Vector3.one;
        icon.GetComponent<RectTransform>().anchoredPosition = new Vector2(-200, 80);

        icon.GetComponent<IconMaterial>().SetInfo(i, count, isClickable);
    }

    /// <summary>
    /// Linear search over nameIconEquipment, e.g. "WpWasp" gives 2. It returns 0 when no name
    /// matches. The loop never stops early, so with duplicates the last match wins.
    /// </summary>
    private int indexOf(string nameImage) 
    {
        int i=0;
        for (int j=0;j< nameIconEquipment.Length;j++) 
        {
            if (nameIconEquipment[j] == nameImage) 
            {
                i = j;
            }
        }
        return i;
    }
    /// <summary>
    /// Destroys the dialog object, and with it the icons ShowDialog created as its children.
    /// </summary>
    public void CloseDialog()
    {
        Destroy(gameObject);
    }
}
