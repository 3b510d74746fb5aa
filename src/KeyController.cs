using System;
using UnityEngine;
using Calnorex.Commons.Events;

/// <summary>
/// Watches the device keys: the back key (Escape) raises OnEscapePressed while the keys are
/// enabled.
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
			OnEscapePressed.Dispatch(this, EventArgs.Empty);
		}
	}
}
