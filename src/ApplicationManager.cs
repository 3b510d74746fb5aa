using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using log4net;
using UnityEngine;
using UnityEngine.SceneManagement;
using Calnorex.Commons.Applications;

/// <summary>
/// Reloads and shuts down the application, running the hooks registered for each first, and
/// tells its listeners when the application pauses, resumes and reloads.
/// </summary>
public class ApplicationManager : MonoBehaviour, IApplicationManager
{
    protected static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    /// <summary>
    /// The first scene (the bundles download), where a reload starts the game again.
    /// </summary>
    public const string FirstScene = "Resources/Scenes/Downloading";

    private readonly List<IEnumerator> reloadHooks = new List<IEnumerator>();
    private readonly List<IEnumerator> shutdownHooks = new List<IEnumerator>();
    private bool busy;

    public event EventHandler applicationPaused;
    public event EventHandler applicationResumed;

    /// <summary>
    /// Raised when a reload has run its hooks, before the first scene loads again.
    /// </summary>
    public event EventHandler applicationReloaded;

    #region IApplicationManager

    /// <summary>
    /// A hook runs on the next reload only: whoever needs it again adds it again.
    /// </summary>
    public void AddReloadHook(IEnumerator reloadHook)
    {
        reloadHooks.Add(reloadHook);
    }

    public void AddShutdownHook(IEnumerator shutdownHook)
    {
        shutdownHooks.Add(shutdownHook);
    }

    public void ReloadApplication()
    {
        ReloadApplication(null);
    }

    /// <summary>
    /// The action runs after the reload hooks, before the listeners hear of the reload.
    /// </summary>
    public void ReloadApplication(Action action)
    {
        if (!busy)
        {
            StartCoroutine(Reload(action));
        }
    }

    public void ShutdownApplication()
    {
        if (!busy)
        {
            StartCoroutine(Shutdown());
        }
    }

    #endregion

    #region Flows

    private IEnumerator Reload(Action action)
    {
        busy = true;
        log.Info("Reload application");
        DisableUI();
        yield return RunHooks(reloadHooks);
        if (action != null)
        {
            action();
        }
        if (applicationReloaded != null)
        {
            applicationReloaded(this, EventArgs.Empty);
        }
        EnableUI();
        busy = false;
        SceneManager.LoadScene(FirstScene);
    }

    private IEnumerator Shutdown()
    {
        busy = true;
        log.Info("Shutdown application");
        DisableUI();
        yield return RunHooks(shutdownHooks);
        Application.Quit();
    }

    private IEnumerator RunHooks(List<IEnumerator> hooks)
    {
        List<IEnumerator> running = new List<IEnumerator>(hooks);
        hooks.Clear();
        foreach (IEnumerator hook in running)
        {
            yield return StartCoroutine(hook);
        }
    }

    private void OnApplicationPause(bool paused)
    {
        EventHandler handler = paused ? applicationPaused : applicationResumed;
        if (handler != null)
        {
            handler(this, EventArgs.Empty);
        }
    }

    #endregion

    #region UI

    /// <summary>
    /// Blocks the UI while a reload or shutdown runs.
    /// </summary>
    protected virtual void DisableUI()
    {
    }

    protected virtual void EnableUI()
    {
    }

    #endregion
}
