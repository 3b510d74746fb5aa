using UnityEngine;
using Calnorex.Commons.Injection;

/// <summary>
///  Updateable Actor
/// </summary>
public class UpdateableActor : Actor
{
    /// <summary>
    ///  Called after all behaviors complete their Awake phase
    /// </summary>
    protected override void OnAwake()
    {
        base.OnAwake();
    }

    /// <summary>
    ///  Do not override this method.
    /// </summary>
    protected sealed override void PreInit()
    {
        // Registering here, in a sealed method, means every subclass joins the shared update loop
        // before Init.
        base.PreInit();

        ActorsUpdater = Context.Instance.GetObject<ActorsUpdater>("actorsUpdater");
        ActorsUpdater.AddActor(this);
    }


    public void CustomUpdate()
    {
        // The updater can call before Init finishes, so callbacks are skipped until the actor is
        // initialized.
        if(initialized)
            Updating();
    }

    public void CustomLateUpdate()
    {
        if(initialized)
            PostUpdating();
    }

    public void CustomFixedUpdate()
    {
        if(initialized)
            FixedUpdating();
    }

    /// <summary>
    ///  Gets a value indicating whether this instance requires context.
    /// </summary>
    /// <value>
    ///  <c>true</c> if this instance requires context; otherwise, <c>false</c>.
    /// </value>
    public override bool RequiresContext
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    ///  Gets or sets the actors updater.
    /// </summary>
    /// <value>
    ///  The actors updater.
    /// </value>
    ActorsUpdater ActorsUpdater
    {
        get;
        set;
    }

    /// <summary>
    ///  Called when this instance is removed
    /// </summary>
    protected override void DoRemove()
    {
        // Deregisters only when initialized, matching the guards on the update callbacks.
        if(initialized)
            ActorsUpdater.RemoveActor(this);
        
        base.DoRemove();
    }
    
    /// <summary>
    ///  Updatings this instance.
    /// </summary>
    protected virtual void Updating()
    {
    }
    
    /// <summary>
    ///  Posts the updating.
    /// </summary>
    protected virtual void PostUpdating()
    {
    }

    /// <summary>
    ///  Termination of the physics update process
    ///  NOTE: This method is called at physics pace.
    /// </summary>
    protected virtual void FixedUpdating()
    {
    }
}
