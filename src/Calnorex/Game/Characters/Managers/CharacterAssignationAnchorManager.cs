/*
 * Hands out building anchor transforms to characters. A ProduceUnits message from a building whose
 * view definition name is listed in ViewName stores that building's numbered anchors that are
 * neither stored nor assigned. Assign then looks up the building the DojoManager gave the
 * character and takes that building's first stored anchor. Init must run after Messenger,
 * ItemFacade and ViewName are set, and the DojoManager assignment must exist before Assign.
 */
using System;

using System.Collections.Generic;



using UnityEngine;



using Calnorex.Commons.Utils.Collections;



using Calnorex.Game.Characters.Controller;

using Calnorex.Game.Messenger;



namespace Calnorex.Game.Characters.Managers

{

    /// <summary>

    /// Class CharacterAssignationAnchorManager

    /// </summary>

    public class CharacterAssignationAnchorManager : AbstractCharacterAssignationManager<Transform>

    {

        private HashSet<string> viewNameList;

        /// <summary>
        /// Free anchors per building ID. An anchor leaves this store when Assign hands it to a
        /// character.
        /// </summary>
        private MultiDictionary<int, Transform> anchorsByBuildingId;



        /// <summary>

        /// Initializes a new instance of the CharacterAssignationAnchorManager class.

        /// </summary>

        public CharacterAssignationAnchorManager()

        {

            anchorsByBuildingId = new MultiDictionary<int, Transform>();

        }



        #region Propierties

        public CharacterAssignationDojoManager DojoManager

        {

            private get;

            set;

        }



        /// <summary>
        /// The setter splits on commas with no trimming, so "A,B" gives {"A","B"} while "A, B"
        /// gives {"A"," B"}. The getter always returns an empty string.
        /// </summary>
        public string ViewName

        {

            private get { return string.Empty; }

            set

            {

                viewNameList = new HashSet<string>(value.Split(','));

            }

        }



        #endregion



        #region public members

        public void Init()

        {

            Setup();

        }



        public override void Dispose()

        {

            // The listener is removed before the stores are cleared, so a ProduceUnits message can
            // no longer refill them during disposal.
            Messenger.UnsuscribeListener(MessageType.ProduceUnits, OnProduceUnits);



            anchorsByBuildingId.Clear();



            viewNameList = null;

            base.Dispose();

        }



        public override bool HasItemAvailable()

        {

            // True while any building has a stored anchor. Assign takes the anchor it gives away.
            return (anchorsByBuildingId.Count > 0);

        }



        /// <summary>

        /// Gets container for building

        /// </summary>

        public override Transform Assign(CharacterActorController character)

        {

            Transform _container;

            // Throws if the DojoManager has no building for the character or the building has no
            // stored anchor. In both cases nothing is recorded.
            int _controllerId = GetReservedController(character, out _container);



            // Dictionary.Add throws ArgumentException if the character already holds an anchor. By
            // then the anchor has already been removed from the store.
            assignations.Add(character.GetInstanceID(), _container);

            Messenger.DispatchMessage(new Message(MessageType.AssignedCharacter, this, _container));

            Messenger.DispatchMessage(new Message(MessageType.ChangedCharacterAssignation, this, _container));



            return _container;

        }



        #endregion



        #region GetItemAvailable ():Transform

        /// <summary>
        /// Returns the first anchor of the first building key without removing it. It needs at
        /// least one stored key, which HasItemAvailable reports.
        /// </summary>
        public override Transform GetItemAvailable()

        {

            System.Collections.IEnumerator _keys = anchorsByBuildingId.Keys.GetEnumerator();

            _keys.MoveNext();

            return anchorsByBuildingId[(int)_keys.Current][0];

        }

        #endregion



        #region private functions

        private int GetReservedController(CharacterActorController character, out Transform container)

        {

            int _idController;

            // The building ID comes from the dojo assignment, so it must equal the ID under which
            // OnProduceUnits stored the building's anchors.
            if (DojoManager.GetAssignation(character, out _idController))

            {

                if (anchorsByBuildingId.ContainsKey(_idController))

                {

                    // The first free anchor of the building, taken from the stored ones, so each
                    // character at one building gets its own.
                    container = anchorsByBuildingId[_idController][0];

                    anchorsByBuildingId.RemoveAt(_idController, 0);

                }

                else

                {

                    throw new Exception(string.Format("There's no ancchor stored for building ID [{0}]", _idController));

                }

            }

            else

            {

                throw new Exception(string.Format("There's no building assigned to character [{0}]", character.name));

            }



            return _idController;

        }



        private void Setup()

        {

            SetupListening();

        }



        private void SetupListening()

        {

            Messenger.SuscribeListener(MessageType.ProduceUnits, OnProduceUnits);

        }



        private void OnProduceUnits(Message message)

        {

            // The sender must be a BuildingController, or the cast throws InvalidCastException.
            BuildingController _buildingController = (BuildingController)message.Sender;

            var _viewDefinition = ItemFacade.GetViewDefinitionById(_buildingController.Id);



            if (viewNameList.Contains(_viewDefinition.Name))

            {

                Dictionary<string, object> _data = (Dictionary<string, object>)message.Data;



                object _count;

                // "quantity" must be present and hold a boxed int. A missing key leaves _count
                // null, and the (int) unboxing below then throws.
                _data.TryGetValue("quantity", out _count);



                Transform _anchor;

                string _anchorName;

                for (int i = 0; i < (int)_count; i++)

                {

                    // Anchor names are built from the quantity and a 1-based index. A quantity of
                    // 3 looks up "3-1", "3-2" and "3-3".
                    _anchorName = string.Format("{0}-{1}", _count, i + 1);

                    _anchor = _buildingController.viewController.GetAnchor(_anchorName);



                    // An anchor already stored for this building or assigned to any character is
                    // skipped, so a repeated message adds no duplicates.
                    if (!IsInUse(_buildingController.Id, _anchor))

                    {

                        anchorsByBuildingId.Add(_buildingController.Id, _anchor);

                        // UnitProduced is sent once for each anchor actually added, each time with
                        // the original message data.
                        Messenger.DispatchMessage(new Message(MessageType.UnitProduced, this, message.Data));

                        Messenger.DispatchMessage(new Message(MessageType.ChangedCharacterAssignation, this, _anchor));

                    }

                }

            }

        }



        /// <summary>
        /// True if the anchor is stored for this building or assigned to any character, since
        /// assignments are not tracked per building.
        /// </summary>
        private bool IsInUse(int buildingId, Transform container)

        {

            bool _anchorUsed = false;

            if (anchorsByBuildingId.ContainsKey(buildingId))

            {

                _anchorUsed = anchorsByBuildingId[buildingId].Contains(container);

            }



            bool _containerAssigned = assignations.ContainsValue(container);



            return _anchorUsed || _containerAssigned;

        }

        #endregion

    }

}
