/*
 * Runs one battle screen. Start resets the static GameManager battle state and picks the map
 * music, then spawns the background, the heroes and the pet, applies the stage's difficulty
 * challenges and fills the HUD. Update counts down skill and blink cooldowns every frame; on
 * stages 0 and up it also runs the battle clock and the random ghost spawns, while a negative
 * stage takes the tutorial branch. Spawned heroes sit in _allheroes by slot: numbercoolDown is
 * indexed by slot, maxcoolDownSkill by hero id. Between waves, StopPlayerCom, WaitNextWave,
 * MovePlayer, AfterMove and InstanceWave share the count and isComplete fields to decide when the
 * next wave may spawn.
 */
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIGamePlayController : MonoBehaviour
{
    /// <summary>
    /// clipCoolDown, TextTimeSkill and iconSkills are indexed by skill button. clipHp, clipExpHero
    /// and TextHpHero are indexed by the position in GameManager.heroesBattle that each spawned
    /// hero came from.
    /// </summary>
    public Image[] clipCoolDown, IconHero, clipHp, clipExpHero, ImageSkill;
    public Image BtnAttack, clipBigBoss, clipAfterBigBoss, ClipBlink, BtnBlink;
    public Button BtnMission;
    public Image ImageAutoMode;
    public Sprite[] spriteBtnAtk, spriteHero, spriteAvarBoss, spriteAutoMode;
    public Text[] TextTimeSkill, TextLevelHero, TextHpHero;
    // The stage's gold, gem and soul counters that the pickups (CollectAllItems) add to.
    public Text[] textGoldGemSoul;
    public Text TextNameMap, TextStage, TextTime, textBlink;
    public TextMissionGamePlay textMission;
    /// <summary>
    /// Only _allheroes takes the initializer. Heroes are packed into it from slot 0 up to
    /// maxHeroesBattle - 1, so loops stop at maxHeroesBattle and still null-check each slot.
    /// </summary>
    public GameObject[] iconSkills, bgIconHero, silentSkills, _allheroes = new GameObject[3];
    public GameObject _Player, LetGo, bgTimeBattle, avarBoss, HandMove, bgTutorial, btnSetting
    , TimeMission, _MissionGP, JoytickFake;
    GameObject _Pet, tu;
    /// <summary>
    /// Base cooldowns in seconds for the three active skills, one row per hero id. Rows 3 and 4
    /// start at zero. SetNumberCoolDown reads a row when a skill fires, SetMaxCoolDown shrinks a
    /// row, and SetCoolDownChallenge stretches every row.
    /// </summary>
    float[][] maxcoolDownSkill = {
    new float[3]{16, 27, 15},
    new float[3]{17, 15, 14},
    new float[3]{17, 15, 40},
    new float[3],
    new float[3]
    };
    /// <summary>
    /// Seconds left on each skill, one row per battle slot rather than per hero id. SetClipCoolDown
    /// lowers these every frame, and SetNumberCoolDown, DesSkillCooldown and DesCooldownSkillTanker
    /// write them.
    /// </summary>
    float[][] numbercoolDown = { new float[3], new float[3], new float[3], new float[3] };
    /// <summary>
    /// localX is indexed by the wave count in MovePlayer and holds three entries, so only countWave
    /// 0 to 2 has a target. localY is indexed by slot and gives each hero its own lane.
    /// </summary>
    float[] localX = { 0, -1, 7.1f }, localY = { -1.25f, -2.45f, -0.05f };
    /// <summary>
    /// maxHeroesBattle is both the number of spawned heroes and the next free slot. idHrControl is
    /// the slot the skill buttons follow. idHrUse is that slot's hero id, which picks the
    /// maxcoolDownSkill row used for the fill.
    /// </summary>
    int maxHeroesBattle = 0, idHrControl = 0, idHrUse = 0;
    public int crrStage = 0;
    int count;
    public Transform Land, pointBG, pointMid, bgInfoStage, pointCanvasText
    , LowerRight, pointTop, BgTime;
    Transform Middle, After;
    public SpawnEnemyController _SpawnEnemy;
    HeroInfo _InfoHr;
    public Material _Gray;
    StageInfo _stageInfo;
    /// <summary>
    /// curTimeBattle counts down from timeBattle. With the default of 300 the clock starts at
    /// "5:00".
    /// </summary>
    public float curTimeBattle, timeBattle = 300;
    /// <summary>
    /// Seconds since the last ghost roll of each kind, and seconds left on the blink cooldown.
    /// </summary>
    float timeGhostBlack, timeGhostWhite, timeBlink;
    bool isAuto, isCompleteWave, isStop,
    isSkill2Assassin, isDesHpPerWave, NotRecoverHpWave;
    // The stage challenges that SetDataHeroesGamePlay reads when it computes a hero's stats.
    public bool isChallengeCDSkill, isChallengeSkillPassive, isChallengeHp, isChallengeAtkSpd, isChallengeAtk, isChallengeSpd,
    isChallengeArmor, isChallengeCrit, isChallengeDodge, isChallengeItem;
    public int percentDesHp, percentDesAtkSpd, percentDesAtk, percentDesSpd, percentDesArmor, percentDesCrit, percentDesDodge, percentDesItem;
    /// <summary>
    /// isWinLose freezes the battle clock and ghost spawns. The public NextWave is true while the
    /// team moves between waves and blocks joystick movement.
    /// </summary>
    public bool isWinLose, NextWave;
    bool isNotGhost;
    public Com.LuisPedroFonseca.ProCamera2D.ProCamera2D _cam1;
    GameObject _tut, _tutTalking, _bgTut;
    /// <summary>
    /// Copied to the leader's perHP only when InstancePlayerNormal spawns it. A later
    /// checkHealthLeader call changes only this field.
    /// </summary>
    int perHp;
    /// <summary>
    /// Set by CompleteRunBG once the background scroll ends, and cleared by AfterMove. InstanceWave
    /// only spawns enemies while it is true.
    /// </summary>
    bool isComplete = false;
    /// <summary>
    /// Team health totals rebuilt by checkEventStage. _maxHpDie is a running sum fed by AddHpMax
    /// and is never reset here.
    /// </summary>
    float maxHpAll, _maxHpDie, curHpall;
    /// <summary>
    /// The parity of countShowMis decides whether OnclickShowMission opens or closes the mission
    /// panel.
    /// </summary>
    int countHr = 0, countShowMis = 0;
    /// <summary>
    /// Indexed by mission position 0 to 2. isFinishMission holds 1 for done and 0 for not done, and
    /// both result panels receive a copy of it.
    /// </summary>
    public int[] isFinishMission = new int[3], progressMissionGP = new int[3];
    public Transform pointUpperLeft;
    GameObject Noti;
    /// <summary>
    /// The energy cost for the chosen difficulty. checkEnergyListHero sets it and ReducEnergy
    /// spends it.
    /// </summary>
    int energyStg = 0;
    void Start()
    {
        // Time.timeScale is global in Unity and persists across scenes. The pause, mission and
        // new-monster screens set it to 0, so the battle must restore it to 1 here.
        Time.timeScale = 1;
        GameManager.NextWave = false;
        GameManager.isStop = 0;
        GameManager.isMS = 1;
        GameManager.coinStage = 0;
        GameManager.isLose = false;
        // These static lists outlive the scene. They are cleared before InstancePlayerNormal and
        // InstanceGhost start adding to them again.
        GameManager.AllEnemies.Clear();
        GameManager.AllHeroes.Clear();
        DataController.ItemDropShow.Clear();
        // Until the tutorial counter reaches 8, the settings and auto-mode buttons stay hidden.
        if (GameManager.Tutorial < 8)
        {
            btnSetting.SetActive(false);
            ImageAutoMode.gameObject.SetActive(false);
        }
        crrStage = GameManager.stage;
        // Integer division maps twelve stages to each map. Stage 30 gives 2 and plays "Map2",
        // while stage 36 and beyond fall to the default "Map0". The song is checked first so that
        // a track already playing is not restarted.
        switch (crrStage / 12)
        {
            case 0:
                if (!MasterAudio.PlaylistController.Instances[0].IsSongPlaying("Map0"))
                {
                    MasterAudio.TriggerPlaylistClip("Map0");
                }
                break;
            case 1:
                if (!MasterAudio.PlaylistController.Instances[0].IsSongPlaying("Map1"))
                {
                    MasterAudio.TriggerPlaylistClip("Map1");
                }
                break;
            case 2:
                if (!MasterAudio.PlaylistController.Instances[0].IsSongPlaying("Map2"))
                {
                    MasterAudio.TriggerPlaylistClip("Map2");
                }
                break;
            default:
                if (!MasterAudio.PlaylistController.Instances[0].IsSongPlaying("Map0"))
                {
                    MasterAudio.TriggerPlaylistClip("Map0");
                }
                break;
        }
        // The talents' battle copies are taken before the heroes spawn: the heroes' stats read
        // them, and challenge 9 zeroes them in SetChallenge.
        if (crrStage >= 0)
        {
            SetValueSkillTreeFake(false);
        }
        // The background must exist first, because InstanceBg sets Land, and each hero spawned
        // next is parented to Land.
        InstanceBg();
        InstancePlayerNormal();
        // Only stages 0 and up load stage info and run the clock. A negative stage hides the timer
        // and mission widgets and starts the movement tutorial with auto mode off.
        if (crrStage >= 0)
        {
            _stageInfo = DataController.GetStageInfoByIDStage(crrStage);
            curTimeBattle = timeBattle;
            SetTextMapAndStage();
            SetAvarBoss();
            // SetUpdate(true) makes DOTween ignore Time.timeScale, so the clock ring keeps
            // spinning while the game is paused. SetLoops(-1) repeats it forever.
            BgTime.DORotate(new Vector3(0, 0, 359), 5f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetUpdate(true).SetLoops(-1);
        }
        else
        {
            bgTutorial.SetActive(true);
            bgTimeBattle.SetActive(false);
            TimeMission.SetActive(false);
            Tutorial1();
            SetImageAutoMode();
        }
        // These steps rely on the spawn: InstancePet places the pet next to _Player, which
        // InstancePlayerNormal assigned, and the skill bar shows the hero at heroesBattle[0].
        SetIconHero();
        SetTextLevel();
        InstancePet();
        SetIconSkill(GameManager.heroesBattle[0]);
        // At tutorial step 6 the skill tutorial runs over a fully transparent tutorial background.
        if (GameManager.Tutorial == 6)
        {
            bgTutorial.SetActive(true);
            bgTutorial.GetComponent<Image>().color = new Color(1, 1, 1, 0);
            TutorialSkill();
        }
        // The rating flag is stored in GameManager when the player attempts to rate.
        UniRate.Instance.OnUserAttemptToRate += delegate
        {
            GameManager.isRate = 1;
        };
    }
    /// <summary>
    /// The mission events are accessed through the class itself, so they are static. Subscribing
    /// here and removing in OnDisable keeps them from calling into a disabled or destroyed
    /// controller.
    /// </summary>
    void OnEnable()
    {
        MissionGamePlayController.OnMissionCompleted += OnMissionCompleted;
        MissionGamePlayController.OnMissionFailed += OnMissionFailed;
        EventManager.RegisterListener("NotificeItemsFull", FullItems);
    }
    void OnDisable()
    {
        MissionGamePlayController.OnMissionCompleted -= OnMissionCompleted;
        MissionGamePlayController.OnMissionFailed -= OnMissionFailed;
        EventManager.RemoveListener("NotificeItemsFull", FullItems);
    }
    void Update()
    {
        // Cooldowns keep ticking even after the battle ends or during wave transitions.
        SetClipCoolDown();
        CooldownClipBlink();
        // The clock runs only on stages 0 and up and stops between waves. ShowLetGo sets
        // GameManager.NextWave and InstanceWave clears it.
        if (!isWinLose && !GameManager.NextWave && crrStage >= 0)
        {
            curTimeBattle -= Time.deltaTime;
            if (curTimeBattle <= 0 && !isWinLose)
            {
                Lose(0);
                // Lose returns early if isStop is already set, so the flag is also set here to
                // stop the clock either way.
                isWinLose = true;
            }
            InstanceGhost();
            SetTextTime();
        }
    }
    /// <summary>
    /// This is the first tutorial step. A tutorial enemy spawns, and a hand sprite sweeps right 450
    /// units each second in an endless loop until PlayerMove fades it out.
    /// </summary>
    void Tutorial1()
    {
        _SpawnEnemy.InstanceEnemyTutorial();
        HandMove.SetActive(true);
        HandMove.GetComponent<RectTransform>().DOAnchorPosX(450, 1).SetEase(Ease.Linear).SetLoops(-1);
        Tuttext(0, 1);
        // The text's Condition object is moved onto bgTutorial so it stays on screen when the text
        // is reparented or destroyed.
        _tut.GetComponent<TutorialText>().Condition.transform.SetParent(bgTutorial.transform);
    }
    /// <summary>
    /// Sprite 0 marks manual play and sprite 1 marks auto. The leader's isPlayerCom follows isAuto.
    /// </summary>
    void SetImageAutoMode()
    {
        if (!isAuto)
        {
            ImageAutoMode.sprite = spriteAutoMode[0];
            _Player.GetComponent<PlayerController>().isPlayerCom = false;
        }
        else
        {
            ImageAutoMode.sprite = spriteAutoMode[1];
            _Player.GetComponent<PlayerController>().isPlayerCom = true;
        }
        ImageAutoMode.SetNativeSize();
    }
    public void OnclickAutoMode()
    {
        isAuto = !isAuto;
        SetImageAutoMode();
        // Each toggle logs an "Auto Mode" analytics event, with the current stage number as its
        // parameter.
        Firebase.Analytics.FirebaseAnalytics.LogEvent("Auto Mode", new Firebase.Analytics.Parameter[]{
            new Firebase.Analytics.Parameter(
                Firebase.Analytics.FirebaseAnalytics.EventSelectContent,
                (long)(int)GameManager.stage)
      }
        );
    }
    /// <summary>
    /// Turns auto mode off when it is on. It goes through OnclickAutoMode, so the sprite and the
    /// analytics event follow as well.
    /// </summary>
    public void CheckAuto()
    {
        if (isAuto)
        {
            OnclickAutoMode();
        }
    }
    /// <summary>
    /// Loads a tutorial text prefab into pointMid. _tut always refers to the latest one, and
    /// TutorialAttack and BtnSkillComback clear it through DestroyAll.
    /// </summary>
    void Tuttext(int idtext, int idImage)
    {
        _tut = Instantiate(Resources.Load("TutorialSweetDream")) as GameObject;
        _tut.GetComponent<TutorialText>().SettextAndImage(idtext, idImage);
        _tut.transform.SetParent(pointMid);
        _tut.transform.localScale = Vector3.one;
        _tut.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }
    /// <summary>
    /// The talking panel gets a reference to this object, so it can call back into the controller.
    /// </summary>
    void TuttextTalking(int idtext, int idImage)
    {
        _tutTalking = Instantiate(Resources.Load("TutorialTalking")) as GameObject;
        _tutTalking.GetComponent<TutorialTalking>().SettextTalking(idtext, idImage);
        _tutTalking.GetComponent<TutorialTalking>()._UIGamePlay = gameObject;
        _tutTalking.transform.SetParent(pointMid);
        _tutTalking.transform.localScale = Vector3.one;
        _tutTalking.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }
    #region Tutorial
    public void CompleteTalking()
    {
    }
    /// <summary>
    /// The attack tutorial. An overlay is placed over the attack button, and its highlight is sized
    /// to the button.
    /// </summary>
    public void TutorialAttack()
    {
        if (_tut != null)
        {
            _tut.GetComponent<TutorialText>().DestroyAll();
        }
        tu = Instantiate(Resources.Load("Tutorial")) as GameObject;
        tu.transform.SetParent(pointMid);
        tu.transform.localScale = Vector3.one;
        tu.transform.position = BtnAttack.transform.position;
        tu.GetComponent<TutorialController>()._Object = gameObject;
        tu.GetComponent<TutorialController>().Image.GetComponent<RectTransform>().sizeDelta = BtnAttack.GetComponent<RectTransform>().sizeDelta;
        // The attack button and the text are moved into the overlay at sibling index 1, so they
        // draw above its first child. InstanceGhostTut moves the button back to LowerRight.
        BtnAttack.transform.SetParent(tu.transform);
        BtnAttack.transform.SetSiblingIndex(1);
        Tuttext(1, -1);
        _tut.transform.SetParent(tu.transform);
        _tut.transform.SetSiblingIndex(1);
    }
    /// <summary>
    /// Works the same way for the first skill icon, with the overlay image hidden. A click on the
    /// icon is forwarded to the overlay's hand handler. BtnSkillComback returns the icon and
    /// removes every listener, including the skill's own.
    /// </summary>
    public void TutorialSkill()
    {
        tu = Instantiate(Resources.Load("Tutorial")) as GameObject;
        tu.transform.SetParent(pointMid);
        tu.transform.localScale = Vector3.one;
        tu.transform.position = iconSkills[0].transform.position;
        tu.GetComponent<TutorialController>()._Object = gameObject;
        tu.GetComponent<TutorialController>().Image.gameObject.SetActive(false);
        iconSkills[0].transform.SetParent(tu.transform);
        iconSkills[0].transform.SetSiblingIndex(1);
        iconSkills[0].GetComponent<Button>().onClick.AddListener(() =>
        {
            tu.GetComponent<TutorialController>().OnclickHandTutorial();
        });
        tu.transform.SetParent(bgTutorial.transform);
        Tuttext(19, -1);
        _tut.transform.SetParent(tu.transform);
        _tut.transform.SetSiblingIndex(1);
    }
    /// <summary>
    /// Raises GameManager.isStop to 1 before the talking panel appears.
    /// </summary>
    public void SpawnTalkingTut()
    {
        GameManager.isStop = 1;
        TuttextTalking(0, 1);
    }
    /// <summary>
    /// Runs on a loss at tutorial step 0. It rewrites the team to hero 0 alone at level 1, locks
    /// the other two positions (level 0, -1 in heroesBattle), and zeroes six skill levels on hero
    /// ids 0 to 2 in DataController.
    /// </summary>
    public void TutorialSweatSay()
    {
        for (int i = 0; i < 3; i++)
        {
            if (i == 0)
            {
                GameManager.heroesBattle[i] = 0;
                GameManager.levelHero[i] = 1;
            }
            else
            {
                GameManager.levelHero[i] = 0;
                GameManager.heroesBattle[i] = -1;
            }
        }
        for (int i = 0; i < 3; i++)
        {
            HeroInfo _Inf = DataController.GetHeroByID(i);
            _Inf.lvlSk[0] = 0;
            _Inf.lvlSk[1] = 0;
            _Inf.lvlSk[2] = 0;
            _Inf.lvlSk[3] = 0;
            _Inf.lvlSk[4] = 0;
            _Inf.lvlSk[5] = 0;
        }
        // Advances the tutorial, then starts the fade chain: InstanceBgBlackTut, then FadeBg, then
        // DestroyBGTUt.
        GameManager.Tutorial++;
        InstanceBgBlackTut();
    }
    /// <summary>
    /// Fades a black screen in over 2 seconds; FadeBg runs when it is fully opaque.
    /// </summary>
    void InstanceBgBlackTut()
    {
        _bgTut = Instantiate(Resources.Load("BgTut")) as GameObject;
        _bgTut.transform.SetParent(pointMid);
        _bgTut.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        _bgTut.GetComponent<Image>().DOFade(1, 2).SetEase(Ease.Linear).OnComplete(FadeBg);
    }
    /// <summary>
    /// Behind the black screen it sets isStop to 2, spawns a sword at (0, -2), points the camera at
    /// the sword and moves the pet beside it.
    /// </summary>
    void FadeBg()
    {
        GameManager.isStop = 2;
        GameObject sword = Instantiate(Resources.Load("PlayerGP/Sword"),
         new Vector3(0, -2, 0), Quaternion.identity) as GameObject;
        _cam1.CameraTargets[0].TargetTransform = sword.transform;
        _Pet.transform.position = sword.transform.position + new Vector3(1, 1, 0);
        // The fade out waits 1 second and then takes 1.5 seconds. DestroyBGTUt then removes the
        // black screen and opens talking text 7.
        _bgTut.GetComponent<Image>().DOFade(0, 1.5f).SetEase(Ease.Linear).OnComplete(DestroyBGTUt).SetDelay(1f);
    }
    void DestroyBGTUt()
    {
        if (_bgTut != null)
        {
            Destroy(_bgTut);
        }
        TuttextTalking(7, 0);
    }
    public void TutorialKillBigBoss()
    {
        InstanceTwoCom();
    }
    /// <summary>
    /// Hero ids 1 and 2 join in the next free slots, at x = 7 and y = -1 and 0. Their HUD bars come
    /// from positions 1 and 2.
    /// </summary>
    void InstanceTwoCom()
    {
        NextWave = true;
        for (int i = 1; i < 3; i++)
        {
            GameManager.heroesBattle[i] = i;
            _allheroes[maxHeroesBattle] = Instantiate(Resources.Load("PlayerGP/" + i),
            new Vector3(7, -2 + i, 0), Quaternion.identity) as GameObject;
            _allheroes[maxHeroesBattle].GetComponent<PlayerController>()._UIGamePlay = GetComponent<UIGamePlayController>();
            _allheroes[maxHeroesBattle].GetComponent<PlayerController>().idPos = maxHeroesBattle;
            _allheroes[maxHeroesBattle].GetComponent<PlayerController>().clipExpHero = clipExpHero[i];
            _allheroes[maxHeroesBattle].GetComponent<PlayerController>().clipHp = clipHp[i];
            _allheroes[maxHeroesBattle].GetComponent<PlayerController>().textHp = TextHpHero[i];
            GameManager.AllHeroes.Add(_allheroes[maxHeroesBattle]);
            _allheroes[maxHeroesBattle].transform.SetParent(Land);
            maxHeroesBattle++;
        }
        SetIconHero();
        SetTextLevel();
        // With count at 2 and isComplete already true, InstanceWave spawns on its third call. Run
        // starts the walk 1 second later.
        count = 2;
        isComplete = true;
        Invoke("Run", 1);
    }
    /// <summary>
    /// Sends each live hero to the wave start: the hero in slot 0 to x = -10.5, the others to
    /// -11.5, each on its own lane.
    /// </summary>
    void Run()
    {
        for (int i = 0; i < maxHeroesBattle; i++)
        {
            if (_allheroes[i] != null && !_allheroes[i].GetComponent<PlayerController>().isDeath)
            {
                if (i == 0)
                {
                    _allheroes[i].GetComponent<PlayerController>().CheckMoveWave(new Vector3(-10.5f, localY[i], 0));
                }
                else
                {
                    _allheroes[i].GetComponent<PlayerController>().CheckMoveWave(new Vector3(-11.5f, localY[i], 0));
                }
            }
        }
    }
    public void InstanceGhostTut()
    {
        BtnAttack.transform.SetParent(LowerRight);
    }
    public void BtnSkillComback()
    {
        if (_tut != null)
        {
            _tut.GetComponent<TutorialText>().DestroyAll();
        }
        bgTutorial.SetActive(false);
        iconSkills[0].transform.SetParent(LowerRight);
        iconSkills[0].GetComponent<Button>().onClick.RemoveAllListeners();
    }
    #endregion
    void InstancePlayerNormal()
    {
        // The camera starts on the enemy spawner; checkWhenChangePlayer later retargets it.
        _cam1.CameraTargets[0].TargetTransform = _SpawnEnemy.transform;
        for (int i = 0; i < GameManager.heroesBattle.Length; i++)
        {
            // A -1 entry in heroesBattle is skipped, but slots stay packed while the HUD index
            // keeps the team position. With heroesBattle {2, -1, 0}, slot 0 is hero 2 with
            // clipHp[0] and slot 1 is hero 0 with clipHp[2].
            if (GameManager.heroesBattle[i] != -1)
            {
                _allheroes[maxHeroesBattle] = Instantiate(Resources.Load("PlayerGP/" + GameManager.heroesBattle[i]),
                new Vector3(0, -2, 0), Quaternion.identity) as GameObject;
                _allheroes[maxHeroesBattle].GetComponent<PlayerController>()._UIGamePlay = GetComponent<UIGamePlayController>();
                _allheroes[maxHeroesBattle].GetComponent<PlayerController>().idPos = maxHeroesBattle;
                _allheroes[maxHeroesBattle].GetComponent<PlayerController>().clipExpHero = clipExpHero[i];
                _allheroes[maxHeroesBattle].GetComponent<PlayerController>().clipHp = clipHp[i];
                _allheroes[maxHeroesBattle].GetComponent<PlayerController>().textHp = TextHpHero[i];
                GameManager.AllHeroes.Add(_allheroes[maxHeroesBattle]);
                _allheroes[maxHeroesBattle].transform.SetParent(Land);
                // The first hero spawned becomes the leader. It takes perHp and manual control,
                // and sets idHrUse for the cooldown fill.
                if (maxHeroesBattle == 0)
                {
                    _Player = _allheroes[0];
                    _Player.GetComponent<PlayerController>().perHP = perHp;
                    idHrUse = _Player.GetComponent<PlayerController>().idHr;
                    _Player.GetComponent<PlayerController>().isPlayerCom = false;
                    _Player.GetComponent<PlayerController>().isManager = true;
                    _Player.GetComponent<PlayerController>().ShowEffControl();
                }
                maxHeroesBattle++;
            }
        }
        // Heroes are placed after all have spawned: slot 0 at x = -10.5, the rest at -11.5.
        for (int i = 0; i < maxHeroesBattle; i++)
        {
            if (i == 0)
            {
                _allheroes[i].transform.localPosition = new Vector3(-10.5f, localY[i], 0);
            }
            else
            {
                _allheroes[i].transform.localPosition = new Vector3(-11.5f, localY[i], 0);
            }
        }
        // Runs after spawning, because ChallengePlayer only reaches heroes already in _allheroes.
        SetChallenge();
    }
    /// <summary>
    /// key_EasyHardHelll 0 applies no challenge. A value of 1 applies the stage's challenge in
    /// column 0. A value of 2 applies column 1, then column 0.
    /// </summary>
    void SetChallenge()
    {
        if (GameManager.key_EasyHardHelll == 1)
        {
            Challenge(0);
        }
        else
        if (GameManager.key_EasyHardHelll == 2)
        {
            Challenge(1);
            Challenge(0);
        }
    }
    /// <summary>
    /// The challenge id comes from idChallenge[crrStage][HardHell]. Ids 0, 2, 3, 4, 8 and 10 to 15
    /// pass conditionChallenge's percent to every hero as types 0 to 10. Ids 1, 5, 6 and 7 set
    /// flags read elsewhere, 9 zeroes the talent copies, and any other id does nothing.
    /// </summary>
    void Challenge(int HardHell)
    {
        switch (GameManager.idChallenge[crrStage][HardHell])
        {
            case 0:
                ChallengePlayer(GameManager.conditionChallenge[crrStage][HardHell], 0);
                break;
            case 1:
                isNotGhost = true;
                break;
            case 2:
                ChallengePlayer(GameManager.conditionChallenge[crrStage][HardHell], 1);
                break;
            case 3:
                ChallengePlayer(GameManager.conditionChallenge[crrStage][HardHell], 2);
                break;
            case 4:
                ChallengePlayer(GameManager.conditionChallenge[crrStage][HardHell], 3);
                break;
            case 5:
                isChallengeCDSkill = true;
                break;
            case 6:
                NotRecoverHpWave = true;
                break;
            case 7:
                isDesHpPerWave = true;
                break;
            case 8:
                ChallengePlayer(GameManager.conditionChallenge[crrStage][HardHell], 4);
                break;
            case 9:
                SetValueSkillTreeFake(true);
                break;
            case 10:
                ChallengePlayer(GameManager.conditionChallenge[crrStage][HardHell], 5);
                break;
            case 11:
                ChallengePlayer(GameManager.conditionChallenge[crrStage][HardHell], 6);
                break;
            case 12:
                ChallengePlayer(GameManager.conditionChallenge[crrStage][HardHell], 7);
                break;
            case 13:
                ChallengePlayer(GameManager.conditionChallenge[crrStage][HardHell], 8);
                break;
            case 14:
                ChallengePlayer(GameManager.conditionChallenge[crrStage][HardHell], 9);
                break;
            case 15:
                ChallengePlayer(GameManager.conditionChallenge[crrStage][HardHell], 10);
                break;
        }
    }
    /// <summary>
    /// Only live heroes receive the reduction. A hero added later, as in InstanceTwoCom, does not.
    /// </summary>
    void ChallengePlayer(int percentDes, int typeChallenge)
    {
        for (int i = 0; i < maxHeroesBattle; i++)
        {
            if (_allheroes[i] != null && !_allheroes[i].GetComponent<PlayerController>().isDeath)
            {
                _allheroes[i].GetComponent<PlayerController>().DesChallenge(percentDes, typeChallenge);
            }
        }
    }
    /// <summary>
    /// Copies the real talent levels into the Fake arrays used in battle, or zeroes them for
    /// challenge 9. Start calls it with false before SetChallenge, so a challenge zeroing stays.
    /// </summary>
    void SetValueSkillTreeFake(bool isChallenge)
    {
        if (!isChallenge)
        {
            for (int i = 0; i < GameManager.levelTalentAtk.Length; i++)
            {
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
        else
        {
            for (int i = 0; i < GameManager.levelTalentAtk.Length; i++)
            {
                GameManager.levelTalentAtkFake[i] = 0;
            }
            for (int i = 0; i < GameManager.levelTalentDef.Length; i++)
            {
                GameManager.levelTalentDefFake[i] = 0;
            }
            for (int i = 0; i < GameManager.levelTalentSupport.Length; i++)
            {
                GameManager.levelTalentSupportFake[i] = 0;
            }
        }
    }
    /// <summary>
    /// Shrinks one hero id's row by a percent and truncates it to whole seconds. A 16-second
    /// cooldown with 25 gives 16 - 4 = 12, and 27 with 10 gives 24.3, which becomes 24. Calls add
    /// up, because each one shrinks the current value.
    /// </summary>
    public void SetMaxCoolDown(int idHr, float percentCD)
    {
        for (int i = 0; i < 3; i++)
        {
            maxcoolDownSkill[idHr][i] = (int)(maxcoolDownSkill[idHr][i] -
            maxcoolDownSkill[idHr][i] * percentCD / 100);
        }
        // With the cooldown challenge active, every row is stretched after each shrink.
        if (isChallengeCDSkill)
        {
            SetCoolDownChallenge();
        }
    }
    /// <summary>
    /// Multiplies all rows by 1.5 and truncates: 12 becomes 18 and 15 becomes 22. Zero rows stay
    /// zero. Each call stretches the current values again.
    /// </summary>
    void SetCoolDownChallenge()
    {
        for (int i = 0; i < maxcoolDownSkill.Length; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                maxcoolDownSkill[i][j] = (int)(maxcoolDownSkill[i][j] +
                maxcoolDownSkill[i][j] / 2);
            }
        }
    }
    /// <summary>
    /// idPreset indexes the shake presets set up on the camera's shake component.
    /// </summary>
    public void ShakeCamera(int idPreset)
    {
        Com.LuisPedroFonseca.ProCamera2D.ShakePreset _Shake = Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake.Instance.ShakePresets[idPreset];
        Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake.Instance.Shake(_Shake);
    }
    /// <summary>
    /// Only the last stage of each map shows a boss portrait. Stage 23 gives (23 + 1) % 12 == 0 and
    /// uses spriteAvarBoss[1].
    /// </summary>
    void SetAvarBoss()
    {
        if ((crrStage + 1) % 12 == 0)
        {
            avarBoss.SetActive(true);
            avarBoss.GetComponent<Image>().sprite = spriteAvarBoss[crrStage / 12];
            avarBoss.GetComponent<Image>().SetNativeSize();
        }
    }
    /// <summary>
    /// Formats minutes and seconds, zero-padding seconds below 10: 125.7 gives "2:05" and 70 gives
    /// "1:10". A slightly negative value on the losing frame also truncates to "0:00".
    /// </summary>
    void SetTextTime()
    {
        if (((int)(curTimeBattle % 60)) < 10)
        {
            TextTime.text = (int)(curTimeBattle / 60) + ":0" + (int)(curTimeBattle % 60);
        }
        else
        {
            TextTime.text = (int)(curTimeBattle / 60) + ":" + (int)(curTimeBattle % 60);
        }
    }
    /// <summary>
    /// The map name comes from crrStage / 12, and the stage label counts from 1, so stage 0 reads
    /// "Stage 1".
    /// </summary>
    void SetTextMapAndStage()
    {
        // One name for each of the seven maps (stages 0 to 83).
        string[] DataNameMap = { "Lightka", "Fronticer", "Ennutrop", "Frozen", "Desitisen", "Stormhold", "Shadowreach" };
        int idMap = crrStage / 12;
        TextNameMap.text = DataNameMap[idMap] + " Kingdom";
        TextStage.text = "Stage " + (crrStage + 1);
        // The stage banner slides in over 1 second. CompleteBgInfo holds it for 3 seconds of
        // scaled time, then AfterShowBgInfo slides it out and HideBgInfo hides it, with a scroll
        // sound at each step.
        bgInfoStage.DOLocalMoveX(-250, 1).SetEase(Ease.Linear).OnComplete(CompleteBgInfo);
        _MissionGP.GetComponent<TextMissionGamePlay>().SetNameMission(crrStage);
        _MissionGP.GetComponent<TextMissionGamePlay>().SetTextChallenge(crrStage, true);
    }
    void CompleteBgInfo()
    {
        Invoke("AfterShowBgInfo", 3);
    }
    void AfterShowBgInfo()
    {
        MasterAudio.PlaySound("UISFX", 1, null, 0, "openPaperScroll", null, false, false);
        bgInfoStage.DOLocalMoveX(250, 1).SetEase(Ease.Linear).OnComplete(HideBgInfo);
    }
    void HideBgInfo()
    {
        MasterAudio.PlaySound("UISFX", 1, null, 0, "closePaperScroll", null, false, false);
        bgInfoStage.gameObject.SetActive(false);
    }
    /// <summary>
    /// Both handlers write by mission position: completion sets 1, failure sets 0, and each stores
    /// the reported progress.
    /// </summary>
    void OnMissionCompleted(int idMission, int idPos, int cnt)
    {
        isFinishMission[idPos] = 1;
        progressMissionGP[idPos] = cnt;
    }
    void OnMissionFailed(int idMission, int idPos, int cnt)
    {
        isFinishMission[idPos] = 0;
        progressMissionGP[idPos] = cnt;
    }
    #region SkillControl
    /// <summary>
    /// Shows every silence cover over the skill buttons; EndSilentSkill hides them all.
    /// </summary>
    public void SilentSkill()
    {
        for (int i = 0; i < silentSkills.Length; i++)
        {
            silentSkills[i].SetActive(true);
        }
    }
    public void EndSilentSkill()
    {
        for (int i = 0; i < silentSkills.Length; i++)
        {
            silentSkills[i].SetActive(false);
        }
    }
    /// <summary>
    /// Fills the skill bar for one hero id and stores that hero's info in _InfoHr.
    /// </summary>
    void SetIconSkill(int idHero)
    {
        _InfoHr = DataController.GetHeroByID(idHero);
        for (int i = 0; i < ImageSkill.Length; i++)
        {
            // Each hero owns six consecutive icons, so hero 2 uses icons 12 to 17.
            Sprite Sp = Resources.Load<Sprite>("IconSkill/" + (i + idHero * 6));
            ImageSkill[i].sprite = Sp;
            ImageSkill[i].SetNativeSize();
            // A skill at level 0 is greyed out with _Gray, and its raycast is turned off so it
            // cannot be pressed.
            if (_InfoHr.lvlSk[i] > 0)
            {
                iconSkills[i].GetComponent<Image>().raycastTarget = true;
                ImageSkill[i].material = null;
            }
            else
            {
                iconSkills[i].GetComponent<Image>().raycastTarget = false;
                ImageSkill[i].material = _Gray;

            }
        }
        // The attack button also changes to the chosen hero's sprite.
        BtnAttack.sprite = spriteBtnAtk[idHero];
        BtnAttack.SetNativeSize();
    }
    #endregion
    /// <summary>
    /// Shows a portrait for each filled team position and hides the portrait of each -1 entry.
    /// </summary>
    void SetIconHero()
    {
        for (int i = 0; i < IconHero.Length; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                bgIconHero[i].gameObject.SetActive(true);
                IconHero[i].sprite = spriteHero[GameManager.heroesBattle[i]];
                IconHero[i].SetNativeSize();
            }
            else
            {
                bgIconHero[i].gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Levels are looked up by hero id, not by team position.
    /// </summary>
    public void SetTextLevel()
    {
        for (int i = 0; i < TextLevelHero.Length; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                TextLevelHero[i].text = GameManager.levelHero[GameManager.heroesBattle[i]].ToString();
            }
        }
    }
    /// <summary>
    /// Stores the leader's health percent for the next spawn and marks that mission's progress as
    /// 100.
    /// </summary>
    public void checkHealthLeader(int percent, int idPos)
    {
        perHp = percent;
        progressMissionGP[idPos] = 100;
    }
    public void checkCompleteMission(int idPos)
    {
        isFinishMission[idPos] = 1;
    }
    /// <summary>
    /// Runs only while Update's battle clock runs, so both timers pause between waves.
    /// </summary>
    void InstanceGhost()
    {
        timeGhostBlack += Time.deltaTime;
        timeGhostWhite += Time.deltaTime;
        // Every 40 seconds there is a 50% chance of a dark ghost. Random.Range with int bounds
        // excludes the top, so it picks Ghost1 to Ghost3. The ghost joins AllEnemies at the
        // spawner's monster level.
        if (timeGhostBlack > 40)
        {
            timeGhostBlack = 0;
            int rollBlack = Random.Range(0, 100);
            if (rollBlack < 50)
            {
                GameObject ghost = Instantiate(Resources.Load("Enemy/Ghost" + Random.Range(1, 4))) as GameObject;
                ghost.GetComponent<EnemyController>().pointText = pointCanvasText;
                ghost.GetComponent<EnemyController>().notRune = isNotGhost;
                ghost.GetComponent<EnemyController>().lvEnemy = _SpawnEnemy.Monsterlevel;
                GameManager.AllEnemies.Add(ghost);
            }
        }
        // Every 60 seconds there is a 40% chance of a white ghost from prefabs 0 to 2. White
        // ghosts are not added to AllEnemies.
        if (timeGhostWhite > 60)
        {
            timeGhostWhite = 0;
            int rollWhite = Random.Range(0, 100);
            if (rollWhite < 40)
            {
                Instantiate(Resources.Load("WhiteGhost/" + Random.Range(0, 3)));
            }
        }
    }
    /// <summary>
    /// Stages 0 to 23 each have their own background, later stages share "BgGP/24", and a negative
    /// stage uses "BgGP/00".
    /// </summary>
    public void InstanceBg()
    {
        GameObject tc;
        if (crrStage >= 0)
        {
            if (crrStage < 24)
            {
                tc = Instantiate(Resources.Load<GameObject>("BgGP/" + crrStage + ""));
            }
            else
            {
                tc = Instantiate(Resources.Load<GameObject>("BgGP/24"));
            }
        }
        else
        {
            tc = Instantiate(Resources.Load<GameObject>("BgGP/00"));
        }
        tc.transform.SetParent(pointBG);
        tc.transform.localPosition = Vector3.zero;
        tc.transform.localScale = Vector3.one;
        // The three layers kept here are the ones AfterMove scrolls, each by a different distance
        // over the same 3.5 seconds.
        Land = tc.GetComponent<BackgroundGP>()._Land;
        Middle = tc.GetComponent<BackgroundGP>()._Middle;
        After = tc.GetComponent<BackgroundGP>()._After;
    }
    /// <summary>
    /// Splits an enemy's experience among the live heroes. The hero whose idHr matches _idHr gets
    /// 70%, and the rest share the remainder equally. A lone survivor gets all of it.
    /// </summary>
    public void SetExpAllHeroes(int _idHr, int expEnemy)
    {
        int liveNumber = 0;
        for (int i = 0; i < maxHeroesBattle; i++)
        {
            if (_allheroes[i] != null && !_allheroes[i].GetComponent<PlayerController>().isDeath)
            {
                liveNumber++;
            }
        }
        // expEnemy * 7 / 10 is integer division, so the rounding call changes nothing. For 10 exp
        // with three live heroes, the matching hero gets 7 and each other gets 3 / 2 = 1.
        int expMore = Mathf.RoundToInt(expEnemy * 7 / 10);
        int exp = expEnemy - expMore;
        for (int i = 0; i < maxHeroesBattle; i++)
        {
            if (_allheroes[i] != null && !_allheroes[i].GetComponent<PlayerController>().isDeath)
            {
                if (liveNumber == 1)
                {
                    _allheroes[i].GetComponent<PlayerController>().SetExpKillEnemy(expEnemy);
                }
                else
                {
                    if (_allheroes[i].GetComponent<PlayerController>().idHr == _idHr)
                    {
                        _allheroes[i].GetComponent<PlayerController>().SetExpKillEnemy(expMore);
                    }
                    else
                    {
                        _allheroes[i].GetComponent<PlayerController>().SetExpKillEnemy(exp / (liveNumber - 1));
                    }
                }
            }
        }
    }
    /// <summary>
    /// Always returns the leader to manual control, whatever isAuto holds.
    /// </summary>
    public void EndHowling()
    {
        _Player.GetComponent<PlayerController>().isPlayerCom = false;
    }
    /// <summary>
    /// The pet spawns 1 unit left of the leader and keeps references to the leader and to this
    /// controller.
    /// </summary>
    void InstancePet()
    {
        _Pet = Instantiate(Resources.Load("Pet"), _Player.transform.position - new Vector3(1, 0, 0), Quaternion.identity) as GameObject;
        _Pet.GetComponent<PetController>().Player = _Player;
        _Pet.GetComponent<PetController>()._UIGamePlay = gameObject;
    }
    /// <summary>
    /// Ticks the slot timers and clears each hero's cooling flags, then draws the buttons for the
    /// controlled slot.
    /// </summary>
    void SetClipCoolDown()
    {
        // The outer loop runs over skill buttons and the inner loop over slots, so each
        // [slot][skill] timer drops once per frame.
        for (int i = 0; i < iconSkills.Length; i++)
        {
            for (int j = 0; j < maxHeroesBattle; j++)
            {
                if (_allheroes[j] != null)
                {
                    numbercoolDown[j][i] -= Time.deltaTime;
                    if (numbercoolDown[j][0] <= 0)
                    {
                        _allheroes[j].GetComponent<PlayerController>().coolingSkill1 = false;
                    }
                    if (numbercoolDown[j][1] <= 0)
                    {
                        // While isSkill2Assassin is set, hero id 3's second skill first runs the
                        // 7-second phase from SetNumberCoolDown. When that reaches zero, the full
                        // maxcoolDownSkill[3][1] starts, and coolingSkill2 stays set through both
                        // phases.
                        if (!isSkill2Assassin || _allheroes[j].GetComponent<PlayerController>().idHr != 3)
                        {
                            _allheroes[j].GetComponent<PlayerController>().coolingSkill2 = false;
                        }
                        else
                        {
                            isSkill2Assassin = false;
                            numbercoolDown[j][1] = maxcoolDownSkill[3][1];
                        }
                    }
                    if (numbercoolDown[j][2] <= 0)
                    {
                        _allheroes[j].GetComponent<PlayerController>().coolingSkill3 = false;
                    }
                }
            }
        }
        // The display follows the slot in idHrControl, but divides by the idHrUse hero's base
        // cooldown.
        for (int i = 0; i < iconSkills.Length; i++)
        {
            if (numbercoolDown[idHrControl][i] > 0)
            {
                clipCoolDown[i].gameObject.SetActive(true);
                // The label shows whole seconds rounded up by one: 3.2 shows "4".
                TextTimeSkill[i].text = (int)(numbercoolDown[idHrControl][i] + 1) + "";
                iconSkills[i].GetComponent<Button>().interactable = false;
                // During that first phase the fill freezes, and the button is not re-enabled at
                // zero.
                if (!isSkill2Assassin)
                {
                    clipCoolDown[i].fillAmount = numbercoolDown[idHrControl][i] / (int)maxcoolDownSkill[idHrUse][i];
                }
            }
            else
            {
                if (!isSkill2Assassin)
                {
                    numbercoolDown[idHrControl][i] = 0;
                    iconSkills[i].GetComponent<Button>().interactable = true;
                    clipCoolDown[i].gameObject.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Ends the first phase early and starts the full cooldown on slot idP.
    /// </summary>
    public void EndSkill2Assassin(int idP)
    {
        isSkill2Assassin = false;
        numbercoolDown[idP][1] = (int)maxcoolDownSkill[3][1];
    }
    /// <summary>
    /// Takes half a second off the third skill of slot idP.
    /// </summary>
    public void DesCooldownSkillTanker(int idP)
    {
        numbercoolDown[idP][2] -= 0.5f;
    }
    /// <summary>
    /// Pauses the game and opens the settings panel under pointMid.
    /// </summary>
    public void OnclickPause()
    {
        Time.timeScale = 0;
        GameObject tc = Instantiate(Resources.Load("UIGP/systemSetting")) as GameObject;
        tc.GetComponent<SystemSettingController>().pointMid = pointMid;
        SetChild(tc);
    }

    /// <summary>
    /// Moves control to the next slot, recursing past empty slots. At the last index of _allheroes
    /// it returns without switching, so control never wraps to slot 0.
    /// </summary>
    public void ChangeControl()
    {
        if (idHrControl < _allheroes.Length - 1)
        {
            idHrControl++;
            if (_allheroes[idHrControl] != null)
            {
                idHrUse = _allheroes[idHrControl].GetComponent<PlayerController>().idHr;
                checkWhenChangePlayer(idHrControl);
                SetIconSkill(idHrUse);
            }
            else
            {
                ChangeControl();
            }
        }
    }
    /// <summary>
    /// The new leader inherits the auto state, gets the control marker, and becomes the camera and
    /// pet target.
    /// </summary>
    void checkWhenChangePlayer(int slot)
    {
        _Player = _allheroes[slot];
        if (isAuto)
        {
            _Player.GetComponent<PlayerController>().isPlayerCom = true;
        }
        else
        {
            _Player.GetComponent<PlayerController>().isPlayerCom = false;
        }
        _Player.GetComponent<PlayerController>().isManager = true;
        _Player.GetComponent<PlayerController>().ShowEffControl();
        _cam1.CameraTargets[0].TargetTransform = _Player.transform;
        _Pet.GetComponent<PetController>().Player = _Player;
    }
    /// <summary>
    /// Manual skill use only. It is ignored in auto mode and fires the skill of the slot in
    /// idHrControl if that hero is alive.
    /// </summary>
    public void UseSkill(int idSkill)
    {
        if (!isCompleteWave && !isAuto)
        {
            if (_allheroes[idHrControl] != null && !_allheroes[idHrControl].GetComponent<PlayerController>().isDeath)
            {
                switch (idSkill)
                {
                    case 0:
                        _allheroes[idHrControl].GetComponent<PlayerController>().UseSkill1();
                        break;
                    case 1:
                        _allheroes[idHrControl].GetComponent<PlayerController>().UseSkill2();
                        break;
                    case 2:
                        _allheroes[idHrControl].GetComponent<PlayerController>().UseSkill3();
                        break;
                }
            }
        }

    }
    /// <summary>
    /// Takes 2 seconds off each running timer in one slot. A timer can go below zero, and
    /// SetClipCoolDown treats that as ready.
    /// </summary>
    public void DesSkillCooldown(int idPos)
    {
        for (int i = 0; i < 3; i++)
        {
            if (numbercoolDown[idPos][i] > 0)
            {
                numbercoolDown[idPos][i] -= 2;
            }
        }
    }
    /// <summary>
    /// id is the skill 0 to 2, idHr picks the base row and idPos the slot. Hero id 3's second skill
    /// gets a fixed 7-second phase instead of its base value.
    /// </summary>
    public void SetNumberCoolDown(int id, int idHr, int idPos)
    {
        if (idHr == 3 && id == 1)
        {
            isSkill2Assassin = true;
            numbercoolDown[idPos][id] = 7;
        }
        else
        {
            numbercoolDown[idPos][id] = (int)maxcoolDownSkill[idHr][id];
        }
    }
    #region Blink
    /// <summary>
    /// Blink locks for 10 seconds, with its button unclickable until CooldownClipBlink counts the
    /// time down.
    /// </summary>
    public void CooldownBlink()
    {
        timeBlink = 10;
        BtnBlink.raycastTarget = false;
    }
    void CooldownClipBlink()
    {
        if (timeBlink > 0)
        {
            timeBlink -= Time.deltaTime;
            textBlink.gameObject.SetActive(true);
            textBlink.text = (int)(timeBlink + 1) + "";
        }
        else
        {
            textBlink.gameObject.SetActive(false);
            BtnBlink.raycastTarget = true;
            timeBlink = 0;
        }
        // The fill grows as the cooldown drains: 7.5 seconds left gives 1 - 0.75 = 0.25.
        ClipBlink.fillAmount = 1 - timeBlink / 10;
    }
    #endregion
    #region ControllPlayerNormal
    /// <summary>
    /// Attack is blocked in auto mode and after MakeWinHeroes or Lose set isStop. Blink is allowed
    /// in auto mode.
    /// </summary>
    public void PlayerAttack()
    {
        if (!isCompleteWave && !isAuto && !isStop)
        {
            _Player.GetComponent<PlayerController>().OnclickAttack();
        }
    }
    public void PlayerBlink()
    {
        if (!isCompleteWave && !isStop)
        {
            _Player.GetComponent<PlayerController>().OnclickBlink();
        }
    }
    public void PlayerMoveStart()
    {
        JoytickFake.SetActive(false);
    }
    /// <summary>
    /// A drag in auto mode hands the leader to the player until PlayerStop gives control back. The
    /// fake joystick is hidden while dragging.
    /// </summary>
    public void PlayerMove(Vector2 _vector2)
    {
        if (isAuto)
        {
            _Player.GetComponent<PlayerController>().isPlayerCom = false;
        }
        JoytickFake.SetActive(false);
        if (!isCompleteWave && !isStop && !NextWave)
        {
            _Player.GetComponent<PlayerController>().OnMoveJoy(_vector2);
            _Pet.GetComponent<PetController>().ChangeIsMove();
            // On the first move at tutorial step 0, the hand fades out and TutorialAttack follows.
            // TutorialNoSave stops this repeating.
            if (GameManager.Tutorial == 0 && GameManager.TutorialNoSave == 0)
            {
                bgTutorial.SetActive(false);
                HandMove.GetComponent<Image>().DOFade(0, 0.5f).SetEase(Ease.Linear).OnComplete(TutorialAttack);
                GameManager.TutorialNoSave++;
            }
        }
    }
    /// <summary>
    /// Releasing the joystick restores auto control and shows the fake joystick again.
    /// </summary>
    public void PlayerStop()
    {
        if (isAuto)
        {
            _Player.GetComponent<PlayerController>().isPlayerCom = true;
        }
        JoytickFake.SetActive(true);
        if (!isCompleteWave && !isStop)
        {
            _Player.GetComponent<PlayerController>().OnStopPlayer();
        }
    }
    #endregion
    #region NextWaveAndNextStage
    /// <summary>
    /// Ends a wave. It shows the banner, schedules the move in 4 seconds, and sends every live hero
    /// except the leader to Win(0). The per-wave challenge damage hits every live hero, including
    /// the leader.
    /// </summary>
    public void StopPlayerCom()
    {
        ShowLetGo();
        Invoke("WaitNextWave", 4);
        for (int i = 0; i < maxHeroesBattle; i++)
        {
            if (_allheroes[i] != null && !_allheroes[i].GetComponent<PlayerController>().isDeath)
            {
                if (_allheroes[i] != _Player)
                {
                    _allheroes[i].GetComponent<PlayerController>().Win(0);
                }
                // Set only by challenge 7.
                if (isDesHpPerWave)
                {
                    _allheroes[i].GetComponent<PlayerController>().DesHpChallengePerWave();
                }
            }
        }
    }
    void WaitNextWave()
    {
        MovePlayer(_SpawnEnemy.countWave);
    }
    /// <summary>
    /// Skips the 4-second wait. CancelInvoke keeps the scheduled call from moving the team a second
    /// time, and the NextWave check ignores calls once AfterMove has begun.
    /// </summary>
    public void EndWaitNextWave()
    {
        if (!NextWave)
        {
            CancelInvoke("WaitNextWave");
            WaitNextWave();
        }
    }
    void ShowLetGo()
    {
        GameManager.NextWave = true;
        LetGo.SetActive(true);
    }
    void HideLetGo()
    {
        LetGo.SetActive(false);
    }
    /// <summary>
    /// Scrolls the land, middle and back layers left by 9.2, 2.2 and 0.8 over 3.5 seconds. Only the
    /// land tween reports completion.
    /// </summary>
    void AfterMove()
    {
        isComplete = false;
        NextWave = true;
        Land.DOMoveX(Land.transform.position.x - 9.2f, 3.5f).SetEase(Ease.Linear).OnComplete(CompleteRunBG);
        Middle.DOMoveX(Middle.transform.position.x - 2.2f, 3.5f).SetEase(Ease.Linear);
        After.DOMoveX(After.transform.position.x - 0.8f, 3.5f).SetEase(Ease.Linear);
    }
    void CompleteRunBG()
    {
        isComplete = true;
        InstanceWave();
    }
    /// <summary>
    /// Every call lowers count, and enemies spawn only when count reaches -1 while isComplete is
    /// set. MovePlayer with three live heroes sets count to 3, so the fourth call spawns, whichever
    /// of them comes from CompleteRunBG. A negative stage spawns the boss instead.
    /// </summary>
    public void InstanceWave()
    {
        count--;
        if (count <= -1 && isComplete)
        {
            GameManager.NextWave = false;
            NextWave = false;
            for (int i = 0; i < maxHeroesBattle; i++)
            {
                if (_allheroes[i] != null && !_allheroes[i].GetComponent<PlayerController>().isDeath)
                {
                    _allheroes[i].GetComponent<PlayerController>().Continue();
                }
            }
            HideLetGo();
            if (crrStage >= 0)
            {
                _SpawnEnemy.InstanceEnemy();
            }
            else
            {
                _SpawnEnemy.InstanceBoss();
            }
        }
    }
    /// <summary>
    /// Walks each live hero to the next wave's x from localX, each in its own lane. The first live
    /// hero goes 1 unit further ahead. With countWave 1, that hero targets x = 0 and the others -1.
    /// </summary>
    public void MovePlayer(int countWave)
    {
        count = 0;
        for (int i = 0; i < maxHeroesBattle; i++)
        {
            if (_allheroes[i] != null && !_allheroes[i].GetComponent<PlayerController>().isDeath)
            {
                // count numbers the live heroes, and the final value feeds InstanceWave's
                // countdown.
                if (count == 0)
                {
                    _allheroes[i].GetComponent<PlayerController>().CheckMoveWave(new Vector3(localX[countWave] + 1, localY[i], 0));
                }
                else
                {
                    _allheroes[i].GetComponent<PlayerController>().CheckMoveWave(new Vector3(localX[countWave], localY[i], 0));
                }
                count++;
            }
        }
        // Starts the scroll, then heals each live hero by 8 through BuffPercent unless challenge 6
        // is active.
        AfterMove();
        BuffHpAllHero(0, 0, true);
    }
    /// <summary>A pickup: the counter adds number and "+number" floats up from the collector.</summary>
    public void InstanceText(Transform point, Text counter, int number)
    {
        // A non-numeric counter counts as 0. A counter showing "12" that receives 5 shows "17".
        int.TryParse(counter.text, out int shown);
        counter.text = (shown + number).ToString();
        GameObject label = new GameObject("+" + number);
        label.AddComponent<Text>().text = "+" + number;
        label.transform.SetParent(pointCanvasText);
        label.transform.position = point.position + new Vector3(0, 1, 0);
        label.transform.DOMoveY(label.transform.position.y + 1, 1).SetEase(Ease.Linear).OnComplete(() => Destroy(label));
    }
    /// <summary>
    /// Adds to a sum that checkEventStage adds to the live heroes' max HP.
    /// </summary>
    public void AddHpMax(float hpmax)
    {
        _maxHpDie += hpmax;
    }
    #endregion
    /// <summary>
    /// Pauses and introduces a monster, unless the battle is already lost.
    /// </summary>
    public void ShowNewMonster(int idMonster)
    {
        if (!GameManager.isLose)
        {
            Time.timeScale = 0;
            GameObject tc = Instantiate(Resources.Load("UIGP/NewMonster")) as GameObject;
            tc.GetComponent<NewMonster>().idSkeleton = idMonster;
            SetChild(tc);
        }
    }
    /// <summary>
    /// Runs once, guarded by isStop, and plays every live hero's Win(1). Setting isStop also blocks
    /// attack, blink and joystick stop.
    /// </summary>
    public void MakeWinHeroes()
    {
        if (!isStop)
        {
            isStop = true;
            for (int i = 0; i < maxHeroesBattle; i++)
            {
                if (_allheroes[i] != null && !_allheroes[i].GetComponent<PlayerController>().isDeath)
                {
                    _allheroes[i].GetComponent<PlayerController>().Win(1);
                }
            }

        }
    }
    /// <summary>
    /// Fires the stage events and checks the hero unlocks before building the win panel, which
    /// receives the stage, its info and each mission result.
    /// </summary>
    public void ShowUIWin()
    {
        checkEventStage();
        checkReceiveHero();
        isWinLose = true;
        GameObject tc = Instantiate(Resources.Load("UIGP/systemWin")) as GameObject;
        tc.GetComponent<SystemWinController>().curStage = crrStage;
        tc.GetComponent<SystemWinController>()._stageInfo = _stageInfo;
        for (int i = 0; i < 3; i++)
        {
            tc.GetComponent<SystemWinController>().isCompleteMission[i] = isFinishMission[i];
        }
        SetChild(tc);
    }
    /// <summary>
    /// Clearing stage 5 or 17 while key_stageEasy has not passed it unlocks hero id 1 or 2 at level
    /// 1. An unlocked hero keeps its level.
    /// </summary>
    void checkReceiveHero()
    {
        if (crrStage == 5 && GameManager.key_stageEasy <= 5)
        {
            if (GameManager.levelHero[1] == 0)
            {
                GameManager.levelHero[1] = 1;
            }
        }
        else
        if (crrStage == 17 && GameManager.key_stageEasy <= 17)
        {
            if (GameManager.levelHero[2] == 0)
            {
                GameManager.levelHero[2] = 1;
            }
        }
    }
    /// <summary>
    /// Runs once, guarded by isStop. It hides the menu buttons and fires the stage events. At
    /// tutorial step 0 the scripted TutorialSweatSay takes the place of the loss panel.
    /// </summary>
    public void Lose(float _time)
    {
        if (!isStop)
        {
            isStop = true;
            isWinLose = true;
            GameManager.isLose = true;
            HideBtnSettingAndMission();
            checkEventStage();
            if (GameManager.Tutorial == 0)
            {
                TutorialSweatSay();
            }
            else
            {
                StartCoroutine(ShowUILose(_time));
            }
        }
    }
    /// <summary>
    /// Waits _Time seconds of scaled time, then shows the loss panel with each mission result and
    /// fires the mission-loss event.
    /// </summary>
    IEnumerator ShowUILose(float _Time)
    {
        yield return new WaitForSeconds(_Time);
        GameObject stLose = Instantiate(Resources.Load("UIGP/systemLose")) as GameObject;
        stLose.GetComponent<SystemLoseController>().curStage = crrStage;
        for (int i = 0; i < 3; i++)
        {
            stLose.GetComponent<SystemLoseController>().isCompleteMission[i] = isFinishMission[i];
        }
        SetChild(stLose);
        EventMissionLose();
    }
    /// <summary>
    /// Sums health over live heroes only and adds the _maxHpDie total. With live current 300, live
    /// max 600 and 400 in _maxHpDie, HealthTeam reports 300 / 1000 = 30.
    /// </summary>
    void checkEventStage()
    {
        countHr = 0;
        curHpall = 0;
        maxHpAll = 0;
        for (int i = 0; i < maxHeroesBattle; i++)
        {
            if (_allheroes[i] != null && !_allheroes[i].GetComponent<PlayerController>().isDeath)
            {
                curHpall += _allheroes[i].GetComponent<PlayerController>().curHealth;
                maxHpAll += _allheroes[i].GetComponent<PlayerController>().hpMax;
                countHr++;
            }
        }
        maxHpAll += _maxHpDie;
        EventManager.TriggerEvent("HealthTeam", (int)(curHpall / maxHpAll * 100), null);
        EventManager.TriggerEvent("UseLeader", null, null);
        EventManager.TriggerEvent("UseHeroInBattle", null, null);
        EventManager.TriggerEvent("UseOneHero", null, null);
        EventManager.TriggerEvent("FinishStageWithTime", null, null);
        EventManager.TriggerEvent("HeroesBattle", null, null);
        // NeverDie reports 1 only when every spawned hero is alive.
        if (countHr < maxHeroesBattle)
            EventManager.TriggerEvent("NeverDie", 0, null);
        else
            EventManager.TriggerEvent("NeverDie", 1, null);
    }
    void EventMissionLose()
    {
        EventManager.TriggerEvent("MissionSystem", 45, 1);
    }
    /// <summary>
    /// Puts a panel under pointMid at the origin with unit scale.
    /// </summary>
    void SetChild(GameObject child)
    {
        child.transform.SetParent(pointMid);
        child.transform.localPosition = Vector3.zero;
        child.transform.localScale = Vector3.one;
    }
    #region pullingGamePlay
    /// <summary>
    /// With isNextWave set, it applies the between-wave heal of 8 unless challenge 6 is active.
    /// Otherwise type 0 gives flat HP and any other type calls BuffPercent in mode 1.
    /// </summary>
    public void BuffHpAllHero(int type, int Hp, bool isNextWave)
    {
        for (int i = 0; i < maxHeroesBattle; i++)
        {
            if (_allheroes[i] != null && !_allheroes[i].GetComponent<PlayerController>().isDeath)
            {
                if (isNextWave)
                {
                    if (!NotRecoverHpWave)
                    {
                        _allheroes[i].GetComponent<PlayerController>().BuffPercent(8, 0);
                    }
                }
                else
                {
                    if (type == 0)
                    {
                        _allheroes[i].GetComponent<PlayerController>().BuffHP(Hp, false);
                    }
                    else
                    {
                        _allheroes[i].GetComponent<PlayerController>().BuffPercent(Hp, 1);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Gives the rune to every live hero.
    /// </summary>
    public void SetRune(int idRune)
    {
        for (int i = 0; i < maxHeroesBattle; i++)
        {
            if (_allheroes[i] != null && !_allheroes[i].GetComponent<PlayerController>().isDeath)
            {
                _allheroes[i].GetComponent<PlayerController>().BuffRune(idRune);
            }
        }
    }
    #endregion
    #region mission
    /// <summary>
    /// Refreshes the stage events first so the panel sees current values. Opening pauses the game
    /// and moves the timer to pointTop, while closing resumes it and moves the timer back.
    /// </summary>
    public void OnclickShowMission()
    {
        checkEventStage();
        BtnMission.interactable = false;
        // The button stays disabled after each press until OpenBox re-enables it.
        if (countShowMis % 2 == 0)
        {
            _MissionGP.SetActive(true);
            _MissionGP.GetComponent<UIMissionChallenge>().OpenUI();
            TimeMission.transform.SetParent(pointTop);
            Time.timeScale = 0;
        }
        else
        {
            _MissionGP.GetComponent<UIMissionChallenge>().CloseUI();
            TimeMission.transform.SetParent(pointUpperLeft);
            Time.timeScale = 1;
        }
        countShowMis++;

    }
    public void OpenBox()
    {
        BtnMission.interactable = true;
    }
    #endregion
    #region ShowNotifice
    /// <summary>
    /// Called from the "NotificeItemsFull" event registered in OnEnable, and shows notice type 14.
    /// </summary>
    public void FullItems(EventParam param)
    {
        ShowNotifice(14);
    }
    public void ShowNotifice(int _type)
    {
        // Only one toast is shown at a time: an older one is destroyed first.
        if (Noti != null)
        {
            Destroy(Noti);
        }
        Noti = Instantiate(Resources.Load("SelectMap/NotificeToast")) as GameObject;
        Noti.transform.SetParent(pointMid);
        Noti.transform.localPosition = Vector3.zero;
        Noti.transform.localScale = Vector3.one;
        Noti.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 200, 0);
        Noti.GetComponent<NotificeController>().typeNotifice = _type;
    }
    #endregion
    #region Tutorial
    /// <summary>
    /// Used on a loss to hide auto mode, settings and the mission button.
    /// </summary>
    public void HideBtnSettingAndMission()
    {
        ImageAutoMode.gameObject.SetActive(false);
        btnSetting.SetActive(false);
        BtnMission.gameObject.SetActive(false);
    }
    #endregion
    /// <summary>
    /// Returns true if any selected hero has less energy than the stage costs on the current
    /// difficulty. Only on false does it charge the cost to every hero. With a cost of 5 and
    /// energies 8 and 4, it returns true and charges nothing.
    /// </summary>
    public bool checkEnergyListHero(int _curStg)
    {
        _stageInfo = DataController.GetStageInfoByIDStage(_curStg);
        // A difficulty outside 0 to 2 leaves energyStg at its previous value.
        switch (GameManager.key_EasyHardHelll)
        {
            case 0:
                energyStg = _stageInfo.energy;
                break;
            case 1:
                energyStg = _stageInfo.energyHard;
                break;
            case 2:
                energyStg = _stageInfo.energyHell;
                break;
        }
        bool lacksEnergy = false;
        for (int i = 0; i < GameManager.heroesBattle.Length; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                HeroInfo HeInf = DataController.GetHeroByID(GameManager.heroesBattle[i]);
                if (HeInf.energy < energyStg)
                {
                    lacksEnergy = true;
                    break;
                }
            }
        }
        if (!lacksEnergy)
        {
            ReducEnergy();
        }
        return lacksEnergy;
    }
    /// <summary>
    /// Subtracts energyStg from each selected hero's stored energy in DataController.
    /// </summary>
    void ReducEnergy()
    {
        for (int i = 0; i < GameManager.heroesBattle.Length; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                HeroInfo HeInf = DataController.GetHeroByID(GameManager.heroesBattle[i]);
                HeInf.energy -= energyStg;
            }
        }
    }
}
