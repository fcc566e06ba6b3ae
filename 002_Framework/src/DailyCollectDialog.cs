/*
 * Runs the daily gift screen, which has two panels. In the first, six timed gifts unlock as
 * GameManager.countDailyCollect passes each threshold in timeCanReceive. Each gift is claimed
 * through an ad: CollectItem stores the slot in indexAds, and WatchVideoSuccessCollect later
 * grants that slot's rewards. In the second panel, one random video reward, chosen by
 * GameManager.typeAds, can be claimed once every 299 seconds. It is tracked through the static
 * isReceiveAds and timeReceiveAds, and the UpdateTime countdown is driven by InvokeRepeating.
 */
using System;
using DarkTonic.MasterAudio;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using CodeStage.AntiCheat.ObscuredTypes;

public class DailyCollectDialog : MonoBehaviour {
	// gift daily
	public GameObject[] _btnCollect;
	public GameObject[] _txtTimeRemain;
	public GameObject[] _txtReceived;
	public Text[] _timeRemaining; 
	public Text _txtTimeRemainNextAds;
	public GameObject _btnWatchVideo;
	public GameObject _txtReceivedVideo;
	public GameObject collectDialog;
	public GameObject watchVideoDialog;
	public GameObject[] _itemScroll;
	public static bool isReceiveAds = false;
	/// <summary>
	/// Unlock thresholds in seconds of GameManager.countDailyCollect, one per gift slot. Update
	/// loops over this length, so every per-slot array needs at least six entries.
	/// </summary>
	public static ObscuredInt[] timeCanReceive = { 300, 900, 1800, 3600, 5400, 7200 };
	/// <summary>
	/// The default time lies far in the past, so the first check in RandomGiftVideo finds more than
	/// 299 seconds elapsed and the video reward is available.
	/// </summary>
	public static DateTime timeReceiveAds = new DateTime(2000, 1, 1, 0, 0, 0);
	/// <summary>
	/// Index into materialSprite picked when typeAds is 6. WatchVideoSuccess reads it later to
	/// grant that same material.
	/// </summary>
	public static int typeMaterial = 0;
	public Sprite[] materialSprite;
	public Image[] _itemRandom;

    public MainController _main;

	/// <summary>
	/// Places both panels off-screen, then slides them in. The second panel's tween and its sound
	/// share a 0.3 s delay, so the sound plays as that panel moves.
	/// </summary>
	void OnEnable () {
		collectDialog.transform.localPosition = new Vector3 (-1685, 0, 0);
		watchVideoDialog.transform.localPosition = new Vector3 (1335, 0, 0);
		SortItem();
		collectDialog.transform.DOLocalMoveX (-304, 0.5f).SetEase (Ease.OutBack);
		MasterAudio.PlaySound ("UISFX", 1, null, 0f, "openPaperScroll");
		MasterAudio.PlaySound ("UISFX", 1, null, 0.3f, "openPaperScroll");
		watchVideoDialog.transform.DOLocalMoveX (656, 0.5f).SetEase (Ease.OutBack).SetDelay (0.3f);
		RandomGiftVideo ();
	}

	public void CloseDialog () {
		_main.SetPointRedGift  ();
		gameObject.SetActive (false);
	}
	public void ShowInfoItem(int id){
		var dialog = Instantiate(Resources.Load("_MaterialShow/DialogInfo") as GameObject, this.transform);
		dialog.GetComponent<DialogInfoMaterial> ().ShowDialog(id, 0, false);
	}
	
