using System;
using System.Collections;
using System.Collections.Generic;

using log4net;

using Calnorex.Commons.Injection;

namespace Calnorex.Commons.Loading
{
	/// <summary>
	/// A loading task whose work is the Update coroutine. It is started once Run is first
	/// stepped, and completed when Update ends without being halted.
	/// </summary>
	public abstract class BaseLoadingTask : ILoadingTask, IContextAware
	{
		protected readonly ILog log;

		private readonly List<string> dependencies = new List<string>();
		private readonly List<Action> completeCallbacks = new List<Action>();

		protected BaseLoadingTask(float weight)
		{
			log = LogManager.GetLogger(GetType());
			Weight = weight;
		}

		public virtual string Name
		{
			get { return GetType().Name; }
		}

		public float Weight { get; protected set; }

		public ILoadingTaskContainer Container { get; set; }

		/// <summary>
		/// A task that requires the context waits for it and is injected before SetUp.
		/// </summary>
		public virtual bool RequiresContext
		{
			get { return false; }
		}

		public IList<string> Dependencies
		{
			get { return dependencies; }
		}

		/// <summary>
		/// 1 once completed, 0 before; tasks that can tell better override it.
		/// </summary>
		public virtual float Progress
		{
			get { return IsCompleted ? 1f : 0f; }
		}

		public bool IsStarted { get; private set; }

		public bool IsCompleted { get; private set; }

		public bool IsHalted { get; private set; }

		public bool IsUnlocked { get; private set; }

		public virtual void SetUp()
		{
		}

		public virtual void TearDown()
		{
		}

		/// <summary>
		/// The work of the task.
		/// </summary>
		public abstract IEnumerator Update();

		public IEnumerator Run()
		{
			IsStarted = true;
			IEnumerator update = Update();
			while (!IsHalted && update.MoveNext())
			{
				yield return update.Current;
			}
			if (!IsHalted)
			{
				IsCompleted = true;
				foreach (Action callback in completeCallbacks)
				{
					callback();
				}
			}
		}

		public void Halt()
		{
			IsHalted = true;
		}

		public void AddDependencies(params string[] dependencies)
		{
			this.dependencies.AddRange(dependencies);
		}

		public void Unlock()
		{
			IsUnlocked = true;
		}

		public void OnComplete(Action callback)
		{
			completeCallbacks.Add(callback);
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
