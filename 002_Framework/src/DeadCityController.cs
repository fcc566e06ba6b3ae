/*
 * Runs a daily-dungeon selection panel. On start it slides three panel edges in, shows the
 * remaining key count and selects the first difficulty. Picking a difficulty (gated by team level)
 * or a weekday recomputes which bonus materials appear and how many, loading material sprites from
 * Resources with a numeric offset that depends on difficulty. Starting spends one key and loads
 * the "Loading" scene only when a battle slot holds a hero; otherwise it opens hero picking.
 * Popups are parented under pointParent, and the Noti field keeps at most one notice alive.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.UI;
public class DeadCityController : MonoBehaviour
{
    public GameObject systemHero;
    public Text TextKey;
    public RectTransform left, right, top;
    public Image[] btnNormalHardHell, imageBgDay, imageMaterial;
    public GameObject[] bonusMaterial;
    public Text[] _textNumberMaterial;
    public Sprite[] spriteBtn, spriteBtnDay;
    public Material _Gray;
    public Transform pointParent;
    public MainController _Main;
    public PickHero _pickHero;

    /// <summary>
    /// dayofWeek is 0 to 6 with Sunday as 0; total of 3 means every bonus material is shown; idDay
    /// indexes the highlighted day background, and number is the displayed material count.
    /// </summary>
    int dayofWeek, total, number, idmaterial, idDay;
    GameObject Noti;
    void Start()
    {
        // DateTime's DayOfWeek casts Sunday to 0 through Saturday to 6, which is the range
        // SetBonusFollowDay switches on.
        dayofWeek = (int)DateTime.Now.DayOfWeek;
        AnimWhenStart();
        SetText();
        // Id 0 never hits a level gate, so the panel always opens in mode 0 with its bonus
        // computed.
        OnclickBtnNormalHardHell(0);
    }
    void SetBonus()
    {
        SetBonusFollowDay(dayofWeek);
    }
    void SetBonusFollowDay(int _dayWeek)
    {
        // Monday to Saturday cycle idmaterial 0,1,2,0,1,2, while idDay shifts so Monday is 0 and
        // Sunday is 6; for example Thursday (4) gives material 0 and highlights day 3. Sunday sets
        // total to 3 and leaves idmaterial as it was.
        switch (_dayWeek)
        {
            case 0:
                total = 3;
                idDay = 6;
                break;
            case 1:
                total = 1;
                idmaterial = 0;
                idDay = 0;
                break;
            case 2:
                total = 1;
                idmaterial = 1;
                idDay = 1;
                break;
            case 3:
                total = 1;
                idmaterial = 2;
                idDay = 2;
                break;
            case 4:
                total = 1;
                idmaterial = 0;
                idDay = 3;
                break;
            case 5:
                total = 1;
                idmaterial = 1;
                idDay = 4;
                break;
            case 6:
                total = 1;
                idmaterial = 2;
                idDay = 5;
                break;
        }
        // A mode outside 0 to 2 leaves number and the sprites from the previous call unchanged.
        switch ((int)GameManager.key_EasyHardHelllOtherMode)
        {
            case 0:
                number = 4;
                for (int i = 0; i < imageMaterial.Length; i++)
                {
                    // Modes 0 and 1 load Material100 upward by slot index; mode 2 loads from
                    // Material103, matching the +103 offset used by OnclickInfo, so slot 1 in mode
                    // 2 shows Material104.
                    Sprite _sprite = Resources.Load<Sprite>("ImageMaterial/" + "Material" + (100 + i));
                    imageMaterial[i].sprite = _sprite;
                    imageMaterial[i].SetNativeSize();
                }
                break;
            case 1:
                number = 7;
                for (int i = 0; i < imageMaterial.Length; i++)
                {
                    Sprite _sprite = Resources.Load<Sprite>("ImageMaterial/" + "Material" + (100 + i));
                    imageMaterial[i].sprite = _sprite;
                    imageMaterial[i].SetNativeSize();
                }
                break;
            case 2:
                number = 5;
                for (int i = 0; i < imageMaterial.Length; i++)
                {
                    Sprite _sprite = Resources.Load<Sprite>("ImageMaterial/" + "Material" + (103 + i));
                    imageMaterial[i].sprite = _sprite;
                    imageMaterial[i].SetNativeSize();
                }
                break;
        }

        // spriteBtnDay[0] marks the active day and spriteBtnDay[1] every other day.
        for (int i = 0; i < imageBgDay.Length; i++)
        {
            if (i == idDay)
            {
                imageBgDay[i].sprite = spriteBtnDay[0];
            }
            else
            {
                imageBgDay[i].sprite = spriteBtnDay[1];
            }
        }
        for (int i = 0; i < bonusMaterial.Length; i++)
        {
            // On a weekday only the day's material stays active, labelled for example "x7" in mode
            // 1; on Sunday all are shown with the same count.
            if (total < 3)
            {
                if (i == idmaterial)
                {
                    bonusMaterial[i].SetActive(true);
                    _textNumberMaterial[i].text ="x"+ number.ToString();
                }
                else
                {
                    bonusMaterial[i].SetActive(false);
                }
            }
            else
            {
                bonusMaterial[i].SetActive(true);
                _textNumberMaterial[i].text = "x"+number.ToString();
            }
        }
    }
    public void OnclickBtnNormalHardHell(int id)
    {
        // Mode 1 needs team level 25 and mode 2 needs 38; on failure a notice appears and the
        // current mode, bonus and button states remain as before.
        if(id ==1 && (int)GameManager.levelTeam <25)
        {
            ShowNotifice(30, 1);
            return;
        }else if (id == 2 && (int)GameManager.levelTeam < 38)
        {
            ShowNotifice(31, 1);
            return;
        }
        GameManager.key_EasyHardHelllOtherMode = id;
        SetBonus();
        for (int i = 0; i < btnNormalHardHell.Length; i++)
        {
            if (i == id)
            {
                // The selected button stops receiving raycasts, so clicking it again does nothing
                // until another mode is chosen.
                btnNormalHardHell[i].raycastTarget = false;
                btnNormalHardHell[i].sprite = spriteBtn[0];
            }
            else
            {
                btnNormalHardHell[i].raycastTarget = true;
                btnNormalHardHell[i].sprite = spriteBtn[1];
            }
        }
    }
    /// <summary>
    /// Overwrites dayofWeek, so later mode changes keep previewing this chosen weekday rather than
    /// today.
    /// </summary>
    public void OnclickBtnAllDay(int _day)
    {
        dayofWeek = _day;
        SetBonus();
    }
    void AnimWhenStart()
    {
        top.DOAnchorPosY(469f, 0.5f).SetEase(Ease.OutBack);
        left.DOAnchorPosX(-420f, 0.5f).SetEase(Ease.OutBack);
        right.DOAnchorPosX(520f, 0.5f).SetEase(Ease.OutBack);
    }
    void AnimEnd()
    {
        // The panel is destroyed only when the right-side tween completes, after 0.25 seconds.
        top.DOAnchorPosY(700, 0.25f).SetEase(Ease.InBack);
        left.DOAnchorPosX(-1600, 0.25f).SetEase(Ease.InBack);
        right.DOAnchorPosX(1600, 0.25f).SetEase(Ease.InBack).OnComplete(DestroyObject);
    }
    void DestroyObject()
    {
        Destroy(gameObject);
    }
    void SetText()
    {
        TextKey.text = GameManager.key_dailyDungeon.ToString();
    }
    public void ShowInfoDeadCake()
    {
        GameManager.ShowInfoMode(I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_DeadCity"), I2.Loc.ScriptLocalization.Get("DailyDungeon/Des_DeadCakeCity"), _Main.pointMid);
    }
    public void ShowNotifice(int type, int typeNoti)
    {
        // Removing the previous notice first keeps a single notice on screen.
        if (Noti != null)
        {
            Destroy(Noti);
        }
        if (typeNoti == 0)
        {
            Noti = Instantiate(Resources.Load("SelectMap/NotificeToast")) as GameObject;
        }
        else
        {
            Noti = Instantiate(Resources.Load("SelectMap/Notifice")) as GameObject; ;
        }
        SetChild(Noti);
        // The toast is moved 300 units up after SetChild has reset it to the parent's centre.
        if (typeNoti == 0)
        {
            Noti.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 300, 0);
        }
        // type picks which message the notice controller shows, such as 24 for no keys or 30 and
        // 31 for level gates.
        Noti.GetComponent<NotificeController>().typeNotifice = type;
    }
    private void ChangeNativeSizeRecursively(Transform trans)
    {
        if (trans.name.Equals("imgMode"))
        {
            trans.GetComponent<Image>().SetNativeSize();
        }

        foreach (Transform child in trans)
        {
            ChangeNativeSizeRecursively(child);
        }
    }
    public void OnclickStart()
    {
        if ((int)GameManager.key_dailyDungeon > 0)
        {
            // Battle slots holding -1 are empty; with none filled the hero picker opens instead of
            // starting.
            int heroCount = checkNumberHeroBattle();
            if (heroCount == 0)
            {
                _pickHero.OnclickHero(0);
            }
            else
            {
                // The key is spent and both mission events fire before the scene change, since
                // LoadScene unloads this panel.
                GameManager.key_dailyDungeon = (int)GameManager.key_dailyDungeon - 1;
                EventManager.TriggerEvent("MissionEvent", (int)MISSTION_ID.DAILYDUNGEON, 1);
				EventManager.TriggerEvent("MissionSystem", (int)ConfigAchievement.MISSION_ID.DAILYDUNGEON, 1);
                GameManager.indexLoading = 3;
                SceneManager.LoadScene("Loading");
            }
        }
        else
        {
            ShowNotifice(24, 0);
        }
    }
    int checkNumberHeroBattle()
    {
        int count = 0;
        for (int i = 0; i < GameManager.heroesBattle.Length; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                count += 1;
            }

        }
        return count;
    }
    public void OnclickModify()
    {
        GameObject heroObject = Instantiate(systemHero);
        SystemHeroController heroController = heroObject.GetComponent<SystemHeroController>();
        // The hero editor gets this controller and the shared parent point, then is placed under
        // that same parent.
        heroController._deadCity = this;
        heroController.pointParent = pointParent;
        SetChild(heroObject);
    }
    private void SetChild(GameObject child)
    {
        Transform childTransform = child.transform;
        // SetChild expects a RectTransform on the child; it is stretched to the parent with zero
        // size delta and zero offset.
        RectTransform rect = child.GetComponent<RectTransform>();
        childTransform.SetParent(pointParent);
        childTransform.localScale = Vector3.one;
        childTransform.localPosition = Vector3.zero;
        rect.sizeDelta = Vector2.zero;
        rect.anchoredPosition = Vector2.zero;
        child.SetActive(true);
    }
    public void OnclickBack()
    {
        AnimEnd();
    }
    public void OnclickInfo(int id)
    {
        // Mode 2 uses the 103 offset, the same as the sprites loaded in SetBonusFollowDay, so the
        // info matches the icon shown.
        if((int)GameManager.key_EasyHardHelllOtherMode==2)
        {
            ShowInfo(id +103);
        }
        else
        {
            ShowInfo(id + 100);
        }     
    }
    public void ShowInfo(int _idMat)
    {
        // The dialog is parented to the hierarchy root rather than pointParent and shifted 200
        // units right.
        DialogInfoMaterial _showdialog = Instantiate(Resources.Load("_MaterialShow/DialogInfo") as GameObject, transform.root).GetComponent<DialogInfoMaterial>();
        _showdialog.GetComponent<RectTransform>().anchoredPosition = new Vector2(200, 0);
        _showdialog.ShowDialog(_idMat, 0, false);
    }
    public void SetAgainPower()
    {
        // Power is recalculated before the hero boxes are refreshed.
        _pickHero.SetPowerTeam();
        _pickHero.SetBoxHeroAgain();
    }
    public void SetSkeletonAgain()
    {
        _pickHero.SetSkeletonStart();
    }
}