	// Update is called once per frame
	void Update () {
		
		// Updates each slot every frame. A dailyCollect state of 0 means not yet claimed, and any
		// other value shows it as received. For example, with a threshold of 900 and a count of
		// 600, 300 seconds remain, which displays as "00:05:00".
		for (int i = 0; i < timeCanReceive.Length; i++) {
			if (GameManager.dailyCollect [i] == 0) {
				if (GameManager.countDailyCollect >= (int)timeCanReceive [i]) {
					_txtReceived [i].SetActive (false);
					_txtTimeRemain [i].SetActive (false);
					_btnCollect [i].SetActive (true);
				} else {
					TimeSpan time = TimeSpan.FromSeconds ((int)timeCanReceive [i] - GameManager.countDailyCollect);
					_timeRemaining [i].text = string.Format ("{0:D2}:{1:D2}:{2:D2}", time.Hours, time.Minutes, time.Seconds);
					_txtReceived [i].SetActive (false);
					_txtTimeRemain [i].SetActive (true);
					_btnCollect [i].SetActive (false);
				}
			} else {
				_txtReceived [i].SetActive (true);
				_txtTimeRemain [i].SetActive (false);
				_btnCollect [i].SetActive (false);
			}
		}
	}
	int indexAds;
	/// <summary>
	/// Only records the slot and starts the ad. The reward is granted in WatchVideoSuccessCollect,
	/// which reads indexAds, so this call must come first.
	/// </summary>
	public void CollectItem(int index){
        indexAds = index;
        AdsVideoController.ShowAdsDailyCollect(transform.root);
	}
	/// <summary>
	/// Moves claimed slots (state 2) to the end and keeps the others in order within their parent.
	/// For example, with A, B, C and only A claimed: A goes to index 2, then B to 0 and C to 1,
	/// giving B, C, A.
	/// </summary>
	void SortItem(){
		int count = 0;
		for (int i = 0; i < _itemScroll.Length; i++) {
			if (GameManager.dailyCollect [i] == 2) {
				_itemScroll [i].transform.SetSiblingIndex (_itemScroll.Length-1 - count);
				count++;
			} else {
				_itemScroll [i].transform.SetSiblingIndex (i-count);
			}
		}

	}
	/// <summary>
	/// Shows only the prize image whose index equals GameManager.typeAds. Then it decides whether
	/// the video button, the countdown or the received label is visible.
	/// </summary>
	void RandomGiftVideo(){
		for (int i = 0; i < _itemRandom.Length; i++) {
			if (i == GameManager.typeAds) {
				_itemRandom [i].gameObject.SetActive (true);
			} else {
				_itemRandom [i].gameObject.SetActive (false);
			}
		}
		if (GameManager.typeAds == 6) {
			typeMaterial = UnityEngine.Random.Range (0, materialSprite.Length);
			_itemRandom [GameManager.typeAds].sprite = materialSprite [typeMaterial];
			_itemRandom [GameManager.typeAds].SetNativeSize ();
		}
		// kiem tra nhan
		if (!isReceiveAds) { // neu die dong hoac mo lai app
			// Reopens the video reward once 299 seconds have passed since the last claim. This is
			// needed after an app restart, when isReceiveAds is back to false.
			if ((DateTime.Now - timeReceiveAds).TotalSeconds > 299) {
				_txtReceivedVideo.SetActive (false);
				isReceiveAds = true;
				_txtTimeRemainNextAds.gameObject.SetActive (false);
			}
		}
		if (isReceiveAds) {
			// Enables the button when either ad source has a video ready. Otherwise it requests a
			// new video and shows the countdown.
			if ((AdsVideoController.rewardBasedVideo != null && AdsVideoController.rewardBasedVideo.IsLoaded()) || Advertisement.IsReady ("rewardedVideo")) {
				_btnWatchVideo.SetActive (true);
				_txtTimeRemainNextAds.gameObject.SetActive (false);
			} else {
				AdsVideoController.RequestRewardBasedVideo ();
				_btnWatchVideo.SetActive (false);
				_txtTimeRemainNextAds.gameObject.SetActive (true);
				// Cancelling first stops repeated calls to this method from stacking several
				// one-second timers.
				CancelInvoke ("UpdateTime");
				InvokeRepeating ("UpdateTime", 0, 1);
			}
			_txtReceivedVideo.SetActive (false);
		} else {
			CancelInvoke ("UpdateTime");
			InvokeRepeating ("UpdateTime", 0, 1);
			_btnWatchVideo.SetActive (false);
			_txtReceivedVideo.SetActive (true);
		}
	}

	void UpdateTime(){
		// Seconds left in the 299-second cooldown, shown as minutes:seconds. For example, 60.5 s
		// elapsed leaves 238.5, which displays as "03:58". At zero or below, the button is shown
		// again.
		double secondsLeft = 299 - (DateTime.Now - timeReceiveAds).TotalSeconds;
		if (secondsLeft <= 0) {
			_btnWatchVideo.SetActive (true);
			_txtTimeRemainNextAds.gameObject.SetActive (false);
		} else {
			_txtTimeRemainNextAds.gameObject.SetActive (true);
			_txtTimeRemainNextAds.text = string.Format(I2.Loc.ScriptLocalization.UIText.txt_nextVideo, string.Format ("{0:00}:{1:00}", (int)(secondsLeft / 60), (int)(secondsLeft % 60)));
		}
	}

	public void WatchVideo(){
		AdsVideoController.ShowAdsDaily (transform.root);
	}

