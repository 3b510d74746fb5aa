/*
 * Declares HUD meter queries: whether a currency is shown, stat positions and the centre position.
 */
using UnityEngine;

public interface IMetersController
{
	bool HasHudCurrency(string name);

	Vector3 GetStatUnitPosition (string name);

	Vector3 GetCenterPosition ();
}
