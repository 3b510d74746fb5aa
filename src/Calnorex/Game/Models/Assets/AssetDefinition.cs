namespace Calnorex.Game.Models.Assets
{
    /// <summary>
    /// A prefab to keep instances of in a pool, for the items of a code (and from a level) or for
    /// every item when ItemCode is null.
    /// </summary>
    public class AssetDefinition
    {
        public AssetDefinition(int? itemCode, int? level, string prefabPath, int instances)
        {
            ItemCode = itemCode;
            Level = level;
            PrefabPath = prefabPath;
            Instances = instances;
        }

        public int? ItemCode { get; private set; }
        public int? Level { get; private set; }
        public string PrefabPath { get; private set; }
        public int Instances { get; private set; }
    }
}
