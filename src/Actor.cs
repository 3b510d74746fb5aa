using System.Collections;
using log4net;
using UnityEngine;
using Calnorex.Commons.Injection;

/// <summary>
/// Base of the game's behaviours. Awake runs RegisterPublicVars and OnAwake; then, at Start,
/// PreInit and Init run at once when the actor does not require the context, or else once the
/// context is initialized (and the RequiredScope loaded), after the context has injected the
/// actor. Remove runs Removing and DoRemove, which destroys the actor's game object; destroying
/// the object runs them as well.
/// </summary>
public class Actor : MonoBehaviour, IContextAware
{
    protected readonly ILog log;

    /// <summary>
    /// False until Init has returned.
    /// </summary>
    protected bool initialized;

    /// <summary>
    /// True once the context has injected the actor.
    /// </summary>
    protected bool injected;

    private bool removed;
    private bool destroying;

    public Actor()
    {
        log = LogManager.GetLogger(GetType());
    }

    #region Properties

    public virtual bool RequiresContext
    {
        get { return true; }
    }

    public bool Initialized
    {
        get { return initialized; }
    }

    /// <summary>
    /// A scope (such as "Combat") that must be loaded before the actor initializes; null for
    /// none.
    /// </summary>
    public string RequiredScope { get; set; }

    #endregion

    #region Unity messages

    private void Awake()
    {
        RegisterPublicVars();
        OnAwake();
    }

    private void Start()
    {
        if (!RequiresContext)
        {
            Initialize();
            return;
        }
        Context.Instance.CallAfterInit(() => {
            // The actor may have been destroyed while the context was loading.
            if (this == null || removed)
            {
                return;
            }
            if (RequiredScope == null || Context.Instance.IsScopeLoaded(RequiredScope))
            {
                InjectAndInitialize();
            }
            else
            {
                StartCoroutine(WaitForScope());
            }
        });
    }

    private void Update()
    {
        if (initialized)
        {
            Updating();
        }
    }

    private void OnDestroy()
    {
        destroying = true;
        Remove();
    }

    #endregion

    #region Lifecycle

    private IEnumerator WaitForScope()
    {
        while (!Context.Instance.IsScopeLoaded(RequiredScope))
        {
            yield return null;
        }
        InjectAndInitialize();
    }

    private void InjectAndInitialize()
    {
        Context.Instance.InitObject(this);
        injected = true;
        Initialize();
    }

    private void Initialize()
    {
        PreInit();
        Init();
        initialized = true;
    }

    /// <summary>
    /// Runs once; later calls do nothing.
    /// </summary>
    public void Remove()
    {
        if (removed)
        {
            return;
        }
        removed = true;
        Removing();
        DoRemove();
    }

    /// <summary>
    /// Removes the actor after that many frames.
    /// </summary>
    public void Remove(int delayFrames)
    {
        StartCoroutine(RemovingAfter(delayFrames));
    }

    private IEnumerator RemovingAfter(int delayFrames)
    {
        for (int frame = 0; frame < delayFrames; frame++)
        {
            yield return null;
        }
        Remove();
    }

    #endregion

    #region Overridable steps

    /// <summary>
    /// Called in Awake, before OnAwake.
    /// </summary>
    protected virtual void RegisterPublicVars()
    {
    }

    protected virtual void OnAwake()
    {
    }

    protected virtual void PreInit()
    {
    }

    protected virtual void Init()
    {
    }

    /// <summary>
    /// Called every frame once initialized.
    /// </summary>
    protected virtual void Updating()
    {
    }

    /// <summary>
    /// Clean-up of the subclasses, before DoRemove.
    /// </summary>
    protected virtual void Removing()
    {
    }

    /// <summary>
    /// Takes the actor out of the context and destroys its game object.
    /// </summary>
    protected virtual void DoRemove()
    {
        if (injected)
        {
            Context.Instance.RemoveObject(this);
        }
        if (!destroying)
        {
            Destroy(gameObject);
        }
    }

    #endregion
}
