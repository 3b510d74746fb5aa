using UnityEngine;
using System.Collections.Generic;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Unity;

public class TeamFlagsManager : Actor
{
    private const string ANIM_STATE_NAME = "idle";

    public float MinStartTime;
    public float MinSpeed = .8f;

    public float MaxSpeed = 1.2f;
    public float MaxStartTime = .5f;

    protected override void Init()
    {
        base.Init();

        // Children are copied into a list first because ReplaceFlag destroys and reparents while
        // the loop runs, which would shift indices on the live transform.
        var teamFlags = new List<GameObject>();
        for (int i = -1; ++i < transform.childCount;)
            teamFlags.Add(transform.GetChild(i).gameObject);

        foreach (var teamFlag in teamFlags)
        {
            // in game all flags are red
            // we need to change them to the correct color based on
            // the name that the object has in the scene
            var targetName = teamFlag.name.Replace("Red", "Blue");

            var flag = ReplaceFlag(teamFlag, targetName);

            // Start the flag at a random point in the spinning animation
            // to make them less like twins :S
            OffsetFlagAnimation(flag);
        }
    }

    /// <summary>
    /// The new flag copies the old one's parent and local transform so it sits exactly where the
    /// scene placed the original.
    /// </summary>
    private GameObject ReplaceFlag(GameObject originalFlag, string newFlagName)
    {
        // destroy the default flag and set a new one with the proper name
        var flag = (GameObject) Instantiate(AssetsManager.LoadPrefab<GameObject>("GamePrefabs/Town/Flags/" + newFlagName));
        flag.transform.AttachToParent(originalFlag.transform.parent);
        flag.transform.localPosition = originalFlag.transform.localPosition;
        flag.transform.localRotation = originalFlag.transform.localRotation;
        flag.transform.localScale = originalFlag.transform.localScale;
        Destroy(originalFlag);
        return flag;
    }

    private void OffsetFlagAnimation(GameObject flagGO)
    {
        var anim = flagGO.GetComponent<Animator>();
        anim.speed = Random.Range(MinSpeed, MaxSpeed);
        // Layer -1 plays the state on the first layer that has it; the start time is a normalized
        // time, so 0 to .5 starts within the first half of the clip.
        anim.Play(ANIM_STATE_NAME, -1, Random.Range(MinStartTime, MaxStartTime));
    }
}
