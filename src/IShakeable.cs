using UnityEngine;

/// <summary>
/// Something that can be shaken, such as a camera: the force of the shake and, when given, how
/// long it lasts (otherwise its own duration).
/// </summary>
public interface IShakeable
{
	void DoShake(Vector3 force, float? duration);
}
