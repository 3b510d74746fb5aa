namespace Calnorex.Commons.Models.Views.Definitions
{
    /// <summary>
    /// A prefab that one item (by id) shows instead of its view's, with its own height.
    /// </summary>
    public class ViewPrefabDefinition
    {
        public ViewPrefabDefinition(int itemId, string prefab, int height)
        {
            ItemId = itemId;
            Prefab = prefab;
            Height = height;
        }

        public int ItemId { get; private set; }

        public string Prefab { get; private set; }

        public int Height { get; private set; }
    }
}
