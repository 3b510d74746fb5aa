using System.Collections.Generic;

/// <summary>
/// A row of a list popup: the prefab that shows it and the values of its texts.
/// </summary>
public interface IGenericSlot
{
    string AssetPath { get; }

    Dictionary<string, object> ReplaceObj { get; set; }
}
