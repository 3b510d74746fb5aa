/*
 * Picks an output string according to the view tags of the item assigned to a character. Setup
 * builds a tag-to-string map from the parallel comma-separated "tags" and "strings" parameters.
 * Update fetches the character's assigned item code and tests each tag against the item, writing
 * the string of the first matching tag to "output". If no "output" value exists afterwards, it
 * throws with the tags, the item code and the owning task's name.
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
    public class DetermineStringByAssignedItemSubTask : AbstractSubTask {
        private IAssignationManager<int> characterAssignationManager;
        private GameItemFacade itemFacade;
        private CharacterActorController target;
        private Dictionary<string, string> aniamtionByTag;

        public DetermineStringByAssignedItemSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}
        public override IEnumerator Update() {
            Setup();
            int code;
            if(!characterAssignationManager.GetAssignation(target, out code)) {
                throw new ArgumentNullException(string.Format("Couldn't found an assignation on assignationManager [{0}] " +
                    "for character: [{1}] in state: [{2}]", characterAssignationManager, target.name, target.CurrentStateName));
            }
            // Tags are tried in the dictionary's enumeration order, so when several match, the one
            // that wins follows that order rather than a stated priority.
            foreach(var tag in aniamtionByTag.Keys) {
                if(itemFacade.HasViewTag(code, tag)) {
                    SetParameterValue("output", aniamtionByTag[tag]);
                    break;
                }
            }
            // Reads the output back with a null default, so a set of tags with no match is
            // detected.
            var stringOutput = TryGetParameterValue<string>("output", null);
            if(stringOutput == null) {
                string tags = GetParameterValue<string>("tags");
                var item = itemFacade.GetItem(code);
                throw new Exception(string.Format("Could not find any assigned item with provided tags [{0}] within assigned item [{1}] executing task [{2}]", tags, item.Code, Owner.Name));
            }
            yield return null;
        }

        public override bool AtOnce() {
            return true;
        }

        private void Setup() {
            target = GetParameterValue<CharacterActorController>("target");
            string managerDependency = GetParameterValue<string>("manager");
            characterAssignationManager = Context.Instance.GetObject<IAssignationManager<int>>(managerDependency);
            itemFacade = Context.Instance.GetObject<GameItemFacade>("itemFacade");
            setupAnimationMap();
        }

        /// <summary>
        /// Builds a fresh map on each run. Tags and strings pair by position: "a,b" with "x,y" maps
        /// a to x and b to y. A duplicate tag makes Add throw, and fewer strings than tags runs the
        /// index out of range.
        /// </summary>
        private void setupAnimationMap() {
            aniamtionByTag = new Dictionary<string, string>();
            var tags = GetParameterValue<string>("tags");
            var tagsSplitted = tags.Split(',');
            var strings = GetParameterValue<string>("strings");
            var stringsSplitted = strings.Split(',');
            if(tagsSplitted == null) {
                throw new ArgumentNullException(string.Format("No tags found in [{0}]", Owner));
            }
            for(int i = 0; i < tagsSplitted.Length; ++i) {
                aniamtionByTag.Add(tagsSplitted[i], stringsSplitted[i]);
            }
        }
    }
}
