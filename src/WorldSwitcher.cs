/*
 * Switches the game between registered worlds behind a full-screen transition effect. SwitchTo
 * starts a coroutine that shows the effect and turns off the current world. If the target is not
 * registered, it loads the scene named after the target's scope and waits until the world
 * registers itself. It then turns on the new world and closes the effect. Closing the effect
 * raises worldChanged. Status is TRANSITION during a switch and IN_WORLD after it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Unity;
using Calnorex.Commons;
using Calnorex.Commons.World;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Events;

public class WorldSwitcher : Actor
{
    /// <summary>
    /// Non-null only while a transition is on screen; IsTransitioning depends on this.
    /// </summary>
    WorldTransitionEffect transitionEffect;

    public List<WorldScope> WorldsScopes;
    private System.EventHandler<WorldChangedEventArgs> worldChangedHandler;
    public event System.EventHandler<WorldChangedEventArgs> worldChanged
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        add { worldChangedHandler += value; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        remove { worldChangedHandler -= value; }
    }

    public bool IsTransitioning
    {
        get { return transitionEffect != null; }
    }

    public string CurrentWorldId { get; protected set; }
    public ISwitcheableWorld LastWorld { get; protected set; }
    public ISwitcheableWorld CurrentWorld { get; protected set; }
    public IHUDController CurrentHud
    {
        get
        {
            return CurrentWorld != null ? CurrentWorld.GetHud() : null;
        }
    }
    public LayerManager CurrentLayerManager
    {
        get { return CameraControllerProxy.Instance.GetLayerManager(); }
    }

    public WorldSwitcherStatus Status { get; private set; }

    /// <summary>
    /// Worlds add themselves through RegisterWorld, and LoadWorld polls this list after loading a
    /// scene.
    /// </summary>
    public List<ISwitcheableWorld> worldsList = new List<ISwitcheableWorld>();
    public void RegisterWorld(ISwitcheableWorld world)
    {
        worldsList.Add(world);
    }

    /// <summary>
    /// Forgets every world reference and hides all territory map worlds, with no transition shown.
    /// </summary>
    public void OnApplicationReloaded(object sender, System.EventArgs args)
    {
        LastWorld = null;
        CurrentWorld = null;
        CurrentWorldId = null;
        Status = WorldSwitcherStatus.IN_WORLD;
        this.DisableMap();
    }
    
    private void DisableMap()
    {   
        foreach(ISwitcheableWorld world in this.worldsList)
        {
            if (world is TerritoriesMapWorld)
            {
                TerritoriesMapWorld mapWorld = (TerritoriesMapWorld)world;
                mapWorld.gameObject.SetActive(false);
            }
        }
    }

    public void UnregisterWorld(ISwitcheableWorld world)
    {
        worldsList.Remove(world);
    }

    /// <summary>
    /// Returns the first world whose NameId matches, or null if none does.
    /// </summary>
    ISwitcheableWorld FindWorld(string worldId)
    {
        for (int i = 0; i < worldsList.Count; i++)
        {
            if (worldsList[i].NameId == worldId)
                return worldsList[i];
        }
        return null;
    }

    /// <summary>
    /// Removes the tasks queued under the current world id, and does nothing when no id is set.
    /// </summary>
    void ClearOldTasks()
    {
        if (!string.IsNullOrEmpty(CurrentWorldId))
        {
            TaskManager taskManager = Context.Instance.GetObject<TaskManager>("taskManager");
            taskManager.ClearAllScopeTasks(CurrentWorldId);
        }
    }

    string FindScope(string worldId)
    {
        foreach(WorldScope world in this.WorldsScopes)
        {
            if (world.Id == worldId)
            {
                return world.Scope;
            }
        }
        return null;
    }

    public bool TransitionIn { get; private set; }

    void AfterTransitionIn()
    {
        TransitionIn = true;
    }

    public void SwitchTo(string worldId, object param = null)
    {
		StartCoroutine(LoadWorld(worldId, param));
    }

    IEnumerator LoadWorld(string worldId, object param)
    {
        // Clearing tasks before CurrentWorldId is overwritten removes the outgoing world's tasks,
        // not the incoming one's.
        TransitionIn = false;
        ClearOldTasks();
        Status = WorldSwitcherStatus.TRANSITION;

        LastWorld = CurrentWorld;
        ISwitcheableWorld world = FindWorld(worldId);
        bool mustLoadScene = world == null;
        CurrentWorldId = worldId;

        CreateWorldTransitionIn(AfterTransitionIn);

        // Waits frame by frame until AfterTransitionIn reports that the effect fully covers the
        // screen.
        while (!TransitionIn)
            yield return null;

        // The cast uses Unity's null check, so a destroyed world counts as absent.
        if (LastWorld as MonoBehaviour != null)
            yield return StartCoroutine(LastWorld.Switch(false, mustLoadScene, null));

        if (mustLoadScene)
        {
            // CurrentWorldId now holds the target id, so this call clears tasks under the new
            // world's id.
            string currentScope = FindScope(CurrentWorldId);
            ClearOldTasks();
            LastWorld = null;
            // For example, scope "Town" loads "Resources/Scenes/Town".
            string levelName = "Resources/Scenes/" + currentScope;
            AsyncOperation asyncOp = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(levelName);
            while (!asyncOp.isDone)
                yield return null;
            // After the scene finishes loading, waits until the target world has registered
            // itself.
            while (FindWorld(CurrentWorldId) == null)
                yield return null;
            world = FindWorld(CurrentWorldId);
        }

        CurrentWorld = world;
        yield return StartCoroutine(world.Switch(true, mustLoadScene, param));

        // Close later raises worldChanged through OnClosed.
        transitionEffect.Close();
        transitionEffect = null;
        Status = WorldSwitcherStatus.IN_WORLD; 
	}



    /// <summary>
    /// Works like the default transition but uses a caller-chosen container and sets the effect and
    /// all its children to the given layer.
    /// </summary>
    void ShowTransitionIn(WorldTransitionEffect.TransitionShownDelegate onDoneDoingIn, Transform container, int layer)    
    {
        CreateWorldTransitionIn(onDoneDoingIn, container);
	    transitionEffect.gameObject.layer = layer;
	    NGUITools.SetChildLayer(transitionEffect.gameObject.transform, layer);
    }

    void CreateWorldTransitionIn(WorldTransitionEffect.TransitionShownDelegate  onDoneDoingIn)
    {
    	// By default the effect goes under the transitions panel of the camera's layer manager.
    	this.CreateWorldTransitionIn (onDoneDoingIn, CurrentLayerManager.transitionsPanel.transform);
    }

    void CreateWorldTransitionIn(WorldTransitionEffect.TransitionShownDelegate onDoneDoingIn, Transform container)
    {
        transitionEffect = CreateNewTransition();
        // Raises worldChanged when the effect reports that it has closed.
        transitionEffect.OnClosed = DispachWorldChangedEvent;
        UnityUtils.AttachToParent(transitionEffect.transform, container);
        transitionEffect.Show(onDoneDoingIn);
    }

    /// <summary>
    /// Clears the effect reference and tells listeners which world id is now current.
    /// </summary>
    void DispachWorldChangedEvent()
    {
        transitionEffect = null;
        if (worldChangedHandler != null)
        {
            worldChangedHandler(this, new WorldChangedEventArgs(CurrentWorldId));
        }
    }

    WorldTransitionEffect CreateNewTransition()
    {
        GameObject prefab = AssetsManager.LoadPrefab<GameObject>("Popups/CharsTransition");
        GameObject obj = (GameObject)GameObject.Instantiate(prefab);
        WorldTransitionEffect transition = obj.GetComponent<WorldTransitionEffect>();
        return transition;
    }
}
