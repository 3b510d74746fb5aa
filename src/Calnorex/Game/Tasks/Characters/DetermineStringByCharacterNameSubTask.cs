/*
 * Maps the view name of a character's assigned item to an output string. SetupCharacterName
 * resolves the named assignation manager, gets the character's assigned code and reads the Name of
 * that code's view definition. SetUpMap then pairs the comma-separated "names" and "strings"
 * parameters by position. Update looks the name up and writes the matching string to "output",
 * throwing when the name has no entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Game.Characters.Controller;
using Calnorex.Game.Characters.Managers;
using Calnorex.Game.Facades.Items;

namespace Calnorex.Game.Tasks.Characters {
    public class DetermineStringByCharacterNameSubTask : AbstractSubTask {
        private Dictionary<string, string>  stringsByCharacterName;
        private string characterName;

        public DetermineStringByCharacterNameSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

        public override IEnumerator Update() {
            Setup();
            string outputString;
            // The lookup is an exact, case-sensitive match against the split names. Split does not
            // trim, so a space after a comma in "names" becomes part of the key.
            if(!stringsByCharacterName.TryGetValue(characterName, out outputString)) {
                throw new ArgumentException(string.Format("Couldn't find any string asociated to the given character name ({0}) on task [{1}]", characterName, Owner));
            }
            SetParameterValue("output", outputString);
            yield return null;
        }

        public override bool AtOnce() {
            return true;
        }

        private void Setup() {
            SetupCharacterName();
            SetUpMap();
        }

        private void SetupCharacterName() {
            string managerDependency = GetParameterValue<string>("manager");
            var characterAssignationManager = Context.Instance.GetObject<IAssignationManager<int>>(managerDependency);
            var itemFacade = Context.Instance.GetObject<GameItemFacade>("itemFacade");
            var target = GetParameterValue<CharacterActorController>("target");

            int code;
            if(!characterAssignationManager.GetAssignation(target, out code)) {
                throw new ArgumentNullException(string.Format("Couldn't found an assignation on assignationManager [{0}] " +
                    "for character: [{1}] in state: [{2}]", characterAssignationManager, target.name, target.CurrentStateName));
            }
            this.characterName = itemFacade.GetViewDefinition(code).Name;
        }

        /// <summary>
        /// Example: names "Ana,Bo" with strings "hi,hey" map Ana to hi and Bo to hey. A duplicate
        /// name makes Add throw, and fewer strings than names runs the index out of range.
        /// </summary>
        private void SetUpMap() {
            stringsByCharacterName = new Dictionary<string, string>();
            string characterNames = GetParameterValue<string>("names");
            string strings = GetParameterValue<string>("strings");
            var characterNamesSplit = characterNames.Split(',');
            var stringsSplit = strings.Split(',');
            for(int i = 0; i < characterNamesSplit.Length; ++i) {
                stringsByCharacterName.Add(characterNamesSplit[i], stringsSplit[i]);
            }
        }

    }
}
