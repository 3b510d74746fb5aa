using System.Collections.Generic;

/// <summary>
/// A part of a cinematic's prefab that sets its scene up (a background, a material, a prefab)
/// from the cinematic's extra data when the cinematic starts.
/// </summary>
public interface IScenographer
{
	void Execute(Dictionary<string, object> data);
}
