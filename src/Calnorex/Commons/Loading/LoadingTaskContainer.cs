/*
 * Runs named loading tasks as Unity coroutines. Each task starts once all of its known
 * dependencies are completed or unlocked, and the container reports progress weighted by task.
 * Start launches the ready tasks. Each RunTask injects context if needed, sets up and steps the
 * task, then calls RunReadyTasks again so dependants can start. CheckForCompletion marks the
 * container complete once every task has started and has either completed or halted. An exception
 * in any task sets a shared error flag that stops every task's stepping loop. Tracking and
 * incident calls are queued through the injection context's CallAfterInit.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using log4net;
using log4net.Config;
using log4net.Appender;

using Calnorex.Commons.Utils.Collections;
using Calnorex.Commons.Services.Tracking;
using Calnorex.Commons.Services.Incidents;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Logging.Appenders;
using Calnorex.Commons.Injection;

namespace Calnorex.Commons.Loading
{
	public abstract class LoadingTaskContainer : IContextAware, ILoadingTaskContainer
	{
		protected readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		protected ITrackingService TrackingService;
		protected IIncidentService IncidentService;
		
		protected Dictionary<string, ILoadingTask> tasks;
		protected CoroutineRunner coroutineRunner;
		protected Action callback;
		protected float startTime;
		/// <summary>
		/// Time of the last yield back to Unity. All running tasks share it, so the frame budget
		/// covers all of them together.
		/// </summary>
		protected float referenceTime;
		/// <summary>
		/// Set by HandleException and cleared only in Start. While it is set, every task loop stops
		/// and finished tasks skip OnTaskEnd.
		/// </summary>
		protected bool hasError;
		protected bool isCompleted;
		
		/// <summary>
		/// Seconds of task work allowed before RunTask yields back to Unity; it is compared against
		/// realtimeSinceStartup differences.
		/// </summary>
		protected abstract float MaxFrameTime
		{
			get;
		}
		
		/// <summary>
		/// Sets up log4net with a NativeAppender only when no other configuration exists yet.
		/// </summary>
		static LoadingTaskContainer()
		{
			if (!LogManager.GetRepository().Configured) 
			{
				BasicConfigurator.Configure(new NativeAppender());
			}
		}
		
		public LoadingTaskContainer()
		{
			tasks = new Dictionary<string, ILoadingTask>();
			// All task coroutines run on this one runner, so Stop can end them together.
			coroutineRunner = MonoBehaviourFactory.Create<CoroutineRunner>(true);
			RunningTasks = new HashSet<string>();
		}
		
		public bool Completed
		{
			get
			{
				return isCompleted;
			}
		}

		public HashSet<string> RunningTasks
		{
			get;
			protected set;
		}

		public float Progress
		{
			get
			{
				// Unstarted tasks still add their weight but count as 0 progress. For example,
				// with weights 1 and 3, a finished first task and an unstarted second one give
				// (1*1 + 3*0) / 4 = 0.25.
				if (tasks.Count == 0) return 0;
				float sum = 0f;
				float totalWeight = 0f;
				foreach (ILoadingTask task in tasks.Values) 
				{
					sum += task.Weight * (task.IsStarted ? task.Progress : 0f);
					totalWeight += task.Weight;
				}				
				return (totalWeight > 0f) ? sum / totalWeight : 0f;
			}
		}

		public ILoadingTask AddTask(string taskId, ILoadingTask task)
		{
			// Dictionary.Add throws on a duplicate id.
			tasks.Add(taskId, task);
			task.Container = this;
			return task;
		}

		public void UnlockTasks(params string[] tasksIds)
		{
			foreach (string id in tasksIds)
			{
				ILoadingTask task;
				// Unknown ids are only logged. Tasks that are already unlocked are skipped, so
				// RunReadyTasks is not repeated for them.
				if (tasks.TryGetValue(id, out task)) 
				{
					if (!task.IsUnlocked)
					{
						log.InfoFormat("Unlock task {0}", id);
						// GetReadyTasks treats an unlocked dependency as satisfied, so dependants
						// may start before this task completes.
						task.Unlock();
						RunReadyTasks();
					}
				}
				else 
				{
					log.WarnFormat("Cannot unlock unknown task {0}", id);
				}
			}
		}
		
		public void Start()
		{
			// RequiresContext is always true, so injection is always queued.
			if (this.RequiresContext)
			{
				Calnorex.Commons.Injection.Context.Instance.CallAfterInit(() => {
					Calnorex.Commons.Injection.Context.Instance.InitObject(this);
				});
			}
			OnBegin();
			startTime = referenceTime = Time.realtimeSinceStartup;
			hasError = false;
			RunReadyTasks();
		}
		
		protected void RunReadyTasks()
		{
			foreach (string task in GetReadyTasks())
			{
				coroutineRunner.Execute(RunTask(task));
			}
			// Checked after launching, so a container with nothing left to start can complete
			// here.
			CheckForCompletion();
		}
		
		protected void CheckForCompletion()
		{
			if (!isCompleted)
			{
				// Returns at the first task that is unstarted or still running. Halted tasks count
				// as finished, but they suppress OnEnd and the callback, while isCompleted is
				// still set.
				bool halted = false;
				foreach (ILoadingTask task in tasks.Values)
				{
					if (task.IsStarted)
					{
						if (task.IsHalted)
						{
							halted = true;
						}
						else if (!task.IsCompleted)
						{
							return;
						}
					}
					else 
					{
						return;
					}
				}
				isCompleted =  true;
				if (!halted) {
					float endTime = Time.realtimeSinceStartup;
					OnEnd(endTime - startTime);
					RunningTasks.Clear();
					if (callback != null) callback();
				}
			}
		}
		
		protected IEnumerator RunTask(string name)
		{
			ILoadingTask task = null;
			// An unknown name is logged and the coroutine ends at once.
			if (!tasks.TryGetValue(name, out task))
			{
				log.ErrorFormat("Task {0} not found", name);
				yield break;
			}
			log.InfoFormat("Start task {0}", name);
			RunningTasks.Add(name);

			if (task is IContextAware)
			{
				IContextAware ctxt = (task as IContextAware);
				if (ctxt.RequiresContext)
				{
					// Polls once per frame until the context is initialized, and only then injects
					// the task.
					while (!Calnorex.Commons.Injection.Context.Instance.Initialized)
					{
						yield return new WaitForEndOfFrame();
					}
					Calnorex.Commons.Injection.Context.Instance.InitObject(task);
				}
			}
			task.SetUp();
			OnTaskBegin(task);

			float taskStartTime = Time.realtimeSinceStartup;
			// Exceptions raised while stepping task.Run() go to HandleException.
			SafeEnumerator runEnum = new SafeEnumerator(task.Run(), delegate(Exception e) {
				HandleException(e, task);
			});
			
			while (!hasError && runEnum.MoveNext()) {
				object current = runEnum.Current;
				float now = Time.realtimeSinceStartup;
				// Values other than Unity yield instructions are consumed without waiting, unless
				// more than MaxFrameTime has passed since the last yield. For example, with
				// MaxFrameTime 0.016 and referenceTime 10.000, a null yielded at 10.010 is
				// skipped. One yielded at 10.020 is passed to Unity and resets referenceTime.
				if (current is YieldInstruction || current is CustomYieldInstruction || now - referenceTime > MaxFrameTime)
				{
					referenceTime = now;
					yield return current;
				}
			}
			float taskEndTime = Time.realtimeSinceStartup;
			float taskTime = taskEndTime - taskStartTime;
			log.InfoFormat("Finish Task {0} (took {1} seconds)", name, taskTime);
			// After an error the task stays in RunningTasks and gets no OnTaskEnd, and no further
			// tasks are started from here.
			if (!hasError)
			{
				RunningTasks.Remove(name);
				OnTaskEnd(task, taskTime);
				RunReadyTasks();
			}
			// TearDown runs whether or not an error occurred.
			task.TearDown();
			
			if (task is IContextAware)
			{
				IContextAware ctxt = (task as IContextAware);
				if (ctxt.RequiresContext)
				{
					Calnorex.Commons.Injection.Context.Instance.RemoveObject(task);
				}
			}
		}
		
		protected virtual void HandleException(Exception e, ILoadingTask task)
		{
			log.Error("Task " + task.Name + " failed", e);
			SaveIncident("loading_task_error", string.Concat(task.Name, ":", Environment.NewLine, e));
			string stackTrace = e.StackTrace;
			// Quotes become apostrophes and line breaks become spaces, so the stack trace fits in
			// one tracked field.
			string cleanedStackTrace = stackTrace.Replace('"', '\'').Replace('\n',' ').Replace('\r',' ');
			TrackEvent("loading", new Dictionary<string, object>() {
				{"Container", GetType().Name},
				{"Action", "RunException"},
				{"Task", task},
				{"Message", e.Message},
				{"StackTrace", cleanedStackTrace}
			});
			// Ends the stepping loop of every task in this container, not only the failed one.
			hasError = true;
		}
		
		protected IEnumerable<string> GetReadyTasks()
		{
			foreach (KeyValuePair<string, ILoadingTask> task in tasks)
			{
				if (!task.Value.IsStarted)
				{
					bool isReady = true;
					foreach (string requiredTaskId in task.Value.Dependencies)
					{
						ILoadingTask requiredTask;
						if (tasks.TryGetValue(requiredTaskId, out requiredTask)) 
						{
							// A dependency is satisfied when it is completed or unlocked. Missing
							// dependency ids are warned about but do not block the task.
							if (!requiredTask.IsCompleted && !requiredTask.IsUnlocked) 
							{
								isReady = false;
								break;
							}
						}
						else 
						{
							log.WarnFormat("Required task {0} for {1} does not exists", requiredTaskId, task.Key);
						}
					}
					if (isReady)
					{
						yield return task.Key;
					}
				}
			}
		}
		
		public void Stop() {
			log.Info("Stop loading tasks");
			// Coroutines are stopped first so that no task advances while the others are being
			// halted.
			coroutineRunner.StopAllCoroutines();
			foreach (string taskId in RunningTasks) {
				ILoadingTask task;
				if (tasks.TryGetValue(taskId, out task)) 
				{
					if (!task.IsHalted) {
						log.InfoFormat("Halt task {0}", taskId);
						task.Halt();
					}
				}
				else 
				{
					log.WarnFormat("Cannot halt unknown task {0}", taskId);
				}
			}
			// Afterwards the container holds no tasks, so Progress returns 0.
			RunningTasks.Clear();
			tasks.Clear();
		}

		
		protected virtual void OnBegin()
		{
			TrackEvent("loading", new Dictionary<string, object>(){
				{"Container", GetType().Name},
				{"Action", "begin"},
			});
		}
		
		protected virtual void OnEnd(float time)
		{
			TrackEvent("loading", new Dictionary<string, object>(){
				{"Container", GetType().Name},
				{"Action", "end"},
				{"Time", time}
			});
		}

		protected virtual void OnTaskBegin(ILoadingTask task)
		{
			TrackEvent("loading", new Dictionary<string, object>(){
				{"Container", GetType().Name},
				{"Action", "taskBegin"},
				{"Task", task},
			});
		}
		
		protected virtual void OnTaskEnd(ILoadingTask task, float time)
		{
			TrackEvent("loading", new Dictionary<string, object>(){
				{"Container", GetType().Name},
				{"Action", "taskEnd"},
				{"Task", task},
				{"Time", time}
			});
		}

		public bool RequiresContext {
			get {return true;}
		}
		
		protected void TrackEvent(string source, Dictionary<string, object> values = null)
		{
			// The values dictionary is captured and sent only once the context has initialized.
			Calnorex.Commons.Injection.Context.Instance.CallAfterInit(()=> {
				TrackingService.Track(source, values);
			});
		}
		
		protected void SaveIncident(string code, string info)
		{
			Calnorex.Commons.Injection.Context.Instance.CallAfterInit(()=> {
				IncidentService.Save(code, info);
			});
		}
	}
}
