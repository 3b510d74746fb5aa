/*
 * Owns the characters of one definition and builds one through the factory each time its spawn
 * condition is checked and found accomplished. Reset subscribes to the condition, initiates it and
 * checks it once. Every later condition change checks again, so several characters can accumulate.
 * Finish detaches the condition, finishes every character and empties the list.
 */
using System.Collections.Generic;
using Calnorex.Game.Characters.Controller;
using Calnorex.Game.Characters.Factory;
using Calnorex.Game.Condition;
using Calnorex.Game.Messenger;
using Calnorex.Game.Models.Character.Definition;

namespace Calnorex.Game.Characters.Managers
{
    public class CharacterManager
    {
        #region Fields

        /// <summary>
        /// Filled only by AddCharacter. The field is readonly, but the list is public, so any
        /// holder can change its contents.
        /// </summary>
        public readonly List<CharacterActorController> characters;

        #endregion

        #region Properties

        public CharacterControllerFactory ControlerFactory { private get; set; }

        public MessengerManager Messenger { protected get; set; }

        public CharacterDefinition CharacterDefinition { protected get; set; }

        public CharacterManagerDefinition Definition { protected get; set; }

        public AbstractCondition SpawnCondition { protected get; set; }

        #endregion

        #region Constructors and Destructors

        public CharacterManager()
        {
            this.characters = new List<CharacterActorController>();
        }

        #endregion

        #region Public methods

        public void Start()
        {
        }

        /// <summary>
        /// Checks the condition once directly after setting it up, so a condition that is already
        /// met spawns a character without waiting for a change.
        /// </summary>
        public void Reset()
        {
            this.SetupCondition();
            this.Process();
        }

        public void Finish()
        {
            this.FinaliseCondition();
            foreach (CharacterActorController character in this.characters)
            {
                character.Finish();
            }
            this.characters.Clear();
        }

        public void Pause()
        {
            foreach (CharacterActorController character in this.characters)
            {
                character.Pause();
            }
        }

        /// <summary>
        /// Resumes the spawn condition as well as each character, while Pause only pauses the
        /// characters.
        /// </summary>
        public void Resume()
        {
            this.SpawnCondition.Resume();
            foreach (CharacterActorController character in this.characters)
            {
                character.Resume();
            }
        }

        #endregion

        #region Private methods

        private void AddCharacter(CharacterActorController character)
        {
            this.characters.Add(character);
            this.Messenger.DispatchMessage(new Message(MessageType.AddedCharacter, this, character));
        }

        /// <summary>
        /// A character not in the list gives index -1, and RemoveAt then throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private void RemoveCharacter(CharacterActorController character)
        {
            int index = this.characters.IndexOf(character);
            this.characters.RemoveAt(index);
            this.Messenger.DispatchMessage(new Message(MessageType.RemovedCharacter, this, character));
        }

        /// <summary>
        /// Builds at most one character per call, always from the same CharacterDefinition.
        /// </summary>
        private void Process()
        {
            bool creatable = this.SpawnCondition.Accomplished();
            if (creatable)
            {
                CharacterActorController controller = this.ControlerFactory.BuildController(this.CharacterDefinition);
                this.AddCharacter(controller);
            }
        }

        private void ChangedCondition(AbstractCondition condition)
        {
            this.Process();
        }

        private void SetupCondition()
        {
            this.SpawnCondition.ListenChange(this.ChangedCondition);
            this.SpawnCondition.Initiate();
        }

        private void FinaliseCondition()
        {
            this.SpawnCondition.UnlistenChange();
            this.SpawnCondition.Finalise();
        }

        #endregion
    }
}
