/*
 * Builds a CharacterManager from a CharacterManagerDefinition. It fetches the manager from the
 * injection context, gives it a spawn condition made by ConditionFactory, and attaches the
 * character definition named in the manager definition. Character settings are loaded on first use
 * and then cached.
 */
using UnityEngine;



using Calnorex.Commons.Injection;

using Calnorex.Commons.Settings;

using Calnorex.Commons.Unity;



using Calnorex.Game.Characters.Managers;

using Calnorex.Game.Condition;

using Calnorex.Game.Models.Character.Definition;

using Calnorex.Game.Models.Condition;

using Calnorex.Game.Settings.Character;



namespace Calnorex.Game.Characters.Factory

{
    public class CharacterManagerFactory

    {

        private CharacterSettings settings;



        public CharacterManagerFactory()

        {

        }



        #region Propierties

        public ConditionFactory ConditionFactory

        {

            private get;

            set;

        }



        /// <summary>
        /// Loads CharacterSettings from the settings model the first time it is read and returns
        /// the cached instance afterwards.
        /// </summary>
        private CharacterSettings Settings

        {

            get

            {

                if (settings == null)

                {

                    settings = SettingsModel.Instance.GetSettings<CharacterSettings>();

                }

                return settings;

            }

        }

        #endregion



        #region public members

        public void Init() { }



        /// <summary>
        /// ConditionFactory must be set before Build, and definition.Character must name an entry
        /// in the settings' Definitions.
        /// </summary>
        public CharacterManager Build(CharacterManagerDefinition definition)

        {

            CharacterManager _manager = Context.Instance.GetObject<CharacterManager>("characterManager");

            _manager.SpawnCondition = ConditionFactory.BuildCondition(definition.Conditions);

            _manager.Definition = definition;

            _manager.CharacterDefinition = Settings.Definitions[definition.Character];



            return _manager;

        }

        #endregion

    }

}