	public void WatchVideoSuccessCollect(){
		// A slot already in state 2 is skipped, so repeated success callbacks cannot pay a slot
		// twice. The switch adds to the GameManager totals, and GetYourNoReward receives the
		// reward type and amount arrays.
		if (GameManager.dailyCollect [indexAds] != 2) {
			GameManager.dailyCollect [indexAds] = 2;
			switch (indexAds) {
			case 0:
				int[] _typeData1 = { 0,2};
				int[] _numberData1 = {100,5};
		
				GameManager.GetYourNoReward (_typeData1, _numberData1, this.transform.root);
				GameManager.totalCoin +=100;
				GameManager.LogEarnCurrency ("DalyCollect", "Coin", 100);
				GameManager.totalStone +=5;
				GameManager.LogEarnCurrency ("DalyCollect", "Stone", 5);

				break;
			case 1:
				int[] _typeData2 = { 0,2,5};
				int[] _numberData2 = {100,10,2};
				GameManager.GetYourNoReward (_typeData2, _numberData2, this.transform.root);
				GameManager.totalCoin +=100;
				GameManager.LogEarnCurrency ("DalyCollect", "Coin", 100);
				GameManager.totalStone +=10;
				GameManager.totalEnergy +=2;
				GameManager.LogEarnCurrency ("DalyCollect", "Stone", 10);
				break;
			case 2:
				int[] _typeData3 = { 0,2,5,1};
				int[] _numberData3 = {200,10,2,5};
				GameManager.GetYourNoReward (_typeData3, _numberData3, this.transform.root);
				GameManager.totalCoin +=200;

				GameManager.LogEarnCurrency ("DalyCollect", "Coin", 200);
				GameManager.totalStone +=10;
				GameManager.totalEnergy +=2;
				GameManager.totalGem +=5;
				GameManager.LogEarnCurrency ("DalyCollect", "Gem", 5);
				GameManager.LogEarnCurrency ("DalyCollect", "Stone", 10);
				break;
			case 3:
				int[] _typeData4 = { 0,2,5,1,100};
				int[] _numberData4 = {200,15,3,10,2};
				GameManager.GetYourNoReward (_typeData4, _numberData4, this.transform.root);
				GameManager.totalCoin +=200;
				GameManager.LogEarnCurrency ("DalyCollect", "Coin", 200);
				GameManager.totalStone +=15;
				GameManager.totalEnergy +=3;
				GameManager.totalGem +=10;
				GameManager.MaterialUpgrade [0] += 2;
				GameManager.LogEarnCurrency ("DalyCollect", "Gem", 10);
				GameManager.LogEarnCurrency ("DalyCollect", "Stone", 15);
				break;
			case 4:
				int[] _typeData5 = { 0,2,5,1,101};
				int[] _numberData5 = {400,15,5,15,2};
				GameManager.GetYourNoReward (_typeData5, _numberData5, this.transform.root);
				GameManager.totalCoin +=400;
				GameManager.LogEarnCurrency ("DalyCollect", "Coin", 400);
				GameManager.totalStone +=15;
				GameManager.totalEnergy +=5;
				GameManager.totalGem +=15;
				GameManager.MaterialUpgrade [1] += 2;
				GameManager.LogEarnCurrency ("DalyCollect", "Gem", 15);
				GameManager.LogEarnCurrency ("DalyCollect", "Stone", 15);
				break;
			case 5:
				int[] _typeData6 = { 0,14,3,1,102,6};
				int[] _numberData6 = {500,1,1,20,2,2};
				GameManager.GetYourNoReward (_typeData6, _numberData6, this.transform.root);
				GameManager.totalCoin +=500;
				GameManager.LogEarnCurrency ("DalyCollect", "Coin", 500);
				GameManager.totalTicketRaid +=1;
				GameManager.MaterialCondition [0]++;
				GameManager.totalGem +=20;
				GameManager.LogEarnCurrency ("DalyCollect", "Gem", 20);
				GameManager.MaterialUpgrade [2] += 2;
				GameManager.totalTicket+=2;

				break;
			default:
				break;
			}
		}
	}

	public void WatchVideoSuccess(){
		// Each case grants the prize that matches the image RandomGiftVideo showed for the current
		// typeAds. Case 6 uses the stored typeMaterial, so that field must not change between
		// showing and claiming.
		switch (GameManager.typeAds) {
		case 0:
			GameManager.GetYourNoReward (0, 200, this.transform.root);
			GameManager.totalCoin +=200;
			GameManager.LogEarnCurrency ("WatchVideo", "Coin", 200);
			break;
		case 1:
			GameManager.GetYourNoReward (1, 5, this.transform.root);
			GameManager.totalGem +=5;
			GameManager.LogEarnCurrency ("WatchVideo", "Gem", 5);
			break;
		case 2:
			GameManager.GetYourNoReward (2, 15, this.transform.root);
			GameManager.totalStone +=15;
			GameManager.LogEarnCurrency ("WatchVideo", "Stone", 15);
			break;
		case 3:
			GameManager.GetYourNoReward (100, 1, this.transform.root);
			GameManager.MaterialUpgrade [0]++;

			break;
		case 4:
			GameManager.GetYourNoReward (101, 1, this.transform.root);
			GameManager.MaterialUpgrade [1]++;
			break;
		case 5:
			GameManager.GetYourNoReward (102, 1, this.transform.root);
			GameManager.MaterialUpgrade [2]++;

			break;
		case 6:
			GameManager.GetYourNoReward (200+typeMaterial, 4, this.transform.root);
			GameManager.NumberMaterial [typeMaterial] += 4;

			break;
		case 7:
			GameManager.GetYourNoReward (5, 5, this.transform.root);
			GameManager.totalEnergy +=5;

			break;
		default:
			break;
		}
		_txtReceivedVideo.SetActive (true);
		_btnWatchVideo.SetActive (false);
		// Starts the cooldown: clearing the flag and stamping the time makes RandomGiftVideo and
		// UpdateTime count 299 seconds from now.
		isReceiveAds = false;

		timeReceiveAds = DateTime.Now;
		// Random.Range with int bounds excludes 8, so the next prize is 0 to 7, matching the
		// switch cases above.
		GameManager.typeAds = UnityEngine.Random.Range (0, 8);
		RandomGiftVideo ();

		CancelInvoke ("UpdateTime");
		InvokeRepeating ("UpdateTime", 0, 1);
	}
}
