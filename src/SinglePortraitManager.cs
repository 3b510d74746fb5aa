using UnityEngine;

/// <summary>
/// Keeps a single portrait at a time (the hero's, the opponent's, a mission boss's): a new one
/// takes the place of the one before.
/// </summary>
public class SinglePortraitManager : PortraitsManager
{
    private static SinglePortraitManager instance;

    public static new SinglePortraitManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SinglePortraitManager();
            }
            return instance;
        }
    }

    public SingleViewPortrait Portrait { get; private set; }

    /// <summary>
    /// The portrait of the prefab at prefabPath, playing the controller at animatorPath, under
    /// the holder of that name of a stage for that kind of portrait ("Hero", "Unit", ...).
    /// </summary>
    public SingleViewPortrait CreatePortrait(string prefabPath, string animatorPath, string holderName, UITexture renderTarget, string stageName)
    {
        Clear();
        PortraitsContainer stage = CreateStage(stageName);
        Portrait = new SingleViewPortrait(this, stage, LoadView(prefabPath, animatorPath));
        stage.PlaceView(Portrait.ActorView, holderName);
        Portrait.AddRenderTarget(renderTarget);
        portraits.Add(Portrait);
        return Portrait;
    }

    /// <summary>
    /// A stage with nothing on it, for an empty slot.
    /// </summary>
    public SingleViewPortrait CreateEmpty(UITexture renderTarget, string stageName)
    {
        return CreatePortrait(null, null, null, renderTarget, stageName);
    }

    /// <summary>
    /// Removes the portrait kept, if any.
    /// </summary>
    public void Clear()
    {
        if (Portrait != null)
        {
            Portrait.Remove();
            Portrait = null;
        }
    }

    public void Remove()
    {
        Clear();
    }
}
