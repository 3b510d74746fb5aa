using UnityEngine;
using DigitalOpus.MB.Core;

/// <summary>
///     MB2_UpdateSkinnedMeshBoundsFromBones 
/// 
///     Add this to an object to periodically update the skinned mesh bounds based on bone positions.
///
/// </summary>
public class MB2_UpdateSkinnedMeshBoundsFromBones : MonoBehaviour
{
    private SkinnedMeshRenderer smr;
    private Transform[] bones;

    void Start()
    {
        smr = GetComponent<SkinnedMeshRenderer>();
        
        if (smr == null) {
            Debug.LogError("Need to attach MB2_UpdateSkinnedMeshBoundsFromBones script to an object with a SkinnedMeshRenderer component attached.");
            return;
        }
        // Bones are cached once, so later changes to smr.bones are not seen by Update.
        bones = smr.bones;
        smr.updateWhenOffscreen = true;
        // Leaves updateWhenOffscreen off, so the bounds come from the per-frame update below.
        smr.updateWhenOffscreen = false;
    }
	
    void Update()
    {
        if (smr != null)
        {
            // Runs every frame, and is skipped when Start found no SkinnedMeshRenderer.
            MB3_MeshCombiner.UpdateSkinnedMeshApproximateBoundsFromBonesStatic(bones, smr);
        }
    }
}
