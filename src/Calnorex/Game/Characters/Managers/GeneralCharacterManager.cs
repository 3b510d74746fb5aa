/*
 * Builds one CharacterManager per settings definition and forwards Reset, Finish, Pause and Resume
 * to all of them. Init reads CharacterSettings from the shared SettingsModel, creates the managers
 * keyed by definition type, then builds the start condition. With no condition the managers start
 * at once; otherwise each change that finds it accomplished starts them. ManagerFactory and
 * ConditionFactory must be set before Init, and every other method needs the managers Init builds.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Settings;
using Calnorex.Game.Characters.Factory;
using Calnorex.Game.Condition;
using Calnorex.Game.Settings.Character;

namespace Calnorex.Game.Characters.Managers
{
    public class GeneralCharacterManager : IDisposable
    {
        #region Fields

        private AbstractCondition startCondition;

        private CharacterSettings settings;

        /// <summary>
        /// Null until Init; keyed by each definition's Type.
        /// </summary>
        private Dictionary<string, CharacterManager> managers;

        #endregion

        #region Properties

        public CharacterManagerFactory ManagerFactory { private get; set; }

        public ConditionFactory ConditionFactory { private get; set; }

        #endregion

        #region Constructors and Destructors

        public GeneralCharacterManager()
        {
        }

        #endregion

        #region Public methods

        public void Init()
        {
            this.Setup();
        }

        public void Reset()
        {
            foreach (CharacterManager manager in this.managers.Values)
            {
                manager.Reset();
            }
        }

        public void Finish()
        {
            foreach (CharacterManager manager in this.managers.Values)
            {
                manager.Finish();
            }
        }

        public void Pause()
        {
            foreach (CharacterManager manager in this.managers.Values)
            {
                manager.Pause();
            }
        }

        public void Resume()
        {
            foreach (CharacterManager manager in this.managers.Values)
            {
                manager.Resume();
            }
        }

        /// <summary>
        /// Throws ArgumentException with the requested name instead of returning null.
        /// </summary>
        public CharacterManager GetManager(string name)
        {
            CharacterManager manager = null;
            bool result = this.managers.TryGetValue(name, out manager);
            if (!result)
            {
                throw new ArgumentException(string.Format(
                    "GeneralCharacterManager :: GetManager :: There is no manager by the name '{0}'", name));
            }
            return manager;
        }

        /// <summary>
        /// Disposing finishes every manager, which finishes and clears their characters.
        /// </summary>
        public void Dispose()
        {
            this.Finish();
        }

        #endregion

        #region Private methods

        private void Setup()
        {
            this.settings = SettingsModel.Instance.GetSettings<CharacterSettings>();
            this.CreateManagers();
            this.SetupCondition();
        }

        private void CreateManagers()
        {
            this.managers = new Dictionary<string, CharacterManager>();
            CharacterManager characterManager;
            foreach (var definition in this.settings.ManagerDefinitions.Values)
            {
                characterManager = this.ManagerFactory.Build(definition);
                // Dictionary.Add throws ArgumentException when two definitions share a Type.
                this.managers.Add(definition.Type, characterManager);
            }
        }

        private void SetupCondition()
        {
            this.startCondition = this.ConditionFactory.BuildCondition(this.settings.StartConditions);
            if (this.startCondition != null)
            {
                this.startCondition.ListenChange(this.OnConditionChanged);
                this.startCondition.Initiate();
            }
            else
            {
                // With no condition the handler is called directly, and its null check starts the
                // managers.
                this.OnConditionChanged(this.startCondition);
            }
        }

        private void OnConditionChanged(AbstractCondition condition)
        {
            // Runs on every change notification, so Start can run more than once while the
            // condition stays accomplished.
            if (this.startCondition == null || this.startCondition.Accomplished())
            {
                this.Start();
            }
        }

        /// <summary>
        /// CharacterManager.Start has an empty body. Characters spawn only once Reset is called on
        /// each manager.
        /// </summary>
        private void Start()
        {
            foreach (CharacterManager manager in this.managers.Values)
            {
                manager.Start();
            }
        }

        #endregion
    }
}
