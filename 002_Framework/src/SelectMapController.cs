/*
 * Runs the map-select screen. Start unlocks tiles by progress and scrolls to the current map, then
 * has that tile play its unlock or born animation while vertical scrolling stays off.
 * MapController calls OpenScroll and Tutorial1 back when the animation ends. Progress, tutorial
 * step and the pending unlock index come from GameManager statics. Clicks on tiles open a stage
 * window or a notice under pointParent. Update hides the map names while the pointer is held down.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Spine;
using Spine.Unity;
using DarkTonic.MasterAudio;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;
/// <summary>
/// Progress checks: map i is unlocked once key_stageEasy is at least i*12, and the island at 18 or
/// more.
/// </summary>
public class SelectMapController : MonoBehaviour
{
    public Transform pointParent, pointTut;
    public GameObject[] map;
    public GameObject mapFreemanIsland;
    GameObject tutorialOverlay;
    public GameObject WindowStage;
    public GameObject btnBack, nameSoulDream;
    bool isHide, isClick;
    public ScrollRect scrollMap;
    /// <summary>
    /// Normalized scroll positions, one per map, indexed by the map index from checkScroll (0 to
    /// 6).
    /// </summary>
    float[] valueScroll = new float[] { 0.04f, 0.18f, 0.34f, 0.48f, 0.67f, 0.8f, 1f };
    float valueScrollFreemanIsland = 0.58f;
    float timeOnMouse = 0;
    GameObject _tut;
    // Use this for initialization
    void Start()
    {

        if (!PlaylistController.Instances[0].IsSongPlaying("SelectMap"))
        {
            PlaylistController.Instances[0].TriggerPlaylistClip("SelectMap");
        }
        GameManager.isMS = 0;
        Time.timeScale = 1;
        SetMap();
        // The island gets the one-time focus and unlock only the first time progress reaches 18.
        // Setting key_mapExtension to 1 makes later visits go through checkScroll.
        if (GameManager.key_stageEasy >= 18 && GameManager.key_mapExtension == 0)
        {
            checkScrollFreemanIsland();
            GameManager.key_mapExtension = 1;
        }
        else
        {
            checkScroll();
        }
        SetTalentFake();
        if (GameManager.Tutorial == EnumThing.TutorialSweetDream.Tutorial_1)
        {
            btnBack.SetActive(false);
            Tuttext(3, -1);
        }
        //load data hero

        for (int i = 0; i < GameManager.levelHero.Length; i++)
        {

            // Loads skeleton data only for heroes with a level above 0, from Resources paths
            // "SkeletonHero/0", "SkeletonHero/1" and so on, by hero index.
            if (GameManager.levelHero[i] > 0)
            {
                SkeletonDataAsset _data = ((SkeletonDataAsset)Resources.Load("SkeletonHero/" + i));
                _data.GetSkeletonData(true);
            }
        }
        if (AdsVideoController.interstitial == null || !AdsVideoController.interstitial.IsLoaded())
        {
            AdsVideoController.RequestInterstitial();
        }
        if (AdsVideoController.rewardBasedVideo == null || !AdsVideoController.rewardBasedVideo.IsLoaded())
        {
            AdsVideoController.RequestRewardBasedVideo();
        }
    }
    void Update()
    {
        // From tutorial step 8 on, holding the pointer for more than 0.3 s hides every unlocked
        // name, and releasing it shows them again. isHide keeps the hide to once per press.
        if (GameManager.Tutorial >= EnumThing.TutorialSweetDream.Tutorial_8) // Step hide text
        {
            // isClick stays true from OnclickMap until CanClick, so names don't hide while a stage
            // window is open.
            if (!isClick && Input.GetMouseButton(0))
            {
                timeOnMouse += Time.deltaTime;
                if (timeOnMouse > 0.3f && !isHide)
                {
                    isHide = true;
                    HideNameMap();

                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                isHide = false;
                timeOnMouse = 0;
                ShowNameMap();
            }
        }

    }
    public void CanClick()
    {
        isClick = false;
    }
    void HideNameMap()
    {
        for (int i = 0; i < map.Length; i++)
        {
            // Example: with key_stageEasy 25, maps 0, 1 and 2 (thresholds 0, 12, 24) qualify.
            if (GameManager.key_stageEasy >= (i * 12))
            {
                map[i].GetComponent<MapController>().HideNameMap();
            }
        }
        nameSoulDream.SetActive(false);
        if (GameManager.key_stageEasy >= 18)
        {
            mapFreemanIsland.GetComponent<MapController>().HideNameMap();
        }

    }
    void ShowNameMap()
    {
        for (int i = 0; i < map.Length; i++)
        {
            if (GameManager.key_stageEasy >= (i * 12))
            {
                map[i].GetComponent<MapController>().ShowNameMap();
            }
        }
        nameSoulDream.SetActive(true);
        if (GameManager.key_stageEasy >= 18)
        {
            mapFreemanIsland.GetComponent<MapController>().ShowNameMap();
        }
    }
    void SetTalentFake()
    {
        for (int i = 0; i < GameManager.levelTalentAtk.Length; i++)
        {
            // Copies element by element, so each Fake array must be at least as long as its
            // source.
            GameManager.levelTalentAtkFake[i] = GameManager.levelTalentAtk[i];
        }
        for (int i = 0; i < GameManager.levelTalentDef.Length; i++)
        {
            GameManager.levelTalentDefFake[i] = GameManager.levelTalentDef[i];
        }
        for (int i = 0; i < GameManager.levelTalentSupport.Length; i++)
        {
            GameManager.levelTalentSupportFake[i] = GameManager.levelTalentSupport[i];
        }
    }
    void Tuttext(int idtext, int idImage)
    {
        _tut = Instantiate(Resources.Load("TutorialSweetDream")) as GameObject;
        _tut.GetComponent<TutorialText>().SettextAndImage(idtext, idImage);
        _tut.transform.SetParent(pointParent);
        _tut.transform.localScale = Vector3.one;
        // The new text becomes the one _tut refers to; Tutorial1 destroys it before making a
        // replacement.
        _tut.GetComponent<RectTransform>().anchoredPosition = new Vector2(50, 0);
    }
    public void Tutorial1()
    {
        tutorialOverlay = Instantiate(Resources.Load("Tutorial")) as GameObject;
        tutorialOverlay.transform.SetParent(pointTut);
        tutorialOverlay.transform.localScale = Vector3.one;
        tutorialOverlay.GetComponent<RectTransform>().anchoredPosition = new Vector2(-300, 50);
        tutorialOverlay.GetComponent<TutorialController>()._Object = this.gameObject;
        tutorialOverlay.GetComponent<TutorialController>().Image.gameObject.SetActive(false);
        // Moves the first map tile into the overlay so it stays visible and clickable over it.
        // Each call adds another listener that forwards the tile's click to the overlay.
        map[0].transform.SetParent(tutorialOverlay.transform);
        map[0].transform.SetSiblingIndex(1);
        map[0].GetComponent<Button>().onClick.AddListener(() =>
        {
            tutorialOverlay.GetComponent<TutorialController>().OnclickHandTutorial();
        });
        if (GameManager.Tutorial == EnumThing.TutorialSweetDream.Tutorial_1)
        {
            tutorialOverlay.GetComponent<TutorialController>().HideHand();
            if (_tut != null)
            {
                _tut.GetComponent<TutorialText>().DestroyAll();
            }
            Tuttext(4, 2);
            TutorialText tutText = _tut.GetComponent<TutorialText>();
            tutText._Object = tutorialOverlay;
            // In step 1 only the text's HideText and Condition parts move into the overlay, at
            // positions 3 and 2 among its children. The other steps move the whole text object in.
            tutText.HideText.transform.SetParent(tutorialOverlay.transform);
            tutText.HideText.transform.SetSiblingIndex(3);
            tutText.Condition.transform.SetParent(tutorialOverlay.transform);
            tutText.Condition.transform.SetSiblingIndex(2);
            tutText.HideImageBGCondition();
        }
        else
        {
            if (_tut != null)
            {
                _tut.GetComponent<TutorialText>().DestroyAll();
            }
            Tuttext(4, -1);
            _tut.transform.SetParent(tutorialOverlay.transform);
            _tut.transform.SetSiblingIndex(2);
            _tut.GetComponent<TutorialText>().HideImageBGCondition();
        }
    }
    public void SetMapBack()
    {
        // Puts map 0 back under the pointParent stored on its MapController, undoing the move into
        // the tutorial overlay.
        map[0].GetComponent<MapController>().SetMapBackPointParent();
    }
    public void OnclickBack()
    {
        GameManager.indexLoading = 0;
        SceneManager.LoadScene("Loading");
    }
    public void OnclickMap(int idMap)
    {
        // Blocks the hold-to-hide-names behaviour in Update until CanClick is called.
        isClick = true;
        GameObject window = Instantiate(WindowStage);
        WindowStageController windowStage = window.GetComponent<WindowStageController>();
        windowStage.idMap = idMap;
        windowStage.pointParent = pointParent;
        windowStage._selectMap = this.GetComponent<SelectMapController>();
        SetChild(window);
    }
    public void OnclickPointStart()
    {
        ShowNotifice(2);
    }
    public void ShowNotifice(int type)
    {
        GameObject _notif = Instantiate(Resources.Load("SelectMap/Notifice")) as GameObject;
        SetChild(_notif);
        _notif.GetComponent<NotificeController>().typeNotifice = type;
    }
    void SetChild(GameObject child)
    {
        child.transform.SetParent(pointParent);
        child.transform.localScale = Vector3.one;
        child.transform.localPosition = Vector3.zero;
        child.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
        child.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        child.SetActive(true);
    }
    void SetMap()
    {
        for (int i = 0; i < map.Length; i++)
        {
            if (GameManager.key_stageEasy >= (i * 12))
            {
                map[i].GetComponent<Button>().interactable = true;
                // The tile whose index equals key_UnlockMap is not opened here; checkScroll plays
                // its unlock animation instead.
                if (GameManager.key_UnlockMap != i)
                {
                    map[i].GetComponent<MapController>().OpenMap();
                }
            }
            else
            {
                map[i].GetComponent<Button>().interactable = false;
                map[i].GetComponent<MapController>().Lock();
            }

        }
        if (GameManager.key_stageEasy < 18)
        {
            mapFreemanIsland.GetComponent<Button>().interactable = false;
            mapFreemanIsland.GetComponent<MapController>().Lock();
        }
        else
        {
            mapFreemanIsland.GetComponent<MapController>().OpenMap();
        }
    }
    public void checkScroll()
    {
        int mapIndex;
        if (GameManager.indexPickStage < 0)
        {
            // Without a picked stage, progress selects the map. Example: key_stageEasy 30 gives
            // 30/12 = 2, so the scroll goes to 0.34.
            mapIndex = (GameManager.key_stageEasy / 12);
        }
        else
        {
            mapIndex = (GameManager.indexPickStage / 12);
        }
        // Caps the index at the last entry of valueScroll (7 values).
        if (mapIndex > 6) mapIndex = 6;
        scrollMap.verticalNormalizedPosition = valueScroll[mapIndex];
        MapController targetMap = map[mapIndex].GetComponent<MapController>();
        // The last map gets no animation and scrolling stays enabled; every other focused map
        // locks scrolling until its animation ends.
        if (mapIndex != 6)
        {
            if ((int)GameManager.key_UnlockMap == mapIndex)
            {
                targetMap.Unlock();
                // Advancing key_UnlockMap means this unlock animation plays only once; later
                // visits play "born" through ShowActive.
                GameManager.key_UnlockMap++;
            }
            else
            {
                targetMap.ShowActive();
            }
            // Marks this tile as the focused one, so its animation callbacks call OpenScroll and
            // show its name.
            targetMap.id = 1;
            scrollMap.vertical = false;
        }
        else
        {
            targetMap.ShowMapNoSkeleton();
        }

    }
    public void checkScrollFreemanIsland()
    {
        mapFreemanIsland.GetComponent<MapController>().Unlock();
        mapFreemanIsland.GetComponent<MapController>().id = 1;
        // Scrolls to the island's own stored position and locks scrolling until the island's
        // unlock completes with `id == 1`.
        scrollMap.verticalNormalizedPosition = valueScrollFreemanIsland;
        scrollMap.vertical = false;
    }
    public void OpenScroll()
    {
        scrollMap.vertical = true;
    }
    public void OnclickFreemanIsland()
    {
        // Clicking the island only shows a localized message through AdsVideoController's notice
        // dialog.
        AdsVideoController.singleton.ShowNotifice(I2.Loc.ScriptLocalization.Get("UIText/txt_dialog_nextVersion"), 0, 0, pointParent);
    }
}
