#region

using UnityEngine;

#endregion

namespace Calnorex.Commons.Models.Views.Definitions
{
    /// <summary>
    /// A named point of a view ("center", "topCenter", ...), made under a bone of the prefab, at
    /// a local position when one is given.
    /// </summary>
    public class ViewAnchorDefinition
    {
        public ViewAnchorDefinition(string bone, string anchorName, Vector3? localPosition)
        {
            Bone = bone;
            AnchorName = anchorName;
            LocalPosition = localPosition;
        }

        public string Bone { get; private set; }

        public string AnchorName { get; private set; }

        public Vector3? LocalPosition { get; private set; }
    }
}
