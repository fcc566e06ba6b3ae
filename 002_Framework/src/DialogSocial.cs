/*
 * Drives a social rewards dialog: it slides the fanpage and group panels in and out, gives
 * one-time gem rewards for opening each, a share reward, invite rewards capped by a friend list,
 * and gift code redemption. Persistent state lives in GameManager statics (_collectFanpage,
 * _collectGroup, shareCollected, _listNewFriends). OnEnable reads them to pick each panel's view,
 * and the methods below update them after granting a reward. Facebook calls are asynchronous:
 * ShareApp ends in HandleResultShare, while InviteFriends either sends the app request at once or
 * logs in first, with HandleResultLogin sending the request and HandleResultInvite granting
 * rewards. Gift codes are posted from a coroutine and need a Google or Facebook login; without one
 * a login dialog opens instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using DarkTonic.MasterAudio;
using Facebook.Unity;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;


/// <summary>
/// The inspector fields pair each panel with a button label and a two-element array, where element
/// 0 is the collect view and element 1 is the collected view.
/// </summary>
public class DialogSocial : MonoBehaviour
{
    public Button _btnCollectFanpage, _btnCollectGroup;
    public Text _txtCollectFanpage, _txtCollectGroup;
    public Transform _panelFanpage;
    public Transform _panelGroup;
    public GameObject[] dialogPage;
    public GameObject[] dialogGroup;
    public InputField _inputCode;
    /// <summary>
    /// Shown once the share reward has been taken; CheckShare keeps it in step with
    /// GameManager.shareCollected.
    /// </summary>
    public GameObject _txtTomorrow;
    /// <summary>
    /// Runs on every activation, so the panels slide from wherever CloseDialog left them (x =
    /// ±1500) to x = -350 and 350 over 0.5 s, with the group panel starting 0.3 s later. A flag
    /// equal to 0 shows the collect view and any other value shows the collected view.
    /// </summary>
    public void OnEnable()
    {
        _panelFanpage.transform.DOLocalMoveX(-350f, 0.5f).SetEase(Ease.OutBack);
        MasterAudio.PlaySound("UISFX", 1, null, 0f, "openPaperScroll");
        _panelGroup.transform.DOLocalMoveX(350, 0.5f).SetDelay(0.3f).SetEase(Ease.OutBack);
        if (GameManager._collectFanpage == 0)
        {

            _txtCollectFanpage.text =I2.Loc.ScriptLocalization.Get("UIText/txt_Collect");
            dialogPage[0].SetActive(true);
            dialogPage[1].SetActive(false);
        }
        else
        {
            _txtCollectFanpage.text = I2.Loc.ScriptLocalization.Get("UIText/txt_Collected");
            dialogPage[1].SetActive(true);
            dialogPage[0].SetActive(false);
        }
        if (GameManager._collectGroup == 0)
        {
            _txtCollectGroup.text = I2.Loc.ScriptLocalization.Get("UIText/txt_Collect");

            dialogGroup[0].SetActive(true);
            dialogGroup[1].SetActive(false);
        }
        else
        {
            _txtCollectGroup.text = I2.Loc.ScriptLocalization.Get("UIText/txt_Collected");

            dialogGroup[1].SetActive(true);
            dialogGroup[0].SetActive(false);
        }
        // Refreshes the share hint so it matches shareCollected as it stands when the dialog
        // opens.
        CheckShare();
    }

    /// <summary>
    /// Opens the Facebook share sheet for the store link; the result arrives later in
    /// HandleResultShare, and that is where the reward is granted.
    /// </summary>
    public void ShareApp()
    {
        FB.ShareLink(
               new Uri("https://play.google.com/store/apps/details?id=com.mirorex.legend.guardians"),
               string.Empty,
                string.Empty,
                null,
               HandleResultShare);
    }
    /// <summary>
    /// Requests only the public_profile and email read permissions; HandleResultLogin continues the
    /// invite flow once the player answers.
    /// </summary>
    private void CallFBLogin()
    {
        FB.LogInWithReadPermissions(new List<string>() { "public_profile", "email" }, HandleResultLogin);
    }
    /// <summary>
    /// Second half of InviteFriends when the player was not logged in. Errors and cancellations
    /// stop here with nothing shown, and only a successful login with a non-empty raw result goes
    /// on to send the same localized app request as InviteFriends.
    /// </summary>
    protected void HandleResultLogin(IResult result)
    {
        if (result == null)
        {
            return;
        }

        if (!string.IsNullOrEmpty(result.Error))
        {
        }
        else if (result.Cancelled)
        {
        }
        else
        {
            if (!string.IsNullOrEmpty(result.RawResult))
            {
                FB.AppRequest(
                  I2.Loc.ScriptLocalization.Get("UIText/txt_InviteFacebook"),
                  null,
                  null,
                  null,
                   null,
                   string.Empty,
                   string.Empty,
                   HandleResultInvite);
            }
        }
    }
    /// <summary>
    /// Entry point for the invite button; both branches end in HandleResultInvite, the logged-out
    /// branch after a login round trip.
    /// </summary>
    public void InviteFriends()
    {
        if(!FB.IsLoggedIn)
        {
            CallFBLogin();
        }
        else
        {
            FB.AppRequest(
                    I2.Loc.ScriptLocalization.Get("UIText/txt_InviteFacebook"),
                    null,
                    null,
                    null,
                     null,
                     string.Empty,
                     string.Empty,
                     HandleResultInvite);
        }
    }

    /// <summary>
    /// Grants the share reward at most once. A successful share with a non-empty raw result gives
    /// item id 1 with count 30 only while shareCollected is 0, then increments it, so later shares
    /// are only logged.
    /// </summary>
    protected void HandleResultShare(IResult result)
    {
        if (result == null)
        {
            Debug.Log("Null Response\n");
            return;
        }

        // Some platforms return the empty string instead of null.
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Error Response:\n" + result.Error);
        }
        else if (result.Cancelled)
        {
            Debug.Log("Cancelled Response:\n" + result.RawResult);
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            Debug.Log("Unity" + result.RawResult);
            if (GameManager.shareCollected == 0)
            {
                int[] _id = new int[1] { 1 };
                int[] _count = new int[1] { 30 };
                GameManager.GetYourReward(_id, _count,transform.root);
                GameManager.shareCollected++;
                // Shows the tomorrow hint right away instead of waiting for the next OnEnable.
                CheckShare();
            }
        }
        else
        {
            Debug.Log("Empty Response\n");
        }

    }
    
    /// <summary>
    /// Any non-zero shareCollected counts as already shared.
    /// </summary>
    private void CheckShare()
    {
        if (GameManager.shareCollected == 0)
        {
            _txtTomorrow.SetActive(false);
        }
        else
            _txtTomorrow.SetActive(true);
    }
    /// <summary>
    /// Rewards invites against the persistent GameManager._listNewFriends, which records the friend
    /// ids already rewarded and caps the rewarded total at 50.
    /// </summary>
    protected void HandleResultInvite(IResult result)
    {
        if (result == null)
        {
            Debug.Log("Null Response\n");
            return;
        }

        // Some platforms return the empty string instead of null.
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Error Response:\n" + result.Error);
        }
        else if (result.Cancelled)
        {
            Debug.Log("Cancelled Response:\n" + result.RawResult);
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            Debug.Log("Unity" + result.RawResult);

            RawResult _rawResult=new RawResult();
            if (result.RawResult != null)
            {
                // JsonUtility fills RawResult's public fields by name; the recipients of the
                // request arrive in to as a comma-separated string.
                _rawResult = JsonUtility.FromJson<RawResult>(result.RawResult);
            }
            
            if (_rawResult != null && _rawResult.to!=null)
            {
                // Once 50 or more friends are recorded, further invites bring no notification and
                // no reward.
                if (GameManager._listNewFriends.Count < 50)
                {
                    // Ids already recorded are skipped. An id repeated within one response is not
                    // in the list yet, so each copy is counted.
                    var _friends = _rawResult.to.Split(',');
                    List<string> _listNew = new List<string> { };
                    for (int i = 0; i < _friends.Length; i++)
                    {
                        if (!GameManager._listNewFriends.Contains(_friends[i]))
                        {
                            _listNew.Add(_friends[i]);
                        }
                    }

                    // The notification reports how many new ids this invite produced, even when
                    // the reward for them is capped.
                    GameManager.ShowNotification(string.Format(I2.Loc.ScriptLocalization.Get("UIText/txt_InviteFacebookSuccess"), _listNew.Count),transform.root);

                    if (_listNew.Count > 0)
                    {
                        // The reward tops the list up to 50. With 45 recorded and 8 new ids, 45 +
                        // 8 = 53 is not below 50, so rewardCount = 50 - 45 = 5. With 10 recorded
                        // and 8 new ids, 18 < 50 gives 8. When 50 or more new ids arrive at once,
                        // the starting value of 50 minus the recorded count is kept.
                        int rewardCount = 50 - GameManager._listNewFriends.Count;
                        if (_listNew.Count<50)
                        {
                            if(_listNew.Count+ GameManager._listNewFriends.Count<50)
                            {
                                rewardCount = _listNew.Count;
                            }
                            else
                            {
                                rewardCount = 50 - GameManager._listNewFriends.Count;
                            }
                        }
                        int[] _id = new int[1] { 1 };
                        int[] _count = new int[1] { rewardCount };
                        GameManager.GetYourReward(_id, _count,transform.root);

                        // Every new id is recorded, including those past the cap, so the list can
                        // grow beyond 50; the count check above then stops later rewards.
                        for (int i = 0; i < _listNew.Count; i++)
                        {
                            GameManager._listNewFriends.Add(_listNew[i]);
                        }
                    }
                }
            }
        }
        else
        {
            Debug.Log("Empty Response\n");
        }
    }

    /// <summary>
    /// Gift codes need a real account: isLogin of 2 or 3 (set by Facebook and Google login in
    /// LoginDialog), a non-empty userId, and a userId that does not contain "guest".
    /// </summary>
    public void SubmitCode()
    {
        if ((GameManager.isLogin == 3 || GameManager.isLogin == 2) && GameManager.userId != string.Empty && !GameManager.userId.Contains("guest"))
        {
            StartCoroutine(SendCodeToServer(_inputCode.text));
        }
        else
        {
            GameObject _popup;
            // The login dialog is parented to this one with typeLogin 0, so a successful login
            // only shows a notice and closes it; the player then has to submit the code again.
            _popup = Instantiate(Resources.Load("_UI/Dialog/DialogLogin") as GameObject, transform);
            _popup.GetComponent<LoginDialog>()._parent = gameObject;
            _popup.GetComponent<LoginDialog>().typeLogin = 0;
            // A zero size delta and zero position make the popup match its anchor rectangle inside
            // this dialog.
            _popup.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
            _popup.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            AdsVideoController.singleton.ShowNotifice(I2.Loc.ScriptLocalization.Get("Notification/required_Signin"), 0, 0, transform);
        }
    }
    /// <summary>
    /// Posts the code and user id as a form. The reply is either a bare status string or GiftCode
    /// JSON. Network errors are only logged and leave the input untouched.
    /// </summary>
    private IEnumerator SendCodeToServer(string code)
    {
        WWWForm form = new WWWForm();
        form.AddField("CheckGiftCode", string.Empty);
        form.AddField("Code", code);
        form.AddField("UserID", GameManager.userId);
        string uploadUrl = "https://gameserver.example/GiftCode.php";
        WWW w = new WWW(uploadUrl, form);
        yield return w;
        if (w.error != null)
        {
            Debug.Log("Error" + w.error);
        }
        else
        {
            Debug.Log(w.text);
            // The status strings are checked before JSON parsing because they are not GiftCode
            // JSON. A reply of 0 is only logged, while 2 to 5 show localized notices for an
            // incorrect, used, expired or already redeemed code.
            if (w.text == "0")
            {
                Debug.Log("Loi roi");
            }
            else if (w.text == "2")
            {
                AdsVideoController.singleton.ShowNotifice(I2.Loc.ScriptLocalization.Get("Notification/GiftCodeIncorrect"), 0, 0, this.transform);
                Debug.Log("Code khong chinh xac");
            }
            else if (w.text == "3")
            {
                AdsVideoController.singleton.ShowNotifice(I2.Loc.ScriptLocalization.Get("Notification/GiftCodeUsed"), 0, 0, this.transform);
                Debug.Log("Code da su dung");
            }
            else if (w.text == "4")
            {
                AdsVideoController.singleton.ShowNotifice(I2.Loc.ScriptLocalization.Get("Notification/GiftCodeExpired"), 0, 0, this.transform);
                Debug.Log("Code da het han");
            }
            else if (w.text == "5")
            {
                AdsVideoController.singleton.ShowNotifice(I2.Loc.ScriptLocalization.Get("Notification/GiftCodeYourUsed"), 0, 0, this.transform);
                Debug.Log("Ban da su dung code nay roi");
            }
            else
            {
                // Any other reply is read as parallel arrays in which _id[i] is granted with
                // _count[i]; the input field is cleared only here, on success.
                GiftCode _data = JsonUtility.FromJson<GiftCode>(w.text);
                _inputCode.text = string.Empty;
                GameManager.GetYourReward(_data._id, _data._count, transform);
                // Codes 3 and 4 are the condition materials, which GetYourReward only shows.
                for (int i = 0; i < _data._id.Length; i++)
                {
                    // Ids 3 and 4 map to MaterialCondition indexes 0 and 1; for example, _id {3,
                    // 1} with _count {2, 100} adds 2 to MaterialCondition[0].
                    if (_data._id[i] == 3 || _data._id[i] == 4)
                        GameManager.MaterialCondition[_data._id[i] - 3] += _data._count[i];
                }

            }

        }
    }
    /// <summary>
    /// One-time reward: while _collectFanpage is not 1, it opens the fanpage, adds 50 gems, logs
    /// the earning, sets the flag and switches to the collected view. Later presses do nothing
    /// here, and OpenFanpage only opens the link.
    /// </summary>
    public void CollectFanpage()
    {
        if (GameManager._collectFanpage != 1)
        {
            Application.OpenURL("fb://page/100000000000001");
            GameManager.totalGem = GameManager.totalGem + 50;
            GameManager.LogEarnCurrency("CollectFanpage", "Gem", 50);
            GameManager._collectFanpage = 1;
            _txtCollectFanpage.text = I2.Loc.ScriptLocalization.Get("UIText/txt_Collected");
            dialogPage[1].SetActive(true);
            dialogPage[0].SetActive(false);
        }
    }
    /// <summary>
    /// Same flow as CollectFanpage for the group link, worth 100 gems and guarded by _collectGroup.
    /// </summary>
    public void CollectGroup()
    {
        if (GameManager._collectGroup != 1)
        {
            Application.OpenURL("fb://group/100000000000002");
            GameManager.totalGem = GameManager.totalGem + 100;
            GameManager._collectGroup = 1;
            GameManager.LogEarnCurrency("CollectGroup", "Gem", 100);
            _txtCollectGroup.text = I2.Loc.ScriptLocalization.Get("UIText/txt_Collected");
            dialogGroup[1].SetActive(true);
            dialogGroup[0].SetActive(false);
        }
    }
    public void OpenFanpage()
    {
        Application.OpenURL("fb://page/100000000000001");
    }
    public void OpenGroup()
    {
        Application.OpenURL("fb://group/100000000000002");
    }
    /// <summary>
    /// Both panels slide out to ±1500 over 0.5 s. The object is deactivated only when the group
    /// tween completes, so OnEnable replays the entrance next time.
    /// </summary>
    public void CloseDialog()
    {
        MasterAudio.PlaySound("UISFX", 1, null, 0f, "closePaperScroll");
        _panelFanpage.transform.DOLocalMoveX(-1500, 0.5f).SetEase(Ease.InBack);
        _panelGroup.transform.DOLocalMoveX(1500, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }
}
/// <summary>
/// Payload of a successful gift code reply. JsonUtility fills both public arrays by field name, and
/// SendCodeToServer reads _count with the same index as _id, so the arrays are expected to have
/// equal lengths.
/// </summary>
[Serializable]
public class GiftCode
{
    public int[] _id;
    public int[] _count;

    public GiftCode(int[] id, int[] count)
    {
        _id = id;
        _count = count;
    }
}
/// <summary>
/// Shape of the raw JSON returned by a Facebook app request; HandleResultInvite reads only to.
/// </summary>
[Serializable]
public class RawResult
{
    public string to;
    public string request;
    public string callback_id;
}
