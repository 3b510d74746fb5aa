/*
 * Combat spell card popup on the 3D layer, using the DojoScreenBlocker and ignoring background
 * clicks.
 */
using UnityEngine;

public class CombatSpellPopup : CardsPopup
{
	public CombatSpellPopup()
	{
		Is3D = true;
		BlockScreen = true;
		BlockScreenTask = "DojoScreenBlocker";
		CloseOnBackgroundClick = false;
	}
}
