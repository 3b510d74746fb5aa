using System;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Locale;
using Calnorex.Commons.Utils.Unity;

/// <summary>
/// The guide of the tutorials: shows its messages one after the other (the text of each message
/// id, with the character in the gesture of the same index), a tap going on to the next; after
/// the last it closes and calls OnClosed. BlockInput keeps taps from reaching what is behind it;
/// without WaitToClose the messages stay until Close is called.
/// </summary>
public class TutorialCharacterPopUp : MonoBehaviour
{
	public enum Anchors
	{
		Top,
		Center,
		Bottom
	}

	private const float AnchorDistance = 250f;

	private readonly Dictionary<string, object> replaceObjs = new Dictionary<string, object>();
	private int index;
	private bool waitToClose = true;

	public string[] MessageIds { get; set; }

	public string[] Gestures { get; set; }

	public bool AnimTexts { get; set; }

	public Action OnClosed { get; set; }

	public void SetAnchor(Anchors anchor)
	{
		float y = anchor == Anchors.Top ? AnchorDistance : anchor == Anchors.Bottom ? -AnchorDistance : 0f;
		transform.localPosition = new Vector3(0f, y, 0f);
	}

	public void SetBlockInput(bool blockInput)
	{
		UnityUtils.GetGameObjectByName(gameObject, "blocker").SetActive(blockInput);
	}

	public void SetWaitToClose(bool waitToClose)
	{
		this.waitToClose = waitToClose;
	}

	public void SetWaitingIcon(bool waiting)
	{
		UnityUtils.GetGameObjectByName(gameObject, "waitingIcon").SetActive(waiting);
	}

	public void AddReplaceObjs(Dictionary<string, object> replaceObjs)
	{
		foreach (KeyValuePair<string, object> replace in replaceObjs)
		{
			this.replaceObjs[replace.Key] = replace.Value;
		}
	}

	public void Show()
	{
		index = 0;
		gameObject.SetActive(true);
		ShowMessage();
	}

	/// <summary>
	/// A tap shows the next message, or closes after the last one when the popup waits to close.
	/// </summary>
	public void OnClick()
	{
		if (index + 1 < MessageIds.Length)
		{
			index++;
			ShowMessage();
		}
		else if (waitToClose)
		{
			Close();
		}
	}

	public void Close()
	{
		if (!gameObject.activeSelf)
		{
			return;
		}
		gameObject.SetActive(false);
		if (OnClosed != null)
		{
			OnClosed();
		}
	}

	private void ShowMessage()
	{
		I18n i18n = Context.Instance.GetObject<I18n>("i18n");
		UnityUtils.GetComponentByName<UILabel>(gameObject, "text").text = i18n.GetText(MessageIds[index], replaceObjs);
		if (Gestures != null && index < Gestures.Length)
		{
			UnityUtils.GetComponentByName<UISprite>(gameObject, "character").spriteName = Gestures[index];
		}
	}
}
