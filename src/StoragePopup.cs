/*
 * Storage card popup shown on the 3D layer with the screen blocked.
 */
using UnityEngine;

public class StoragePopup : CardsPopup
{
	public StoragePopup()
	{
		Is3D = true;
		BlockScreen = true;
	}
}
