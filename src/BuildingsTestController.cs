/*
 * Debug screen for previewing building prefabs level by level. OnGUI draws one button per entry in
 * buildingNames and four level buttons. A click builds a prefab path from the building name and
 * level, destroys the previous instance and spawns the new one under the items root. The last
 * chosen name is kept so that a level button can respawn the same building at another level.
 */
using UnityEngine;
using System.Collections.Generic;
using Calnorex.Commons.Unity;

public class BuildingsTestController : MonoBehaviour
{
    /// <summary>
    /// Each entry gets its own button; its label is the text after the first "/".
    /// </summary>
    public List<string> buildingNames;

    string currentBuildingName;

    int currentLevel = 0;

    ActorViewController currentViewController;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Picking a building from its button always starts at level 1.
    /// </summary>
    void CreateUnitView(string unitName)
    {
        CreateUnitView(unitName, 1);
    }


    void CreateUnitView(string buildingName, int level)
    {
        // Only one preview exists at a time, so the old instance is destroyed before the new one
        // is spawned.
        if (currentViewController != null)
        {
            RemoveView(currentViewController);
        }

        currentBuildingName = buildingName;
        currentLevel = level;

        string prefabPath = string.Empty;

        // For example, "House" at level 2 gives "GamePrefabs/House_Lvl2".
        prefabPath = "GamePrefabs/" + buildingName + "_Lvl" + level;

        currentViewController =  GetActorView(prefabPath);

        // Parents the preview under the shared items root and puts it at that root's origin.
        currentViewController.transform.parent = ItemsRootController.Instance.transform;
        currentViewController.transform.localPosition = Vector3.zero;

        CreateCardView(prefabPath);
    }

    /// <summary>
    /// Reuses currentBuildingName, so it respawns whichever building was last chosen.
    /// </summary>
    void ChangeUnitview(int level)
    {
        CreateUnitView(currentBuildingName, level);
    }

	/// <summary>
	/// Instantiates the prefab and adds an AnimationEventController to the first Animator found
	/// among its children.
	/// </summary>
	ActorViewController GetActorView(string prefabPath)
	{
		GameObject prefab = AssetsManager.LoadPrefab<GameObject>(prefabPath);
		var prefabInstance = Instantiate<GameObject>(prefab);
		ActorViewController viewController = prefabInstance.GetComponent<ActorViewController>();
		Animator animator = prefabInstance.GetComponentInChildren<Animator>();
		animator.gameObject.AddComponent<AnimationEventController>();
		 
		return viewController;
	}

    void RemoveView(ActorViewController viewController)
    {
        Destroy(viewController.gameObject);
    }

    void OnGUI()
    {
        // The counter starts at 1 before the first button, so buttons stack upward from the bottom
        // edge in rows of 25 pixels.
        int i = 0;
        foreach (var unitName in buildingNames)
        {
            i++;
            var displayName = unitName;
            var idx = unitName.IndexOf("/");
            if (idx >= 0)
            {
                displayName = displayName.Substring(idx + 1);
            }
            if (GUI.Button(new Rect(10, Screen.height - 25 * i, 100, 25), displayName))
            {
                CreateUnitView(unitName);
            }
        }

        // The level buttons sit in a column at x=110, with Level4 at the bottom and Level1 at the
        // top.
        if (GUI.Button(new Rect(110, Screen.height - 25, 50, 25), "Level4"))
        {
            ChangeUnitview(4);
        }

        if (GUI.Button(new Rect(110, Screen.height - 50, 50, 25), "Level3"))
        {
            ChangeUnitview(3);
        }

        if (GUI.Button(new Rect(110, Screen.height - 75, 50, 25), "Level2"))
        {
            ChangeUnitview(2);
        }

        if (GUI.Button(new Rect(110, Screen.height - 100, 50, 25), "Level1"))
        {
            ChangeUnitview(1);
        }
    }

	void CreateCardView(string prefabPath)
    {

    }
}
