/*
 * Runs a character as a finite state machine in which each state owns a set of transition
 * processors and a set of configured tasks. AddState registers a state and hooks InitState as its
 * entry method. Entering a state records its name and terminates the previous state's transitions.
 * It then cancels that state's running tasks, announces the change on the messenger, initiates the
 * new state's transitions and executes its tasks. TasksStatus and CurrentTransitions hold only the
 * entered state's work, so Pause, Resume and Finish act on just that work. ForcedTransitionTo
 * redirects the transitions of states entered while it is set.
 */
using System;

using System.Collections.Generic;

using UnityEngine;



using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Tasks.Definitions;

using Calnorex.Commons.Tasks;

using Calnorex.Commons.Utils.Collections;




using Calnorex.Game.Messenger;

using Calnorex.Game.Models.Character.Definition;

using Calnorex.Game.State.Transition;



namespace Calnorex.Game.Characters.Controller

{

    public class CharacterActorController : ActorController

    {

        /// <summary>
        /// Transition processors of every registered state, keyed by state ID. On entry, the list
        /// for the entered state is copied by reference into currentTransitions.
        /// </summary>
        private MultiDictionary<int, TransitionStateProcessor> transitions;

        /// <summary>
        /// Transitions of the state last entered. It is null before any state was entered, or if
        /// the multi-dictionary returns null for a state without transitions.
        /// </summary>
        private IList<TransitionStateProcessor> currentTransitions;

        /// <summary>
        /// Task definitions of every registered state, keyed by state ID. PerformTask runs the
        /// entries for the entered state's ID.
        /// </summary>
        private MultiDictionary<int, TaskRefDefinition> taskList;

        /// <summary>
        /// Configured targets of transitions currently overridden by ForcedTransitionTo.
        /// </summary>
        private Dictionary<TransitionStateProcessor, int> originalTargets = new Dictionary<TransitionStateProcessor, int>();

        

        private TaskConfiguredManager taskManager;

        private MessengerManager messenger;

        private WorldSwitcher worldSwitcher;



        public CharacterActorController()

        {

            transitions = new MultiDictionary<int, TransitionStateProcessor>();

            taskList = new MultiDictionary<int, TaskRefDefinition>();

            TasksStatus = new Dictionary<string, TaskStatus>();

            

            FSM = new Commons.FSM.FiniteStateMachine();

            StateRecord = new List<string>();



            // The three services are looked up once, by name, from the injection context.
            // InitState and PerformTask rely on them being present.
            taskManager = Context.Instance.GetObject<TaskConfiguredManager>("taskConfiguredManager");

            messenger = Context.Instance.GetObject<MessengerManager>("messengerManager");

            worldSwitcher = Context.Instance.GetObject<WorldSwitcher>("worldSwitcher");



            // A value of -1 or below means no override, because SetupTransition only forces
            // targets when the value is greater than -1.
            ForcedTransitionTo = -1;

        }



        public override bool RequiresContext

        {

            get

            {

                return false;

            }

        }



        /// <summary>
        /// Status of each task started in the current state, keyed by task name. It is cleared on
        /// every state entry and on Finish.
        /// </summary>
        public Dictionary<string, TaskStatus> TasksStatus { get; private set; }



        public int ForcedTransitionTo { get; set; }



        public Commons.FSM.FiniteStateMachine FSM { get; private set; }

        public CharacterDefinition Definition { get; set; }



        public List<string> StateRecord { get; private set; }



        public IList<TransitionStateProcessor> CurrentTransitions

        {

            get { return this.currentTransitions; }

            private set { this.currentTransitions = value; }

        }

        

        public string CurrentStateName

        {

            get { return FSM.CurrentState.Name; }

            private set { }

        }



        

        /// <summary>
        /// The state change runs first, so any work started by entering state 1000 is then
        /// terminated, cancelled and cleared by the next three calls before Removing is invoked.
        /// </summary>
        public void Finish()

        {            

            ChangeToState(1000);

            FinalizeTransition();

            StopTask();

            TasksStatus.Clear();

            this.Removing();

            

        }



        public void Pause()

        {

            PauseTransitions();

            PauseTask();

        }



        public void Resume()

        {

            ResumeTransitions();

            ResumeTask();

        }



        /// <summary>
        /// Both lists must be non-null, since each is iterated. Every transition gets this
        /// controller as Owner and is stored under stateID, so it only becomes active when that
        /// state is entered.
        /// </summary>
        public void AddState(int stateID, string stateName, List<TransitionStateProcessor> transitionList, List<TaskRefDefinition> tasks)

        {

            Commons.FSM.FSMState item = FSM.AddState(stateID, stateName);

            // InitState is the entry hook of every state, so all per-state setup and teardown goes
            // through it.
            item.SetInStateMethod(InitState);

            foreach (var t in tasks)

            {

                taskList.Add(stateID, t);

            }



            foreach (var transition in transitionList)

            {

                transition.Owner = this;

                transitions.Add(stateID, transition);

            }

        }



        public void SetInitialState(int state)

        {

            FSM.SetInitialState(state);

            FSM.Update();

        }



