/*
 * Syncs a player's progress with a save server through Facebook or Google sign-in. UploadDataUser
 * or DownloadDataUser sets typeSaveLoad and opens the account choice. The account button sets
 * typeAccount, signs in if needed, and starts UserLogin, which fetches the server record and fills
 * a local-versus-server comparison. ConfirmNotice shows the confirmation, and Confirm then either
 * posts local data through UpdateUserData and UpdateUser, or copies the fetched record into the
 * static GameManager and DataController state and reloads the Main scene. AcceptName registers a
 * new server user through CreateUser, which runs UserLogin again on success.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using DG.Tweening;
using Facebook.Unity;
using I2.Loc;
using Stores.DataReader;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class DialogFirstLogin : MonoBehaviour
{
    public GameObject Board;
    public GameObject _choiceDataServer;
    public GameObject _notiSave;
    public GameObject _confirmSave;
    public GameObject starThua;
    public GameObject starRank;
    public Text desNoticeLoadSave;
    public Text desRedNoticeLoadSave;
    public Text desConfirmLoadSave;
    public Text desRedConfirmLoadSave;
    public Text _desTypeNotice;
    public Text _titleChoiceData;
    public Text _txtBtnConFirmNotice;
    public Text _txtBtnConFirm;
    public Text textStarThua;
    public Text _levelLocal;
    public Text _coinLocal;
    public Text _diamondLocal;
    public Text _nameLocal;
    public Text _levelServer;
    public Text _coinServer;
    public Text _diamondServer;
    public Text _nameServer;
    /// <summary>
    /// Account choice: 0 means Facebook and 1 means Google; Confirm uses it to pick the id to save
    /// under, and UserLogin uses it to pick the notice text.
    /// </summary>
    public int typeAccount;
    /// <summary>
    /// Direction: 0 saves local data to the server and 1 loads server data; ConfirmNotice, Confirm
    /// and UserLogin all branch on it.
    /// </summary>
    public int typeSaveLoad;
    /// <summary>
    /// Server record from the last successful UserLogin; while it or _userStandard is null, Confirm
    /// will not load anything.
    /// </summary>
    UserGetData userGetData;
    /// <summary>
    /// Parsed from userGetData.standardData, whose value is itself a JSON string; it supplies the
    /// server-side level, coins and gems for the comparison.
    /// </summary>
    UserStandard _userStandard;
    public Sprite[] spriteMedal;
    public Sprite[] spriteStars;

    void Start()
    {
        // Starting from zero scale lets the OutBack tween pop the board in over half a second.
        Board.transform.localScale=Vector3.zero;
        Board.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack);
    }

    public void UploadDataUser()
    {
        typeSaveLoad = 0;
        _choiceDataServer.SetActive(true);
        _titleChoiceData.text = ScriptLocalization.Get("UIText/txt_Dialog_TilteSaveGame");
    }
    public void DownloadDataUser()
    {
        typeSaveLoad = 1;
        _choiceDataServer.SetActive(true);
        _titleChoiceData.text = ScriptLocalization.Get("UIText/txt_Dialog_TilteLoadGame");
    }

    public void OnclickClose()
    {
        MasterAudio.PlaySound("UISFX", 1f, null, 0f, "closeDialog");
        // The dialog object is destroyed only when the shrink tween completes, so the close sound
        // and animation play first.
        Board.transform.DOScale(0.3f, 0.25f).SetEase(Ease.Linear).OnComplete(DestroyObject);
    }

    public void ClickChoiceGoogleLoad()
    {
        typeAccount = 1;
        // Reuses an existing Google session (isLogin 3 with both ids set) and skips a new
        // Authenticate prompt; otherwise it authenticates first.
        if (GameManager.isLogin == 3 && GameManager.userGGId != string.Empty && GameManager.userId != string.Empty)
        {
            StartCoroutine(UserLogin(GameManager.userGGId));
        }
        else
        {
            // The callback may run later, so the server fetch starts inside it and only on
            // success, after the Google id is stored as both userGGId and userId.
            Social.localUser.Authenticate(success =>
            {
                if (success)
                {
                    GameManager.userGGId = Social.localUser.id;
                    Debug.Log("Login with Google");
                    GameManager.isLogin = 3;
                    GameManager.userId = GameManager.userGGId;
                    StartCoroutine(UserLogin(GameManager.userGGId));
                }
                else
                {
                    GameManager.ShowNotification("Login Failed! Please check your connection and try again!", transform);
                }
            });
        }
    }

    public void ClickChoiceFacebookLoad()
    {
        typeAccount = 0;
        Debug.Log(GameManager.isLogin + " va " + GameManager.userFBId);
        // Same shortcut as the Google path, keyed on isLogin 2 and the Facebook id.
        if (GameManager.isLogin == 2 && GameManager.userFBId != string.Empty && GameManager.userId != string.Empty)
        {
            StartCoroutine(UserLogin(GameManager.userFBId));
        }
        else
        {
            // AuthCallback decides success from FB.IsLoggedIn, not from the result object.
            FB.LogInWithReadPermissions(new List<string>() { "public_profile", "email", "user_friends" }, AuthCallback);
        }
    }

    private void AuthCallback(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            var aToken = AccessToken.CurrentAccessToken;
            GameManager.userFBId = aToken.UserId;
            Debug.Log("Login with Facebook");
            GameManager.isLogin = 2;
            GameManager.userId = GameManager.userFBId;
            StartCoroutine(UserLogin(GameManager.userFBId));
            // This text is set after the fetch starts; UserLogin fills desNoticeLoadSave, not
            // _desTypeNotice.
            _desTypeNotice.text = I2.Loc.ScriptLocalization.Get("UIText/txt_Dialog_desFBSave");
        }
        else
        {
            GameManager.ShowNotification("Login Failed! Please check your connection and try again!", transform);
        }
    }

    public void ConfirmNotice()
    {
        _confirmSave.SetActive(true);
        // Save mode gets overwrite-server wording, and any other value gets load-from-server
        // wording.
        if (typeSaveLoad == 0)
        {
            _txtBtnConFirm.text = I2.Loc.ScriptLocalization.Get("UIText/txt_Dialog_btnSave");
            desConfirmLoadSave.text = I2.Loc.ScriptLocalization.Get("UIText/txt_Dialog_comfirmOverwriteServer");
            desRedConfirmLoadSave.text = I2.Loc.ScriptLocalization.Get("UIText/txt_Dialog_notificationOverwriteServer");
        }
        else
        {
            _txtBtnConFirm.text = I2.Loc.ScriptLocalization.Get("UIText/txt_Dialog_btnLoad");
            desConfirmLoadSave.text = I2.Loc.ScriptLocalization.Get("UIText/txt_Dialog_comfirmLoadServer");
            desRedConfirmLoadSave.text = I2.Loc.ScriptLocalization.Get("UIText/txt_Dialog_notificationLoadServer");
        }
    }

    public void CloseChoiceDialog()
    {
        _choiceDataServer.SetActive(false);
    }

    public void CloseNoticeDialog()
    {
        _notiSave.SetActive(false);
    }

    public void CloseConfirmDialog()
    {
        _confirmSave.SetActive(false);
    }

    public void Confirm()
    {
        // Save path: typeAccount 0 uploads under the Facebook id, and any other value uploads
        // under the Google id.
        if (typeSaveLoad == 0)
        {
            if (typeAccount == 0)
            {
                UpdateUserData(GameManager.userFBId);
            }
            else
            {
                UpdateUserData(GameManager.userGGId);
            }
        }
        else
        {
            // Loading needs both records from an earlier successful UserLogin; without them, local
            // state stays untouched and only a network notice appears.
            if (userGetData != null && _userStandard != null)
            {
                GameObject loading = Instantiate(Resources.Load("Loading")) as GameObject;
                if (loading != null)
                {
                    loading.transform.SetParent(transform);
                    loading.transform.localPosition = Vector3.zero;
                    loading.transform.localScale = Vector3.one;
                }
                
                GameManager.ShowNotification(I2.Loc.ScriptLocalization.Get("Notification/loadDataServerSuccess"), transform);
                // Applies the server's standard data first, then replaces each DataController list
                // wholesale from its JSON string, so nothing is merged with the local lists.
                UserStandard.ParseUserData(_userStandard);
                GameManager.userName = userGetData.userName;
                GameManager.userId = userGetData.userID;
                DataController.ItemBags = JsonHelper.FromJson<ItemController>(userGetData.itemBags).ToList();
                DataController.ListHeroInfo = JsonHelper.FromJson<HeroInfo>(userGetData.heroInfo).ToList();
                DataController.ListMissionSystem = JsonHelper.FromJson<MissionMain>(userGetData.missionSystem).ToList();
                DataController.ListMissionDaily = JsonHelper.FromJson<MissionMain>(userGetData.missionDaily).ToList();
                DataController.ListItemRefresh = JsonHelper.FromJson<ItemsRefresh>(userGetData.itemRefresh).ToList();
                DataController.ListNewMonster = JsonHelper.FromJson<int>(userGetData.newMonster).ToList();
                // Static fields survive SceneManager.LoadScene, so the old mail list is cleared
                // before Main reloads.
                Destroy(loading);
                SystemMailController.listMail.Clear();
                SceneManager.LoadScene("Main");
            }
            else
            {
                GameManager.ShowNotification(I2.Loc.ScriptLocalization.Get("Notification/networkProblems"), transform);
            }
        }
    }

    public void AcceptName(string _userName)
    {
        GameManager.userName = _userName;
        // Picks the active provider's id, Google (isLogin 3) before Facebook (isLogin 2); if
        // neither matches, the current userId is kept.
        if (GameManager.isLogin == 3 && GameManager.userGGId != string.Empty)
        {
            GameManager.userId = GameManager.userGGId;
        }
        else if (GameManager.isLogin == 2 && GameManager.userFBId != string.Empty)
        {
            GameManager.userId = GameManager.userFBId;
        }
        // Registers the user with the full local state serialized to JSON; email is always sent
        // empty.
        StartCoroutine(CreateUser(GameManager.userId, GameManager.userName, string.Empty, Application.platform.ToString(), Application.version,
            JsonUtility.ToJson(UserStandard.CreateUserInfo()), JsonHelper.ToJson(DataController.ItemBags.ToArray(), true),
            JsonHelper.ToJson(DataController.ListHeroInfo.ToArray(), true),
            JsonHelper.ToJson(DataController.ListMissionSystem.ToArray(), true),
            JsonHelper.ToJson(DataController.ListMissionDaily.ToArray(), true),
            JsonHelper.ToJson(DataController.ListItemRefresh.ToArray(), true),
            JsonHelper.ToJson(DataController.ListNewMonster.ToArray(), true)));
    }

    IEnumerator UserLogin(string userID)
    {
        // The overlay is parented to the dialog, and no branch below returns early, so the Destroy
        // at the end always runs.
        GameObject loading = Instantiate(Resources.Load("Loading")) as GameObject;
        if (loading != null)
        {
            loading.transform.SetParent(transform);
            loading.transform.localPosition = Vector3.zero;
            loading.transform.localScale = Vector3.one;
        }
        
        // GET request with the id appended to the query string as given, without escaping.
        string uploadUrl = "http://savegame.example/SaveDataUser.php?GetUserData&userID=" + userID;
        WWW w = new WWW(uploadUrl);
        yield return w;
        // A transport error is only logged, and a body of exactly "0" is ignored too; in both
        // cases the panels stay as they were.
        if (w.error != null)
        {
            Debug.Log("Error" + w.error);
        }
        else if (w.text != "0")
        {
            // A body that contains "error at" counts as a server failure and is not parsed as
            // JSON.
            if (w.text.Contains("error at"))
            {
                Debug.Log("Login Failed");
                GameManager.ShowNotification(I2.Loc.ScriptLocalization.Get("Notification/networkProblems"), transform);
            }
            else
            {
                // The reply is parsed twice: once for the outer record, then again for its
                // embedded standardData string.
                userGetData = JsonUtility.FromJson<UserGetData>(w.text);
                _userStandard = JsonUtility.FromJson<UserStandard>(userGetData.standardData);
                _notiSave.SetActive(true);
                // In save mode the notice names the chosen provider; load mode uses a single text
                // and leaves desRedNoticeLoadSave unchanged.
                if (typeSaveLoad == 0)
                {
                    if (typeAccount == 0)
                    {
                        desNoticeLoadSave.text = I2.Loc.ScriptLocalization.Get("UIText/txt_Dialog_desFBSave");
                    }
                    else
                    {
                        desNoticeLoadSave.text = I2.Loc.ScriptLocalization.Get("UIText/txt_Dialog_desGGSave");
                    }
                    desRedNoticeLoadSave.text = I2.Loc.ScriptLocalization.Get("UIText/txt_Dialog_desServerSave");
                    _txtBtnConFirmNotice.text = I2.Loc.ScriptLocalization.Get("UIText/txt_Dialog_btnSave");
                }
                else
                {
                    desNoticeLoadSave.text = I2.Loc.ScriptLocalization.Get("UIText/txt_Dialog_desConfirmLoad");
                    _txtBtnConFirmNotice.text = I2.Loc.ScriptLocalization.Get("UIText/txt_Dialog_btnLoad");
                }
                // Local values come from GameManager and server values from the parsed record, so
                // the player can compare before confirming; appending string.Empty turns a null
                // name into empty text.
                _levelLocal.text = "Lv:" + GameManager.levelTeam;
                _coinLocal.text = GameManager.totalCoin+"";
                _diamondLocal.text = GameManager.totalGem+"";
                _nameLocal.text = GameManager.userName + string.Empty;
                _levelServer.text = "Lv:" + _userStandard.levelTeam;
                _coinServer.text = _userStandard.totalCoin+"";
                _diamondServer.text = _userStandard.totalGem+"";
                _nameServer.text = userGetData.userName + string.Empty;
            }
        }
        if (loading != null)
        {
            Destroy(loading);
        }
    }
    public void UpdateUserData(string UserId)
    {
        UserStandard userStandard = UserStandard.CreateUserInfo();
        // Uploads the current local state with isBlock 0; UpdateUser may raise that value.
        StartCoroutine(UpdateUser(UserId, GameManager.userName, string.Empty, Application.platform.ToString(), Application.version,
            JsonUtility.ToJson(UserStandard.CreateUserInfo()), JsonHelper.ToJson(DataController.ItemBags.ToArray(), true),
            JsonHelper.ToJson(DataController.ListHeroInfo.ToArray(), true),
            JsonHelper.ToJson(DataController.ListMissionSystem.ToArray(), true),
            JsonHelper.ToJson(DataController.ListMissionDaily.ToArray(), true),
            JsonHelper.ToJson(DataController.ListItemRefresh.ToArray(), true),
            JsonHelper.ToJson(DataController.ListNewMonster.ToArray(), true),
            0));
    }

    public IEnumerator UpdateUser(string userID, string userName, string email, string platform, string version, string standardData, string itemBags, string heroInfo, string missionSystem, string missionDaily, string itemRefresh, string newMonster, int isBlock)
    {
        GameObject loading = Instantiate(Resources.Load("Loading")) as GameObject;
        if (loading != null)
        {
            loading.transform.SetParent(transform);
            loading.transform.localPosition = Vector3.zero;
            loading.transform.localScale = Vector3.one;
        }
        
        // Any gem total above 198000 forces isBlock to 1 whatever was passed: 198001 gems sends 1,
        // while 198000 sends the argument unchanged.
        if (GameManager.totalGem > 198000)
            isBlock = 1;
        WWWForm form = new WWWForm();
        // The empty SetUserData field marks the request kind; CreateUser marks its requests the
        // same way with RegisterNewUser.
        form.AddField("SetUserData", string.Empty);
        form.AddField("userID", userID);
        form.AddField("userName", userName);
        form.AddField("email", email);
        form.AddField("platform", platform);
        form.AddField("version", version);
        form.AddField("standardData", standardData);
        form.AddField("itemBags", itemBags);
        form.AddField("heroInfo", heroInfo);
        form.AddField("missionSystem", missionSystem);
        form.AddField("missionDaily", missionDaily);
        form.AddField("itemRefresh", itemRefresh);
        form.AddField("newMonster", newMonster);
        form.AddField("isBlock", isBlock);
        string uploadUrl = "http://savegame.example/SaveDataUser.php";
        WWW w = new WWW(uploadUrl, form);
        yield return w;
        if (w.error != null)
        {
            Debug.Log("Error" + w.error);
        }
        else
        {
            // Here "1" means failure, while CreateUser treats "1" as success.
            if (w.text=="1")
            {
                GameManager.ShowNotification(I2.Loc.ScriptLocalization.Get("Notification/networkProblems"), transform);
            }
            else
            {
                // On success all three sub-panels close and userId is reset to the active
                // provider's id.
                _choiceDataServer.SetActive(false);
                _notiSave.SetActive(false);
                _confirmSave.SetActive(false);
                if (GameManager.isLogin == 3 && GameManager.userGGId != string.Empty)
                {
                    GameManager.userId = GameManager.userGGId;
                }
                else if (GameManager.isLogin == 2 && GameManager.userFBId != string.Empty)
                {
                    GameManager.userId = GameManager.userFBId;
                }
                GameManager.ShowNotification(I2.Loc.ScriptLocalization.Get("Notification/saveDataServerSuccess"), transform);
            }
            // The raw reply is logged on both branches.
            Debug.Log(w.text);
        }
        if (loading != null)
        {
            Destroy(loading);
        }
    }

    /// <summary>
    /// Called by the close tween's OnComplete.
    /// </summary>
    void DestroyObject()
    {
        Destroy(gameObject);
    }

    IEnumerator CreateUser(string userID, string userName, string email, string platform, string version, string standardData,
        string itemBags, string heroInfo, string missionSystem, string missionDaily, string itemRefresh, string newMonster)
    {
        // The passed userID is overridden by the active provider's id, using the same selection as
        // AcceptName.
        if (GameManager.isLogin == 3 && GameManager.userGGId != string.Empty)
        {
            userID = GameManager.userGGId;
        }
        else if (GameManager.isLogin == 2 && GameManager.userFBId != string.Empty)
        {
            userID = GameManager.userFBId;
        }

        GameObject loading = Instantiate(Resources.Load("Loading")) as GameObject;
        if (loading != null)
        {
            loading.transform.SetParent(transform);
            loading.transform.localPosition = Vector3.zero;
            loading.transform.localScale = Vector3.one;
        }
        
        WWWForm form = new WWWForm();
        form.AddField("RegisterNewUser", string.Empty);
        form.AddField("userID", userID);
        form.AddField("userName", userName);
        form.AddField("email", email);
        form.AddField("platform", platform);
        form.AddField("version", version);
        form.AddField("standardData", standardData);
        form.AddField("itemBags", itemBags);
        form.AddField("heroInfo", heroInfo);
        form.AddField("missionSystem", missionSystem);
        form.AddField("missionDaily", missionDaily);
        form.AddField("itemRefresh", itemRefresh);
        form.AddField("newMonster", newMonster);
        string uploadUrl = "http://savegame.example/SaveDataUser.php";
        WWW w = new WWW(uploadUrl, form);
        yield return w;
        if (w.error != null)
        {
            Debug.Log("Error" + w.error);
        }
        else if (w.text == "1")
        {
            if (GameManager.isLogin == 3 && GameManager.userGGId != string.Empty)
            {
                StartCoroutine(UserLogin(GameManager.userGGId));
            }
            else if (GameManager.isLogin == 2 && GameManager.userFBId != string.Empty)
            {
                StartCoroutine(UserLogin(GameManager.userFBId));
            }
        }
        else
        {
            // Any other reply is logged along with its text.
            Debug.Log("Error" + w.text);
        }
        if (loading != null)
        {
            Destroy(loading);
        }
    }
}
