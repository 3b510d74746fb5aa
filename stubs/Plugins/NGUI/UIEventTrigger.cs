// Stands in for NGUI's UIEventTrigger: runs its onClick delegates when the player clicks its object.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	private void OnClick()
	{
		EventDelegate.Execute(onClick);
	}
}