        /// <summary>
        /// Only tasks started by the current state are present, because the dictionary is cleared
        /// on each entry. A name from an earlier state throws KeyNotFoundException.
        /// </summary>
        public TaskStatus GetStatus(string taskName)

        {

            if (!TasksStatus.ContainsKey(taskName))

            {

                throw new KeyNotFoundException(string.Format("The key '{0}' not exist", taskName));

            }

            return TasksStatus[taskName];

        }



        public void ChangeToState(int state)

        {

            FSM.ChangeToState(state);

            FSM.Update();

        }



        #region private members

        /// <summary>

        /// Reverses the current state to the previous registered

        /// </summary>

        public void ReverseState()

        {

            FSM.ReverseState();

            FSM.Update();

        }



        /// <summary>
        /// Teardown must happen before SetupTransition, because currentTransitions still points at
        /// the previous state's list until SetupTransition replaces it.
        /// </summary>
        private void InitState()

        {

            this.StateRecord.Add(FSM.CurrentState.Name);

            FinalizeTransition();

            StopTask();

            TasksStatus.Clear();



            // Listeners are notified after the old work is stopped and before the new state's
            // transitions and tasks start. The FSM itself is passed as the message data.
            messenger.DispatchMessage(new Message(MessageType.ChangedState, this, FSM));

            SetupTransition();

            PerformTask();

        }



        /// <summary>

        /// Performs the tasks associated with the new state.

        /// </summary>

        private void PerformTask()

        {

            // Task names must be unique within one state. A second task with the same Name throws
            // ArgumentException instead of overwriting the first entry's status.
            if (taskList.ContainsKey(FSM.CurrentState.Id))

            {

                IList<TaskRefDefinition> tasksList = taskList.Get(FSM.CurrentState.Id);

                foreach (var taskDef in tasksList)

                {

                    // The character parameter is added to the shared definition's parameter list
                    // on every entry into this state, before the task is executed.
                    taskDef.TaskParameterListDefinition.AddParameter(new TaskParameterDefinition("character", this));



                    // Tasks run in the world that is current at entry time, and the returned
                    // status is what StopTask, PauseTask and ResumeTask later act on.
                    TaskStatus taskStatus = taskManager.Execute(taskDef.Reference, taskDef.TaskParameterListDefinition, this.worldSwitcher.CurrentWorldId);

                    if (TasksStatus.ContainsKey(taskDef.Name))

                    {

                        throw new System.ArgumentException(string.Format("An element with the key: [{0}] already exists in the task list for the state: [{1}]", taskDef.Name, FSM.CurrentState.Name));

                    }



                    TasksStatus.Add(taskDef.Name, taskStatus);

                    messenger.DispatchMessage(new Message(MessageType.StartedCharacterTask, this, taskStatus));

                }

            }

        }



        /// <summary>
        /// Only running tasks are cancelled. Statuses stay in the dictionary until the caller
        /// clears it.
        /// </summary>
        private void StopTask()

        {

            foreach (var item in TasksStatus.Values)

            {

                if (item.Running)

                {

                    item.Cancel();

                }

            }

        }



        private void PauseTask()

        {

            foreach (var item in TasksStatus.Values)

            {

                if (item.Running)

                {

                    item.Pause();

                }

            }

        }



        /// <summary>
        /// Only tasks in the paused state are resumed, so tasks that finished or were cancelled
        /// while paused are left alone.
        /// </summary>
        private void ResumeTask()

        {

            foreach (var item in TasksStatus.Values)

            {

                if (item.Paused)

                {

                    item.Resume();

                }

            }

        }



        private void FinalizeTransition()

        {

            if (currentTransitions != null)

            {

                foreach (var item in currentTransitions)

                {

                    item.Terminate();

                }

            }

        }



        private void SetupTransition()

        {

            // The entered state's transitions become the current set. Finalize, Pause and Resume
            // then reach only these.
            currentTransitions = transitions.Get(FSM.CurrentState.Id);

            if (currentTransitions != null)

            {

                foreach (var item in currentTransitions)

                {

                    // The forced target is written into the shared transition objects; the
                    // configured target is restored once ForcedTransitionTo is reset.
                    if (ForcedTransitionTo > -1)

                    {

                        // Only the first override stores a target. With a configured target of 3,
                        // forcing 5 and later 7 keeps 3 as the value restored when
                        // ForcedTransitionTo goes back to -1.
                        if (!originalTargets.ContainsKey(item))

                            originalTargets[item] = item.To;

                        item.To = ForcedTransitionTo;

                    }

                    else if (originalTargets.ContainsKey(item))

                    {

                        item.To = originalTargets[item];

                        originalTargets.Remove(item);

                    }



                    // Each transition is initiated only after its target is final, so a forced or
                    // restored target is already in place when it starts.
                    item.Initiate();

                }

            }

        }



        private void ResumeTransitions()

        {

            if (currentTransitions != null)

            {

                foreach (var item in currentTransitions)

                {

                    item.Resume();

                }

            }

        }



        private void PauseTransitions()

        {

            if (currentTransitions != null)

            {

                foreach (var item in currentTransitions)

                {

                    item.Pause();

                }

            }

        }

        #endregion

    }

}
