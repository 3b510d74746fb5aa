using System;
using System.Collections;
using UnityEngine;
using Calnorex.Commons.Utils.Collections;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Commons.Utils.Unity;

/// <summary>
/// Runs coroutines for objects that are not MonoBehaviours (services, facades, loading task
/// containers).
/// </summary>
public class CoroutineRunner : MonoBehaviour, ICoroutineRunner
{
    public Coroutine Execute(IEnumerator action)
    {
        return StartCoroutine(action);
    }

    /// <param name="offload">Each step waits for the next frame, as in any coroutine; without
    /// it, the steps that yield no wait instruction run on in the same frame.</param>
    public Coroutine Execute(IEnumerator action, bool offload)
    {
        return StartCoroutine(OfflineExecute(action, offload));
    }

    /// <summary>
    /// An exception in the action, or in what it yields, goes to exceptionHandler and ends it.
    /// </summary>
    public Coroutine Execute(IEnumerator action, Action<Exception> exceptionHandler)
    {
        return Execute(action, exceptionHandler, true);
    }

    public Coroutine Execute(IEnumerator action, Action<Exception> exceptionHandler, bool offload)
    {
        return StartCoroutine(OfflineExecute(new SafeEnumerator(action, exceptionHandler), offload));
    }

    /// <summary>
    /// The result is done with true when the action ends, or with the error "expt" when it
    /// throws.
    /// </summary>
    public AsyncResult<bool> ExecuteAsync(IEnumerator action)
    {
        AsyncResult<bool> result = new AsyncResult<bool>();
        StartCoroutine(RunAsync(action, result));
        return result;
    }

    public Coroutine ExecuteAsync<T>(AsyncResult<T> result, Action<AsyncResult<T>> OnDone)
    {
        return StartCoroutine(WaitAndCall(result, OnDone));
    }

    public IEnumerator OfflineExecute(IEnumerator action, bool offload)
    {
        while (action.MoveNext())
        {
            object current = action.Current;
            if (offload || current is YieldInstruction || current is CustomYieldInstruction || current is IEnumerator)
            {
                yield return current;
            }
        }
    }

    public void ExecuteNextFrame(Action action)
    {
        StartCoroutine(NextFrame(action));
    }

    private IEnumerator RunAsync(IEnumerator action, AsyncResult<bool> result)
    {
        yield return new SafeEnumerator(action, e => result.SetError("expt", e.Message));
        if (!result.IsDone)
        {
            result.FillData(true);
        }
    }

    private IEnumerator WaitAndCall<T>(AsyncResult<T> result, Action<AsyncResult<T>> onDone)
    {
        yield return result;
        onDone(result);
    }

    private IEnumerator NextFrame(Action action)
    {
        yield return null;
        action();
    }
}
