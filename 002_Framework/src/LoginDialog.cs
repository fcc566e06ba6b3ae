/*
 * Signs the player in with Google (through Unity's Social API) or Facebook and records the result
 * in GameManager. userId is set along with userGGId or userFBId, and isLogin becomes 3 for Google
 * or 2 for Facebook. _parent is where notifications appear, and a typeLogin of 1 with a
 * MainController set goes on to OnclickChaoGate after login. The UserLogin and CreateUser
 * coroutines look up the user's server record and, when there is none, register one from the
 * locally serialized game data, each showing a Loading overlay during the request.
 */
using Facebook.Unity;
using Firebase.Analytics;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class LoginDialog : MonoBehaviour
{
    public GameObject _parent;
    public MainController _main;
    public GameObject _btnGG, _btnGC, _txtGC, _txtGG;
    public int typeLogin;

    /// <summary>
    /// Every activation shows only the Google button and text and hides the other pair.
    /// </summary>
    public void OnEnable()
    {
        _btnGG.SetActive(true);
        _btnGC.SetActive(false);
        _txtGG.SetActive(true);
        _txtGC.SetActive(false);
    }
    public void CloseDialog()
    {
        
        Destroy(gameObject);
        
    }
    public void LoginWithFacebook()
    {
        FB.LogInWithReadPermissions(new List<string>() { "public_profile", "email" }, AuthCallback);
    }
    /// <summary>
    /// On success the Google local user id becomes both userGGId and userId; on failure a fixed
    /// English message is shown and the dialog stays open for another try.
    /// </summary>
    public void LoginWithGoogle()
    {
        Social.localUser.Authenticate(success =>
        {
            if (success)
            {
                GameManager.userGGId = Social.localUser.id;
                GameManager.userId = Social.localUser.id;
                Debug.Log("Login with Google");
                GameManager.isLogin = 3;
                if (typeLogin == 1 && _main != null)
                {
                    _main.OnclickChaoGate();
                }
                AdsVideoController.singleton.ShowNotifice(I2.Loc.ScriptLocalization.Get("Notification/loginSuccessful"), 0, 0, _parent.transform);
                Destroy(gameObject);
            }

            else
            {
                GameManager.ShowNotification("Login Failed! Please check your connection and try again!", _parent.transform);
            }
        });
    }
    /// <summary>
    /// Success is judged by FB.IsLoggedIn rather than by the result object, and the Facebook user
    /// id from the current access token becomes userId.
    /// </summary>
    void AuthCallback(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            AccessToken aToken = AccessToken.CurrentAccessToken;
            GameManager.userFBId = aToken.UserId;
            GameManager.userId = GameManager.userFBId;

            Debug.Log("Login with Facebook");
            GameManager.isLogin = 2;
            if (typeLogin == 1 && _main != null)
            {
                _main.OnclickChaoGate();
            }
            AdsVideoController.singleton.ShowNotifice(I2.Loc.ScriptLocalization.Get("Notification/loginSuccessful"), 0, 0, _parent.transform);

            Destroy(gameObject);
        }
        else
        {
            GameManager.ShowNotification("Login Failed! Please check your connection and try again!", _parent.transform);
        }

    }
    /// <summary>
    /// Asks the server for the user's saved data by id. A reply of 0 registers a new user named
    /// user_ followed by the user id, a reply containing "error at" shows the network notice, and
    /// any other reply sets isLogin to typeLogin and closes the dialog.
    /// </summary>
    IEnumerator UserLogin(string userID, int typeLogin)
    {
        GameObject loading;
        loading = Instantiate(Resources.Load("Loading")) as GameObject;
        loading.transform.SetParent(transform);
        loading.transform.localPosition = Vector3.zero;
        loading.transform.localScale = Vector3.one;
        string uploadUrl = "https://gameserver.example/SaveDataUser.php?GetUserData&userID=" + userID;
        WWW w = new WWW(uploadUrl);
        yield return w;
        if (w.error != null)
        {
            Debug.Log("Error" + w.error);
        }
        else
        {
            Debug.Log(w.text);
            if (w.text == "0")//chua co du lieu
            {
                GameManager.userName = "user_" + GameManager.userId;
                // Each local list is serialized with JsonHelper in the order of CreateUser's
                // parameters; the standard user info goes through JsonUtility directly.
                StartCoroutine(CreateUser(GameManager.userId, GameManager.userName, string.Empty, Application.platform.ToString(), Application.version, JsonUtility.ToJson( UserStandard.CreateUserInfo()), 
                   JsonHelper.ToJson<ItemController>(DataController.ItemBags.ToArray(),true), JsonHelper.ToJson<HeroInfo>(DataController.ListHeroInfo.ToArray(), true), JsonHelper.ToJson<MissionMain>(DataController.ListMissionSystem.ToArray(), true),
                   JsonHelper.ToJson<MissionMain>(DataController.ListMissionDaily.ToArray(), true), JsonHelper.ToJson<ItemsRefresh>(DataController.ListItemRefresh.ToArray(), true),
                   JsonHelper.ToJson<int>(DataController.ListNewMonster.ToArray(), true),typeLogin));
            }
            else if(w.text.Contains("error at")){
                GameManager.ShowNotification(I2.Loc.ScriptLocalization.Get("Notification/networkProblems"), _parent.transform);
            }
            else//da co du lieu
            {
                GameManager.isLogin = typeLogin;

                GameManager.ShowNotification(I2.Loc.ScriptLocalization.Get("Notification/loginSuccessful"),_parent.transform);
                Destroy(transform.gameObject);
            }
        }
        // Runs after every branch. Destroy takes effect only at the end of the frame, so this line
        // still runs after the dialog itself was destroyed above.
        Destroy(loading);
    }
    IEnumerator CreateUser(string userID,string userName,string email,string platform,string version,string standardData, string itemBags,string heroInfo,string missionSystem,string missionDaily,string itemRefresh,string newMonster, int typeLogin)
    {
        // The passed userID is replaced by the stored Google or Facebook id that matches the
        // current isLogin, so the registered id follows the provider already signed in.
        if (GameManager.isLogin == 3 && GameManager.userGGId != string.Empty)
        {
            userID = GameManager.userGGId;
        }
        else if (GameManager.isLogin == 2 && GameManager.userFBId != string.Empty)
        {
            userID = GameManager.userFBId;
        }
        GameObject loading;
        loading = Instantiate(Resources.Load("Loading")) as GameObject;
        loading.transform.SetParent(transform);
        loading.transform.localPosition = Vector3.zero;
        loading.transform.localScale = Vector3.one;
        WWWForm form = new WWWForm();
        form.AddField("RegisterNewUser", string.Empty);
        form.AddField("userID", userID);
        form.AddField("userName", userName);
        form.AddField("email", email);
        form.AddField("platform",platform);
        form.AddField("version", version);
        form.AddField("standardData",standardData);
        form.AddField("itemBags", itemBags);
        form.AddField("heroInfo", heroInfo);
        form.AddField("missionSystem", missionSystem);
        form.AddField("missionDaily", missionDaily);
        form.AddField("itemRefresh", itemRefresh);
        form.AddField("newMonster", newMonster);
        string uploadUrl = "https://gameserver.example/SaveDataUser.php";
        WWW w = new WWW(uploadUrl, form);
        yield return w;
        if (w.error != null)
        {
            Debug.Log("Error" + w.error);
        }
        else
        {
            // Only a reply of exactly 1 counts as registered. isLogin is set first, and the
            // provider checks below use the new value to pick userId and to report the sign-up
            // method and user id to Firebase Analytics.
            if (w.text == "1")
            {
                GameManager.isLogin = typeLogin;
                GameManager.ShowNotification(I2.Loc.ScriptLocalization.Get("Notification/loginSuccessful"), _parent.transform);
                if (GameManager.isLogin == 3 && GameManager.userGGId != string.Empty)
                {
                    GameManager.userId = GameManager.userGGId;
                    FirebaseAnalytics.SetUserProperty(
                                        FirebaseAnalytics.UserPropertySignUpMethod,
                                           "Google");
                    FirebaseAnalytics.SetUserId(GameManager.userGGId);
                }
                else if (GameManager.isLogin == 2 && GameManager.userFBId != string.Empty)
                {
                    GameManager.userId = GameManager.userFBId;
                    FirebaseAnalytics.SetUserProperty(
                                       FirebaseAnalytics.UserPropertySignUpMethod,
                                           "Facebook");
                    FirebaseAnalytics.SetUserId(GameManager.userFBId);
                }
                Destroy(transform.gameObject);
            }
            else
            {
                Debug.Log("Error" + w.text);
            }
        }
        Destroy(loading);
    }
}
