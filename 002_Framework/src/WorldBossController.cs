/*
 * Runs the world boss selection screen. Server data gives the season timer and a JSON list of boss
 * health, and the weekday decides which of three bosses are open. Buttons choose a boss, open hero
 * setup or rankings, and start a fight. Start must parse the server data before SetBossDay, which
 * reads the parsed boss list and then selects the day's default boss and locks heroes for it.
 * Starting a fight spends one key for that boss and loads the loading scene, while Back slides the
 * panels out and destroys the screen.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using I2.Loc;
using DG.Tweening;
using UnityEngine.SceneManagement;

/// <summary>
/// Server payload for the season; dataBoss holds JSON for the boss list, and ParseServerData treats
/// the season times as minutes.
/// </summary>
[Serializable]
public class ServerWorldBoss
{
    public string dataBoss;
    public int timeEndSeason, timeStartSeason;
    public int isOpen;
    public string AndroidVersion;
    public string IOSVersion;
}

public class WorldBossController : MonoBehaviour
{
    public Text[] textKey;
    public Transform pointParent;
    public Transform selectBoss;
    public RectTransform left, right;
    public PickHeroWorldBoss _pickHero;
    public Image[] ImageBoss;
    public Text[] textBoss;
    public Transform[] posBoss;

    public Material _Gray;

    int idBtn;
    public Image _progressSeason;
    public Text _timeEndSeason;
    public ServerWorldBoss _dataServer;
    public int dayOfWeek;
    public GameObject[] healthBarObjects;
    public Image[] healthBars;
    public Text[] healthPercent;
    /// <summary>
    /// Parsed from _dataServer.dataBoss; index i holds the boss shown in slot i.
    /// </summary>
    ListDataBoss listBossData;
    private void Start()
    {
        ParseServerData();
        AnimWhenStart();
        SetText();
        Debug.Log(_dataServer.dataBoss);
        SetBossDay();
        textBoss[0].text = ScriptLocalization.Get("UIText/txt_AUI_Day2") + ", " + ScriptLocalization.Get("UIText/txt_AUI_Day5") + ", " + ScriptLocalization.Get("UIText/txt_AUI_DayCN");
        textBoss[1].text = ScriptLocalization.Get("UIText/txt_AUI_Day3") + ", " + ScriptLocalization.Get("UIText/txt_AUI_Day6") + ", " + ScriptLocalization.Get("UIText/txt_AUI_DayCN");
        textBoss[2].text = ScriptLocalization.Get("UIText/txt_AUI_Day4") + ", " + ScriptLocalization.Get("UIText/txt_AUI_Day7") + ", " + ScriptLocalization.Get("UIText/txt_AUI_DayCN");
    }
    void ParseServerData()
    {
        // The bar shows the remaining share of the season: 3000 minutes left and 1000 elapsed fill
        // it to 3000 / 4000 = 0.75.
        _progressSeason.fillAmount = _dataServer.timeEndSeason * 1f / (_dataServer.timeEndSeason + _dataServer.timeStartSeason);
        // Splits the remaining minutes into days, hours and minutes: 3000 gives 2 days (2880), 2
        // hours (120) and 0 minutes.
        int days = _dataServer.timeEndSeason / 1440;
        int hours = (_dataServer.timeEndSeason - days * 1440) / 60;
        int minutes = _dataServer.timeEndSeason - days * 1440 - hours * 60;
        _timeEndSeason.text = string.Format(ScriptLocalization.Get("Notification/arenaRemaining"), days, hours, minutes);
        Debug.Log(_dataServer.dataBoss);
        listBossData = JsonUtility.FromJson<ListDataBoss>(_dataServer.dataBoss);
    }
    /// <summary>
    /// Maps dayOfWeek 0 to 6 onto idDay and a default boss button. Boss slot i opens when idDay is
    /// i or i + 3, and idDay 6 (dayOfWeek 0) opens all three. A value outside 0 to 6 leaves idDay
    /// and idBtn as they were.
    /// </summary>
    void SetBossDay()
    {
        switch (dayOfWeek)
        {
            case 0: GameManager.idDay = 6; idBtn = 0; break;
            case 1: GameManager.idDay = 0; idBtn = 0; break;//monday
            case 2: GameManager.idDay = 1; idBtn = 1; break;
            case 3: GameManager.idDay = 2; idBtn = 2; break;
            case 4: GameManager.idDay = 3; idBtn = 0; break;
            case 5: GameManager.idDay = 4; idBtn = 1; break;
            case 6: GameManager.idDay = 5; idBtn = 2; break;
        }
        if (GameManager.idDay == 0 || GameManager.idDay == 3 || GameManager.idDay == 6)
        {
            // An open boss gets its default material back and accepts clicks; a closed one is
            // grayed and ignores them.
            ImageBoss[0].material = null;
            ImageBoss[0].raycastTarget = true;

            healthBarObjects[0].SetActive(true);

            // The ratio is rounded to two places for display, and a boss with no HP left shows 0:
            // 0.456 becomes 0.46, shown as 46%.
            float percentHP = listBossData.dataBoss[0].currentHP / listBossData.dataBoss[0].maxHP;
            if (listBossData.dataBoss[0].currentHP > 0)
                percentHP = (float)Math.Round(percentHP, 2);
            else
                percentHP = 0;
            healthBars[0].fillAmount = percentHP;
            healthPercent[0].text = percentHP * 100 + "%";
        }
        else
        {
            ImageBoss[0].material = _Gray;
            ImageBoss[0].raycastTarget = false;
            healthBarObjects[0].SetActive(false);
        }
        if (GameManager.idDay == 1 || GameManager.idDay == 4 || GameManager.idDay == 6)
        {
            ImageBoss[1].material = null;
            ImageBoss[1].raycastTarget = true;

            healthBarObjects[1].SetActive(true);

            float percentHP = listBossData.dataBoss[1].currentHP / listBossData.dataBoss[1].maxHP;
            if (listBossData.dataBoss[1].currentHP > 0)
                percentHP = (float)Math.Round(percentHP, 2);
            else
                percentHP = 0;
            healthBars[1].fillAmount = percentHP;
            healthPercent[1].text = percentHP * 100 + "%";
        }
        else
        {
            ImageBoss[1].material = _Gray;
            ImageBoss[1].raycastTarget = false;
            healthBarObjects[1].SetActive(false);
        }
        if (GameManager.idDay == 2 || GameManager.idDay == 5 || GameManager.idDay == 6)
        {
            ImageBoss[2].material = null;
            ImageBoss[2].raycastTarget = true;

            healthBarObjects[2].SetActive(true);

            float percentHP = listBossData.dataBoss[2].currentHP / listBossData.dataBoss[2].maxHP;
            if (listBossData.dataBoss[2].currentHP > 0)
                percentHP = (float)Math.Round(percentHP, 2);
            else
                percentHP = 0;
            healthBars[2].fillAmount = percentHP;
            healthPercent[2].text = percentHP * 100 + "%";
        }
        else
        {
            ImageBoss[2].material = _Gray;
            ImageBoss[2].raycastTarget = false;
            healthBarObjects[2].SetActive(false);
        }

        // Every idDay pairs with a button whose boss is open that day, so the default selection is
        // never a grayed boss.
        OnclickSelectBoss(idBtn);
        SetLockHero(idBtn);
    }

    void SetLockHero(int idBtn)
    {
        _pickHero.SetLockHero(idBtn);
    }
    void SetText()
    {
        for (int i = 0; i < textKey.Length; i++)
        {
            // Shows each boss's remaining keys out of one.
            textKey[i].text = GameManager.key_worldBoss[i] + "/1";
        }
    }
    void AnimWhenStart()
    {
        left.DOAnchorPosX(-420, 0.5f).SetEase(Ease.OutSine);
        right.DOAnchorPosX(520, 0.5f).SetEase(Ease.OutSine);
    }
    void AnimEnd()
    {
        left.DOAnchorPosX(-1600, 0.25f).SetEase(Ease.Linear);
        // The screen is destroyed only when the right panel's tween finishes.
        right.DOAnchorPosX(1600, 0.25f).SetEase(Ease.Linear).OnComplete(DestroyObject);
    }
    void DestroyObject()
    {
        Destroy(this.gameObject);
    }
    #region EVENT BUTTON
    public void OnclickBack()
    {
        AnimEnd();
    }

    public void OnclickSelectBoss(int id)
    {
        idBtn = id;
        GameManager.idWorldBoss = idBtn;
        // Moves the highlight into the chosen boss slot and resets its scale and position so it
        // sits centered there.
        selectBoss.transform.SetParent(posBoss[idBtn]);
        selectBoss.transform.localScale = Vector3.one;
        selectBoss.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }
    public void OnclickStart()
    {
        // A fight needs a key for this boss, a hero chosen for the mode (idHrOtherMode not -1) and
        // a boss with HP left; each failed check shows its own notice instead.
        if (GameManager.key_worldBoss[idBtn] > 0)
        {
            if (GameManager.idHrOtherMode == -1)
            {
                AdsVideoController.singleton.ShowNotifice(ScriptLocalization.Get("Notification/DontHaveGuardianBattle"), 0, 0, pointParent);
            }
            else
            {
                if (listBossData.dataBoss[idBtn].currentHP > 0)
                {
                    // The key is spent before the scene load is requested, and the mission event
                    // fires after it.
                    GameManager.key_worldBoss[idBtn]--;
                    GameManager.indexLoading = 7;
                    SceneManager.LoadScene("Loading");
                    EventManager.TriggerEvent("MissionEvent", 12, 1);
                }
                else
                {
                    AdsVideoController.singleton.ShowNotifice(ScriptLocalization.Get("Notification/bossDead"), 0, 0, pointParent);
                }
            }
        }
        else
        {
            AdsVideoController.singleton.ShowNotifice(I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_noti_notEnoughChaoKey"), 0, 0, pointParent);

        }
    }

    GameObject systemHero;
    public void OnclickModify()
    {
        if (systemHero == null)
            systemHero = Resources.Load<GameObject>("SelectMap/systemHero");
        GameObject popup = Instantiate(systemHero);
        var heroSetup = popup.GetComponent<SystemHeroController>();
        heroSetup._worldBoss = this;
        heroSetup.pointParent = pointParent;
        SetChild(popup);
    }
    public void OnclickRankReward()
    {
        // Loads the prefab from Resources on every click, unlike OnclickModify.
        GameObject rankWorldBoss = Instantiate(Resources.Load("SelectMap/RankWorldBoss")) as GameObject;
        SetChild(rankWorldBoss);
    }
    /// <summary>
    /// Places a popup under pointParent with unit scale and zero offset, then shows it.
    /// </summary>
    void SetChild(GameObject child)
    {
        child.transform.SetParent(pointParent);
        child.transform.localScale = Vector3.one;
        child.transform.localPosition = Vector3.zero;
        child.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        child.SetActive(true);
    }
    #endregion
    /// <summary>
    /// Refreshes the team power first, then the hero boxes.
    /// </summary>
    public void SetAgainPower()
    {
        _pickHero.SetPowerTeam();
        _pickHero.SetBoxHeroAgain();
    }
    public void ShowInfoItem(int id)
    {
        // Created under this screen's transform, so it is destroyed along with the screen.
        GameObject go = Instantiate(Resources.Load("_MaterialShow/DialogInfo") as GameObject, this.transform);
        go.GetComponent<DialogInfoMaterial>().ShowDialog(id, 0, false);
    }

    public void SetSkeletonAgain()
    {
        _pickHero.CheckSkeleton();
    }
}
