/*
 * Loads the level-up effect prefab, attaches it under the given anchor and returns its component.
 * Once initialised, the effect destroys its game object after DestroySecs seconds.
 */
using UnityEngine;
using Calnorex.Commons.Utils.Unity;

public class ShogunLevelUpFX : Actor
{
    public int DestroySecs;
    
    public ShogunLevelUpFX()
    {

    }

    public static ShogunLevelUpFX Create(Transform anchor)
    {
        GameObject obj = UnityUtils.LoadPrefab("GamePrefabs/Combat/ShogunLevelUpFX");
        UnityUtils.AttachToParent(obj.transform, anchor);

        // GetComponent returns null if the loaded prefab lacks this component.
        ShogunLevelUpFX fx = obj.GetComponent<ShogunLevelUpFX>();
        return fx;
    }

    protected override void Init()
    {
        base.Init();

        Destroy(gameObject, DestroySecs);
    }
}
