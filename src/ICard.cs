using System.Collections.Generic;

/// <summary>
/// What a card shows: its id, the prefab of its view and the values its texts are filled with.
/// </summary>
public interface ICard
{
    string Id { get; }

    string ViewPrefab { get; }

    Dictionary<string, object> GetLocReplaceObject();
}
