/*
 * Shows a popup with a title and message, then reports the user's answer through OnClose: true
 * after confirm, false after cancel. It hides itself before the callback runs.
 */
using UnityEngine;
using System;

public class LoadingMessagePopup : MonoBehaviour
{
    /// <summary>
    /// Must be assigned before either button handler runs, since it is invoked without a null
    /// check.
    /// </summary>
    public Action<bool> OnClose;
	public UILabel title;
	public UILabel info;

	public GameObject btnConfirm;
	public GameObject btnCancel;
	public GameObject btnContinue;

	public void ShowPopup(string titleText, string infoText, bool canCancel = false) {
		title.text = titleText;
		info.text = infoText;

		gameObject.SetActive (true);
		// Continue and the confirm/cancel pair are mutually exclusive: canCancel false shows only
		// Continue.
		btnContinue.SetActive(!canCancel);
		btnConfirm.SetActive(canCancel);
		btnCancel.SetActive(canCancel);
	}

	public void OnConfirm(){
		Debug.Log ("Confirm Retry");
		gameObject.SetActive (false);
		Close ();
		OnClose (true);
	}

	public void OnCancel(){
		Debug.Log ("Cancel Retry");
		gameObject.SetActive (false);
		Close ();
		OnClose(false);
	}

	void Close(){
		gameObject.SetActive (false);
	}
}
