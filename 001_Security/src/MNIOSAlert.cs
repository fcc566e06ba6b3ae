using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text;

public class MNIOSAlert : MonoBehaviour {
	
	string title = string.Empty;
	string message = string.Empty;
	IEnumerable<string> actions;
	
	/// <summary>
	/// Starts as an empty delegate so the callback can fire without any subscriber.
	/// </summary>
	public Action<string> OnComplete = delegate(string obj) {};
	
	public static MNIOSAlert Create(string title, string message, IEnumerable<string> actions) {
		
		MNIOSAlert Popup =  new GameObject("IOSPopUp").AddComponent<MNIOSAlert>();
		Popup.title = title;
		Popup.message = message;
		Popup.actions = actions;

		return Popup;
	}
	
	public void Show () {
		var sb = new StringBuilder();

		// Labels are joined with "|" as on Android: {"OK","Cancel"} becomes "OK|Cancel".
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

		MNIOSNative.showMessage(title, message, sb.ToString());	
	}
	
	
	/// <summary>
	/// OnComplete runs first, then the object is destroyed.
	/// </summary>
	public void onPopUpCallBack(string result) {	

		OnComplete(result);
		
		GameObject.Destroy(gameObject);
	}
}
