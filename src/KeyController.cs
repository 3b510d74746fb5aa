using System;
using UnityEngine;
using Calnorex.Commons.Events;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Popups;

/// <summary>
/// Watches the device keys: the back key (Escape) goes to the popup showing (Popup.OnEscapePressed),
/// or else raises OnEscapePressed, while the keys are enabled.
/// </summary>
public class KeyController : MonoBehaviour
{
	/// <summary>
	/// KeyCode.Escape, the back key of the device.
	/// </summary>
	private const KeyCode ESCAPE = (KeyCode)27;

	public WeakEvent<EventArgs> OnEscapePressed = new WeakEvent<EventArgs>();

	public bool KeysEnabled { get; private set; } = true;

	public void SetKeysEnabled(bool enabled)
	{
		KeysEnabled = enabled;
	}

	private void Update()
	{
		if (KeysEnabled && Input.GetKeyUp(ESCAPE))
		{
			Popup popup = Context.Instance.GetObject<PopupManager>("popupManager").Current;
			if (popup != null)
				popup.OnEscapePressed();
			else
				OnEscapePressed.Dispatch(this, EventArgs.Empty);
		}
	}
}
