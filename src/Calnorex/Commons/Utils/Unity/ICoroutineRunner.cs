/*
 * Runs IEnumerator actions as Unity coroutines, with overloads that add an exception handler and
 * an offload flag. ExecuteAsync either wraps a run in an AsyncResult<bool> or takes an existing
 * AsyncResult and an OnDone callback. OfflineExecute returns an IEnumerator instead of a
 * Coroutine, and ExecuteNextFrame takes a plain Action.
 */
using System.Collections;
using System;
using UnityEngine;
using Calnorex.Commons.Utils.Threading;

namespace Calnorex.Commons.Utils.Unity
{
	public interface ICoroutineRunner
	{
		Coroutine Execute (IEnumerator action);

		Coroutine Execute (IEnumerator action, bool offload);

		Coroutine Execute (IEnumerator action, Action<Exception> exceptionHandler);

		Coroutine Execute (IEnumerator action, Action<Exception> exceptionHandler, bool offload);

		AsyncResult<bool> ExecuteAsync (IEnumerator action);

		Coroutine ExecuteAsync<T> (AsyncResult<T> result, Action<AsyncResult<T>> OnDone);

		IEnumerator OfflineExecute (IEnumerator action, bool offload);

		void ExecuteNextFrame (Action action);
	}
}
