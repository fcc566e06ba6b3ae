/*
 * Asks the native Android layer to show a dialog. Create attaches this component to a new
 * GameObject and stores the title, message and button labels. Show sends them, and onPopUpCallBack
 * hands the result to OnComplete and then destroys that GameObject.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text;


public class MNAndroidAlert : MonoBehaviour {
	
	string title = string.Empty;
	string message = string.Empty;
	IEnumerable<string> actions;
	
	/// <summary>
	/// Starts as an empty delegate, so the callback can be invoked without a null check even when
	/// nothing has subscribed.
	/// </summary>
	public System.Action<string> OnComplete = delegate(string obj) {};
	
	public static MNAndroidAlert Create(string title, string message, IEnumerable<string> actions) {
		
		MNAndroidAlert popup =  new GameObject("AndroidPopUp").AddComponent<MNAndroidAlert>();
		popup.title = title;
		popup.message = message;
		popup.actions = actions;


		return popup;
	}

	
	public void Show () {
		var sb = new StringBuilder();

		// A "|" goes only between labels, so Yes and No become "Yes|No", and an empty sequence
		// sends an empty string.
		var enumerator = actions.GetEnumerator();
		if (enumerator.MoveNext())
		{
			sb.Append(enumerator.Current);
		}
		while (enumerator.MoveNext())
		{
			sb.Append("|");
			sb.Append(enumerator.Current);
		}

		MNAndroidNative.showMessage(title, message, sb.ToString(), MNP_PlatformSettings.Instance.AndroidDialogTheme);	
	}
	
	
	public void onPopUpCallBack(string result) {
		OnComplete(result);
		
		GameObject.Destroy(gameObject);
	}
}
