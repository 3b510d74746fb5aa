// Stands in for the Melee Weapon Trail script: a trail between a weapon's base and tip; it keeps them and draws nothing.
using UnityEngine;

public class MeleeWeaponTrail : MonoBehaviour
{
	/// <summary>
	/// Whether the trail is being drawn out.
	/// </summary>
	public bool Emit;

	public Transform Base;
	public Transform Tip;
}
