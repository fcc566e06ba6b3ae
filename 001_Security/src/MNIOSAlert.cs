/*
 * Shows a native iOS dialog in the same way as the Android alert, but without a theme argument.
 * Create stores the dialog text on a new GameObject, Show sends it, and onPopUpCallBack reports
 * the result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text;

public class MNIOSAlert : MonoBehaviour {
	
	string title = string.Empty;
	string message = string.Empty;
	IEnumerable<string> actions;
	
	public Action<string> OnComplete = delegate(string obj) {};
	
	public static MNIOSAlert Create(string title, string message, IEnumerable<string> actions) {
		
		MNIOSAlert popup =  new GameObject("IOSPopUp").AddComponent<MNIOSAlert>();
		popup.title = title;
		popup.message = message;
		popup.actions = actions;

		return popup;
	}
	
	public void Show () {
		var sb = new StringBuilder();

		// Labels are joined with "|" only between items, so A, B and C become "A|B|C".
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
	
	
	public void onPopUpCallBack(string result) {	

		// OnComplete runs before Destroy, so handlers still see this component and its GameObject.
		OnComplete(result);
		
		GameObject.Destroy(gameObject);
	}
}
