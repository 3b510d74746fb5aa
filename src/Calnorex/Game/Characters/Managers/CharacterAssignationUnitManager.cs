/*
 * Queues soldier codes per building from ProduceUnits messages and pops them for characters whose
 * DojoManager assignation points at that building. A building only receives a new batch when it
 * has no queued soldiers and no character bound to it. Assign binds the character to its building
 * until Unassign releases it. ViewName and DojoManager must be set before units are produced or
 * assigned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Utils.Collections;
using Calnorex.Game.Characters.Controller;
using Calnorex.Game.Messenger;

namespace Calnorex.Game.Characters.Managers
{
    /// <summary>
    /// Hands characters the soldier produced by a building. The building is the one a character
    /// holds in DojoManager, so each building keeps one pending soldier per unit it produced.
    /// </summary>
    public class CharacterAssignationUnitManager : AbstractCharacterAssignationManager<int>
    {
        #region Fields

        /// <summary>
        /// Set only through ViewName and null until then; OnProduceUnits needs it.
        /// </summary>
        private HashSet<string> viewNameList;
        public CharacterAssignationDojoManager DojoManager { private get; set; }

        /// <summary>
        /// Maps each building id to its queue of pending soldier codes in production order. Assign
        /// always takes index 0.
        /// </summary>
        private readonly MultiDictionary<int, int> soldiersByBuildingId;
        /// <summary>
        /// Records the building each assigned character took its soldier from. A building listed
        /// here counts as in use.
        /// </summary>
        private readonly Dictionary<CharacterActorController, int> buildingControlIdByCharacter;
        /// <summary>
        /// Names of characters already unassigned, used only in the exception message of Unassign.
        /// </summary>
        private readonly List<string> controlUnssigned;

        #endregion

        #region Properties

        public string ViewName
        {
            // Splits on commas without trimming, so "Dojo, Barracks" yields "Dojo" and "
            // Barracks", and the second only matches a name with that leading space. The getter
            // always returns an empty string.
            set { this.viewNameList = new HashSet<string>(value.Split(new[] {','})); }
            private get { return string.Empty; }
        }

        #endregion

        #region Constructors and Destructors

        public CharacterAssignationUnitManager()
        {
            this.soldiersByBuildingId = new MultiDictionary<int, int>();
            this.buildingControlIdByCharacter = new Dictionary<CharacterActorController, int>();
            this.controlUnssigned = new List<string>();
        }

        #endregion

        #region Public methods

        public void Init()
        {
            this.Setup();
        }

        public override void Dispose()
        {
            base.Dispose();
            this.Messenger.UnsuscribeListener(MessageType.ProduceUnits, this.OnProduceUnits);
            this.soldiersByBuildingId.Clear();
            this.viewNameList = null;
        }

        public override bool HasItemAvailable()
        {
            // True while the soldier queue map reports a count above zero.
            return this.soldiersByBuildingId.Count > 0;
        }

        public override int Assign(CharacterActorController character)
        {
            Debug.LogFormat("CharacterAssignationUnitManager :: Assign :: soldiers.Count: {0}",
                            this.soldiersByBuildingId.Count);
            int buildingId;
            // The character must already hold a building in DojoManager. If it does not,
            // buildingId stays as returned and the lookup below throws.
            this.DojoManager.GetAssignation(character, out buildingId);
            int soldierId = this.soldiersByBuildingId[buildingId][0];
            this.soldiersByBuildingId.RemoveAt(buildingId, 0);
            // Dictionary.Add throws if the character is still bound to a building, so a character
            // must be unassigned before a second Assign.
            this.buildingControlIdByCharacter.Add(character, buildingId);
            // The base assignations entry is keyed by the character's instance id and holds the
            // soldier code.
            this.assignations.Add(character.GetInstanceID(), soldierId);
            this.Messenger.DispatchMessage(new Message(MessageType.ChangedCharacterAssignation, this, soldierId));
            return soldierId;
        }

        /// <summary>
        /// Returns the first building id in key order, not a soldier code. The value is meaningful
        /// only while HasItemAvailable is true.
        /// </summary>
        public override int GetItemAvailable()
        {
            IEnumerator<int> iterator = this.soldiersByBuildingId.Keys.GetEnumerator();
            iterator.MoveNext();
            return iterator.Current;
        }

        public override void Unassign(CharacterActorController character)
        {
            // A character not bound here, including one already unassigned, throws. The message
            // lists the names already unassigned.
            if (!this.buildingControlIdByCharacter.ContainsKey(character))
            {
                throw new KeyNotFoundException(string.Format("Couldn't found this key [{0}] - Unsigned list: [{1}]",
                                                             character.name,
                                                             CollectionsExtension.ToString(this.controlUnssigned)));
            }
            base.Unassign(character);
            this.buildingControlIdByCharacter.Remove(character);
            if (character != null)
            {
                this.controlUnssigned.Add(character.name);
            }
        }

        #endregion

        #region Private methods

        private void Setup()
        {
            this.SetupListening();
        }

        private void SetupListening()
        {
            this.Messenger.SuscribeListener(MessageType.ProduceUnits, this.OnProduceUnits);
        }

        private void OnProduceUnits(Message message)
        {
            // The sender must be a BuildingController and the data a dictionary whose "quantity"
            // and "code" entries hold boxed ints. A missing entry stays null, and unboxing it
            // throws.
            var building = (BuildingController) message.Sender;
            var data = (Dictionary<string, object>) message.Data;
            object quantity;
            data.TryGetValue("quantity", out quantity);
            object code;
            data.TryGetValue("code", out code);
            ViewDefinition viewDefinition = ItemFacade.GetViewDefinitionById(building.Id);
            if ((int) quantity > 1)
            {
                Debug.LogFormat("OnProduceUnits :: quantity [{0}]", quantity);
            }
            // Example: quantity 3 and code 7 queue 7, 7, 7 and send three messages carrying 7.
            // Until all are taken and every bound character is unassigned, the building is
            // skipped.
            if (this.viewNameList.Contains(viewDefinition.Name) && !this.IsInUse(building.Id))
            {
                for (int index = 0; index < (int) quantity; index++)
                {
                    // Each pass adds one pending soldier, so a quantity above 1 gives the building
                    // one soldier for each character that DojoManager sends to it.
                    this.soldiersByBuildingId.Add(building.Id, (int) code);
                    this.Messenger.DispatchMessage(new Message(MessageType.ChangedCharacterAssignation, this, code));
                }
            }
        }

        /// <summary>
        /// A building is in use while it has soldiers queued or a character bound to it.
        /// </summary>
        private bool IsInUse(int buildingId)
        {
            bool available = this.soldiersByBuildingId.ContainsKey(buildingId);
            bool peopleConteined = this.buildingControlIdByCharacter.ContainsValue(buildingId);

            bool result = available || peopleConteined;
            return result;
        }

        /// <summary>
        /// Same first-key lookup as GetItemAvailable.
        /// </summary>
        public int GetAvailableBuildingId()
        {
            IEnumerator<int> iterator = this.soldiersByBuildingId.Keys.GetEnumerator();
            iterator.MoveNext();
            return iterator.Current;
        }

        #endregion
    }
}
