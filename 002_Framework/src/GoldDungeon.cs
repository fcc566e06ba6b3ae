/*
 * Runs the gold dungeon entry screen: it slides its three panels in, shows the remaining gold
 * dungeon keys, and lets the player pick a difficulty and start a run or change the team. Starting
 * a run uses one key and loads the shared Loading scene, unless no battle slot holds a hero, in
 * which case the hero picker opens instead. Team changes open a hero setup popup under
 * pointParent, which gets a reference back to this screen. Leaving plays the exit slide and
 * destroys the screen when it finishes.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

public class GoldDungeon : MonoBehaviour
{
    public Transform pointParent;
    GameObject systemHero;

    public Image[] btnNormalHardHell;
    public Text TextKey;
    public Material _Gray;

    public RectTransform left;
    public RectTransform right;
    public RectTransform top;

    public Sprite[] spriteBtn;
    public PickHero _pickHero;

    private void Start()
    {
        SetText();
        AnimWhenStart();
        OnclickBtnNormalHardHell(GameManager.Difficult.normal);
    }

    /// <summary>
    /// Slides the top, left and right panels to their on-screen anchored positions over half a
    /// second.
    /// </summary>
    void AnimWhenStart()
    {
        top.DOAnchorPosY(469, 0.5f).SetEase(Ease.OutSine);
        left.DOAnchorPosX(-420, 0.5f).SetEase(Ease.OutSine);
        right.DOAnchorPosX(520, 0.5f).SetEase(Ease.OutSine);
    }
    /// <summary>
    /// Slides the panels off screen in a quarter second. Only the right tween destroys the object
    /// on completion, and all three tweens have the same duration, so none is cut short.
    /// </summary>
    void AnimEnd()
    {
        top.DOAnchorPosY(700, 0.25f).SetEase(Ease.Linear);
        left.DOAnchorPosX(-1600, 0.25f).SetEase(Ease.Linear);
        right.DOAnchorPosX(1600, 0.25f).SetEase(Ease.Linear).OnComplete(DestroyObject);
    }
    void DestroyObject()
    {
        Destroy(gameObject);
    }
    #region speak
    public void ShowInfoItem(int id)
    {
        GameObject dialog = Instantiate(Resources.Load("_MaterialShow/DialogInfo") as GameObject, transform);
        dialog.GetComponent<DialogInfoMaterial>().ShowDialog(id, 0, false);
    }
    public void ShowInfoChaosGate()
    {
        GameManager.ShowInfoMode(ScriptLocalization.Get("UIText/txt_AUI_ChaoGate"),
        ScriptLocalization.Get("DailyDungeon/Des_ChaosGate"), pointParent
        );
    }

    void SetText()
    {
        TextKey.text = GameManager.key_goldDungeon.ToString();
    }

    #endregion

    #region  Onclick btn start
    /// <summary>
    /// A run needs a key and at least one hero in battle. With zero heroes, the picker opens on
    /// slot 0 and no key is spent.
    /// </summary>
    public void OnclickStart()
    {
        if (GameManager.key_goldDungeon > 0) // nếu có đủ số lượt đê vào
        {
            if (checkNumberHeroBattle() == 0)
            {
                _pickHero.OnclickHero(0);
            }
            else
            {
                GameManager.key_goldDungeon -= 1;
                // [Nhiệm vụ]: tham gia x lượt đấu trial
                EventManager.TriggerEvent("MissionEvent", 9, 1);
                EventManager.TriggerEvent("MissionSystem", 1011, 1);
                // indexLoading is set before the load so the Loading scene knows which scene to
                // open next.
                GameManager.indexLoading = 5;
                SceneManager.LoadScene("Loading");
            }
        }
        else // ngược lại thì dừng lại
        {
            // thông báo không đủ key
            AdsVideoController.singleton.ShowNotifice(ScriptLocalization.Get("UIText/txt_dialog_noti_notEnoughChaoKey"), 0, 0, pointParent);
        }
    }
    /// <summary>
    /// Counts battle slots that are not -1, treating -1 as an empty slot. For example, {3, -1, 7,
    /// -1} gives 2.
    /// </summary>
    int checkNumberHeroBattle()
    {
        int count = 0;
        for (int i = 0; i < GameManager.heroesBattle.Length; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
                count++;
        }
        return count;
    }

    #endregion

    #region pick hero

    public void OnclickModify()
    {
        // The prefab is loaded once and cached in systemHero, so later clicks only instantiate it.
        if (systemHero == null)
            systemHero = Resources.Load<GameObject>("SelectMap/systemHero");

        GameObject popup = Instantiate(systemHero);

        SystemHeroController heroSetup = popup.GetComponent<SystemHeroController>();
        heroSetup._goldDungeon = this;
        heroSetup.pointParent = pointParent;

        SetChild(popup);
    }

    /// <summary>
    /// Parents the popup under pointParent, then resets its scale, position and anchored position
    /// so it sits at the parent's centre.
    /// </summary>
    private void SetChild(GameObject child)
    {
        child.transform.SetParent(pointParent);
        child.transform.localScale = Vector3.one;
        child.transform.localPosition = Vector3.zero;
        child.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        child.SetActive(true);
    }
    #endregion
    #region back scene

    public void OnclickBack()
    {
        AnimEnd();
    }

    #endregion
    /// <summary>
    /// Hard needs team level 24 and hell needs 41. A team at level 23 that picks hard gets a
    /// notice, and the current selection is left unchanged.
    /// </summary>
    public void OnclickBtnNormalHardHell(int id)
    {
        if (id == GameManager.Difficult.hard && GameManager.levelTeam < 24)
        {
            ShowNotifice(0);
        }
        else if (id == GameManager.Difficult.hell && GameManager.levelTeam < 41)
        {
            ShowNotifice(1);
        }
        else
        {
            GameManager.key_EasyHardHelllOtherMode = id;
            // The button index is compared directly with the difficulty id, so button i must stand
            // for difficulty i. The chosen button shows spriteBtn[0] and stops taking clicks, and
            // the others show spriteBtn[1].
            for (int i = 0; i < btnNormalHardHell.Length; i++)
            {
                if (i == id)
                {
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
    }
    /// <summary>
    /// Type 0 shows the hard level notice, and any other value shows the hell notice.
    /// </summary>
    public void ShowNotifice(int type)
    {
        if (type == 0)
        {
            AdsVideoController.singleton.ShowNotifice(ScriptLocalization.Get("UIText/txt_dialog_noti_hardGoldDungeon"), 1, 0, pointParent);
        }
        else
        {
            AdsVideoController.singleton.ShowNotifice(ScriptLocalization.Get("UIText/txt_dialog_noti_hellGoldDungeon"), 1, 0, pointParent);
        }
    }
    public void SetAgainPower()
    {
        _pickHero.SetPowerTeam();
        _pickHero.SetBoxHeroAgain();
    }
    public void SetSkeletonAgain()
    {
        _pickHero.SetSkeletonStart();
    }
}
