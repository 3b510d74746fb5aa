/*
 * Builds a character controller from a CharacterDefinition. It creates a GameObject carrying a
 * CharacterActorController and attaches an instantiated view prefab whose active colliders are
 * disabled. It then registers every defined state with its tasks and transitions, and starts the
 * machine at state 0. Transition conditions come from ConditionFactory, which must be set before
 * BuildController. A condition that declares a "character" or "controllerID" property gets it
 * filled with the new controller or its instance ID.
 */
using System;

using System.Collections.Generic;



using UnityEngine;



using Calnorex.Commons.FSM;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Items.Factories;

using Calnorex.Commons.Models.Tasks.Definitions;

using Calnorex.Commons.Unity;







using Calnorex.Game.Characters.Controller;

using Calnorex.Game.Condition;


using Calnorex.Game.Models.Character.Definition;

using Calnorex.Game.Models.Condition;

using Calnorex.Game.State.Transition;

using Calnorex.Game.Tasks;




namespace Calnorex.Game.Characters.Factory

{

    /// <summary>

    /// Class CharacterControllerFactory

    /// </summary>

    public class CharacterControllerFactory

    {

        /// <summary>

        /// Initializes a new instance of the CharacterControllerFactory class.

        /// </summary>

        public CharacterControllerFactory()

        {



        }



        #region Properties

        /// <summary>
        /// Write-only from outside, and read only by GetConditions. It must be assigned before any
        /// definition with transition conditions is built.
        /// </summary>
        public ConditionFactory ConditionFactory

        {

            private get;

            set;

        }



        #endregion



        #region public members

        /// <summary>
        /// The view is attached before SetupSM, so the first state's tasks, started by
        /// SetInitialState(0), already find it. The name combines type and instance ID: type X with
        /// ID 42 gives "X-42".
        /// </summary>
        public CharacterActorController BuildController(CharacterDefinition definition)

        {

            GameObject _goController = new GameObject();

            CharacterActorController _controller = (CharacterActorController)_goController.AddComponent(typeof(CharacterActorController));

            _controller.Definition = definition;

            _goController.name = string.Format("{0}-{1}", definition.Type, _controller.GetInstanceID());



            SetupView(_controller, definition);

            SetupSM(_controller, definition);

            // Parenting under the shared items root happens last, after the machine has already
            // entered its initial state.
            _goController.transform.parent = ItemsRootController.Instance.transform;



            return _controller;

        }



        /// <summary>
        /// Uses the definition's view path with an empty animator path. An empty or null view path
        /// leaves the controller without a view.
        /// </summary>
        public void SetupView(CharacterActorController controller, CharacterDefinition definition)

        {

            SetupView(controller, definition.ViewPath, string.Empty);

        }



        public void SetupView(CharacterActorController controller, string viewPath, string animatorPath)

        {

            if (!string.IsNullOrEmpty(viewPath))

            {

                ActorViewController _view = GetActorView(viewPath, animatorPath);

                controller.SetView(_view);

                // The view is placed at the controller's origin, since the prefab's own local
                // position is discarded.
                _view.transform.localPosition = Vector3.zero;

                // Resets to Quaternion.identity, which is (0,0,0,1).
                _view.transform.localRotation = Quaternion.identity;

            }

        }



        #endregion



        #region private members

        /// <summary>
        /// A missing prefab throws NullReferenceException with the path in the message. The prefab
        /// must also carry an ActorViewController on its root, because later calls use that
        /// component directly.
        /// </summary>
        private ActorViewController GetActorView(string prefabPath, string animatorPath)

        {

            GameObject _prefab = AssetsManager.Load<GameObject>(prefabPath);

            if (_prefab == null)

            {

                throw new System.NullReferenceException(string.Format("There is no resource with path: '{0}'", prefabPath));

            }



            GameObject _go = UnityEngine.Object.Instantiate(_prefab);



            ItemViewFactory _itemViewFactory = Context.Instance.GetObject<ItemViewFactory>("itemViewFactory");

            // The animator path is passed through unchanged, so the empty string from the
            // definition-based overload also reaches ReplaceAnimator.
            _itemViewFactory.ReplaceAnimator(_go, animatorPath);



            ActorViewController _actorView = _go.GetComponent<ActorViewController>();

            // GetComponentsInChildren without includeInactive returns colliders on the view object
            // and its active children only. Colliders under inactive children stay enabled.
            Collider[] _cols = _actorView.GetComponentsInChildren<Collider>();

            if (_cols != null)

            {

                foreach (var item in _cols)

                {

                    item.enabled = false;

                }

            }



            return _actorView;

        }



        /// <summary>
        /// Every state is registered before the initial state is set, so transitions that target
        /// any defined ID find that state already in the FSM.
        /// </summary>
        private void SetupSM(CharacterActorController controller, CharacterDefinition definition)

        {

            List<TransitionStateProcessor> _transitionsList;

            foreach (var stateDef in definition.States)

            {

                _transitionsList = GetTrasitions(stateDef.Transitions, controller);

                controller.AddState(stateDef.ID, stateDef.Name, _transitionsList, stateDef.Tasks);

            }

            // The machine always starts at state ID 0, whatever order the states were defined in.
            controller.SetInitialState(0);

        }



        private List<TransitionStateProcessor> GetTrasitions(List<Models.Character.Definition.CharacterStateTransitionDefinition> transitionDefList, CharacterActorController controller)

        {

            List<TransitionStateProcessor> _transitions = new List<TransitionStateProcessor>();

            TransitionStateProcessor _state;

            List<AbstractCondition> _conditions;

            foreach (var item in transitionDefList)

            {

                _conditions = GetConditions(item.Conditions, controller);

                // Each processor gets the target, the post target, its built conditions and the
                // controller's own FSM, so it drives only this character's machine.
                _state = new TransitionStateProcessor(item.To, item.PostTo, _conditions, controller.FSM);

                _transitions.Add(_state);

            }

            return _transitions;

        }



        private List<AbstractCondition> GetConditions(List<ConditionDefinition> conditionDefList, CharacterActorController controller)

        {

            AbstractCondition _condition;

            List<AbstractCondition> _conditionList = new List<AbstractCondition>();

            foreach (var item in conditionDefList)

            {

                // The built condition's "character" and "controllerID" entries are replaced only
                // if the condition already has those keys. Conditions without them are added as
                // built.
                _condition = ConditionFactory.BuildCondition(item);

                if (_condition.Properties.ContainsKey("character"))

                {

                    _condition.Properties["character"] = new TaskParameterDefinition("character", controller);

                }

                if (_condition.Properties.ContainsKey("controllerID"))

                {

                    _condition.Properties["controllerID"] = new TaskParameterDefinition("controllerID", controller.GetInstanceID());

                }

                _conditionList.Add(_condition);

            }

            return _conditionList;

        }

        #endregion

    }

}
