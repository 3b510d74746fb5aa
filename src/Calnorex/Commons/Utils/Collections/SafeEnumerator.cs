using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using log4net;
using UnityEngine;

namespace Calnorex.Commons.Utils.Collections
{
	/// <summary>
	/// Steps through an enumerator and the enumerators it yields, in place, as one sequence. An
	/// exception at any depth ends the sequence and goes to the handler (or to the log when there
	/// is none) instead of the caller. Yield instructions (and CustomYieldInstruction) are passed
	/// on for the coroutine to wait on.
	/// </summary>
	public class SafeEnumerator : IEnumerator
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		private readonly Action<Exception> exceptionHandler;
		private object current;

		public SafeEnumerator(IEnumerator enumerator) : this(enumerator, null)
		{
		}

		public SafeEnumerator(IEnumerator enumerator, Action<Exception> exceptionHandler)
		{
			stack.Push(enumerator);
			this.exceptionHandler = exceptionHandler;
		}

		public object Current
		{
			get { return current; }
		}

		public bool MoveNext()
		{
			while (stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					stack.Clear();
					current = null;
					if (exceptionHandler != null)
					{
						exceptionHandler(e);
					}
					else
					{
						log.Error("Enumeration failed", e);
					}
					return false;
				}
				if (!moved)
				{
					stack.Pop();
					continue;
				}
				IEnumerator nested = top.Current as IEnumerator;
				if (nested != null && !(nested is CustomYieldInstruction))
				{
					stack.Push(nested);
					continue;
				}
				current = top.Current;
				return true;
			}
			current = null;
			return false;
		}

		public void Reset()
		{
			throw new NotSupportedException();
		}
	}
}
