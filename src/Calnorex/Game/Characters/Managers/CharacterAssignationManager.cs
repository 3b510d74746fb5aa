/*
 * Tracks which character is assigned to which placed item. Items are grouped by view tag, and an
 * item counts as free only while its current base state is one of the states configured for its
 * tag. Init turns Configuration into stateByTag and fills sourceItemList from the grid service,
 * either at once or on GridServiceReady. It then subscribes to item placement, removal and
 * transformation, and to state changes for each item. Assign writes a pair into both
 * assignationByTag and assigantionByItem, and both Unassign overloads clear both maps, so the two
 * must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Events;
using Calnorex.Commons.Events.Grids;
using Calnorex.Commons.Events.Items;
using Calnorex.Commons.Events.States;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.PathFinding.Map;
using Calnorex.Commons.Utils.Collections;
using Calnorex.Commons.Utils.Csv;
using Calnorex.Game.Characters.Controller;
using Calnorex.Game.Messenger;
using Calnorex.Game.Service.Grid;

namespace Calnorex.Game.Characters.Managers
{
    public class CharacterAssignationManager : AbstractCharacterAssignationManager<int>
    {
        #region Fields

        /// <summary>
        /// Maps each tag to each character's item id under that tag. A character holds at most one
        /// item per tag, because DoAssignation uses Dictionary.Add, which throws on a second entry.
        /// </summary>
        private readonly Dictionary<string, Dictionary<CharacterActorController, int>> assignationByTag;
        /// <summary>
        /// Reverse lookup from item id to its character, across all tags. An id can appear only
        /// once, since entries are added with Dictionary.Add.
        /// </summary>
        private readonly Dictionary<int, CharacterActorController> assigantionByItem;
        /// <summary>
        /// Item ids whose ChangeStateEventArgs handler is registered. It keeps the handler to one
        /// per id and lets Dispose remove each one.
        /// </summary>
        private readonly List<int> listening;
        /// <summary>
        /// Maps each tag to the base state names in which an item with that tag may be assigned. It
        /// is rebuilt by SetupConfiguration.
        /// </summary>
        private Dictionary<string, HashSet<string>> stateByTag;
        /// <summary>
        /// Candidate item ids per tag. It is filled from the grid and kept current by the place,
        /// remove and transform handlers.
        /// </summary>
        private readonly MultiDictionary<string, int> sourceItemList;

        #endregion

        #region Properties

        /// <summary>
        /// When true, an assigned item whose state leaves its tag's set is unassigned in
        /// HandleStateChanged. When false, an assigned item keeps its character whatever its state.
        /// </summary>
        public bool AutomaticUnassignation = true;

        public IGameGridService GridService { private get; set; }

        public PathFindingMapManager MapManager { private get; set; }

        public BasicEventManager EventManager { get; set; }

        /// <summary>
        /// Maps each tag to a CSV string of state names. SetupConfiguration reads it and Dispose
        /// sets it to null; it must be set before Init.
        /// </summary>
        public Dictionary<string, string> Configuration { private get; set; }

        #endregion

        #region Constructors and Destructors

        public CharacterAssignationManager()
        {
            this.listening = new List<int>();
            this.assigantionByItem = new Dictionary<int, CharacterActorController>();
            this.assignationByTag = new Dictionary<string, Dictionary<CharacterActorController, int>>();
            this.sourceItemList = new MultiDictionary<string, int>();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// SetupConfiguration must run first, because Setup and everything after it look tags up in
        /// stateByTag.
        /// </summary>
        public void Init()
        {
            this.SetupConfiguration();
            this.Setup();
        }

        public override void Dispose()
        {
            base.Dispose();
            // Each pass removes listening[0], which UnlistenStateChage also takes out of the list,
            // so the loop ends once every per-item handler is removed.
            while (this.listening.Count > 0)
            {
                this.UnlistenStateChage(this.listening[0]);
            }
            this.listening.Clear();
            this.assigantionByItem.Clear();
            this.assignationByTag.Clear();
            this.sourceItemList.Clear();
            this.Configuration = null;
            this.Messenger.UnsuscribeListener(MessageType.GridServiceReady, this.OnGridReady);
            this.EventManager.RemoveHandler<RemovePlacedItemEventArgs>(this.OnItemRemoved);
            this.EventManager.RemoveHandler<PlaceItemEventArgs>(this.OnItemAdded);
            this.EventManager.RemoveHandler<TransformItemEventArgs>(this.OnItemATransformed);
        }

        /// <summary>
        /// Scans tags in key order and each tag's items in list order. It returns true at the first
        /// item whose base state is in the tag's set and that no character holds under that tag.
        /// GetItemAvailable and Assign use the same test in the same order.
        /// </summary>
        public override bool HasItemAvailable()
        {
            if (this.sourceItemList != null && this.sourceItemList.Count > 0)
            {
                foreach (string tag in this.sourceItemList.Keys)
                {
                    IList<int> itemList = this.sourceItemList.Get(tag);
                    // Keys of sourceItemList are only ever added from stateByTag keys, so this
                    // lookup finds a set.
                    HashSet<string> stateList = this.stateByTag[tag];
                    foreach (int itemId in itemList)
                    {
                        string state = ItemFacade.GetCurrentBaseStateName(itemId);
                        if (stateList.Contains(state))
                        {
                            bool assigned = this.IsAssigned(tag, itemId);
                            if (!assigned)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the item HasItemAvailable would find, without assigning it, so HasItemAvailable
        /// should be checked first. With no free item it throws a plain Exception.
        /// </summary>
        public override int GetItemAvailable()
        {
            if (this.sourceItemList != null && this.sourceItemList.Count > 0)
            {
                foreach (string tag in this.sourceItemList.Keys)
                {
                    IList<int> itemList = this.sourceItemList.Get(tag);
                    HashSet<string> stateList = this.stateByTag[tag];
                    foreach (int itemId in itemList)
                    {
                        string state = ItemFacade.GetCurrentBaseStateName(itemId);
                        if (stateList.Contains(state))
                        {
                            bool assigned = this.IsAssigned(tag, itemId);
                            if (!assigned)
                            {
                                return itemId;
                            }
                        }
                    }
                }
            }
            throw new Exception(string.Format("No exist available item"));
        }

        /// <summary>
        /// Takes the first free item from the same scan, records it for this character under its
        /// tag, and sends AssignedCharacter with the item id. With nothing free it throws
        /// ArgumentException naming the character's instance id. A character that already holds an
        /// item under the chosen tag makes DoAssignation throw.
        /// </summary>
        public override int Assign(CharacterActorController character)
        {
            if (this.sourceItemList != null && this.sourceItemList.Count > 0)
            {
                foreach (string tag in this.sourceItemList.Keys)
                {
                    IList<int> itemList = this.sourceItemList.Get(tag);
                    HashSet<string> stateList = this.stateByTag[tag];

                    foreach (int itemId in itemList)
                    {
                        string state = ItemFacade.GetCurrentBaseStateName(itemId);
                        if (!stateList.Contains(state) || this.IsAssigned(tag, itemId))
                        {
                            continue;
                        }
                        this.DoAssignation(tag, character, itemId);
                        this.Messenger.DispatchMessage(new Message(MessageType.AssignedCharacter, this, itemId));
                        return itemId;
                    }
                }
            }
            throw new ArgumentException(
                string.Format("Doesn't exist assignation for character with ID: [{0}]",
                              character.GetInstanceID()));
        }

        /// <summary>
        /// Removes the item's reverse entry, then removes that character's entry from every tag's
        /// map, not only the map of this item's tag.
        /// </summary>
        public void Unassign(int id)
        {
            // An id with no character is ignored, so calling this twice, or for a free item, does
            // nothing.
            if (this.assigantionByItem.ContainsKey(id))
            {
                CharacterActorController character = this.assigantionByItem[id];
                this.assigantionByItem.Remove(id);
                foreach (string tag in this.assignationByTag.Keys)
                {
                    Dictionary<CharacterActorController, int> assignations;
                    this.assignationByTag.TryGetValue(tag, out assignations);
                    if (assignations != null)
                    {
                        assignations.Remove(character);
                    }
                }
            }
        }

        /// <summary>
        /// Wherever the character holds an item, this removes both the tag entry and the item's
        /// reverse entry. A character with no assignation leaves the maps unchanged.
        /// </summary>
        public override void Unassign(CharacterActorController character)
        {
            foreach (string tag in this.assignationByTag.Keys)
            {
                Dictionary<CharacterActorController, int> assignations;
                this.assignationByTag.TryGetValue(tag, out assignations);
                if (assignations != null && assignations.ContainsKey(character))
                {
                    int itemId = assignations[character];
                    assignations.Remove(character);
                    this.assigantionByItem.Remove(itemId);
                }
            }
        }

        /// <summary>
        /// Reports the item from the first tag, in key order, that holds the character. With none,
        /// assignated is 0 and the result is false.
        /// </summary>
        public override bool GetAssignation(CharacterActorController character, out int assignated)
        {
            foreach (string tag in this.assignationByTag.Keys)
            {
                Dictionary<CharacterActorController, int> assignations;
                this.assignationByTag.TryGetValue(tag, out assignations);
                if (assignations != null && assignations.ContainsKey(character))
                {
                    int itemId = assignations[character];
                    assignated = itemId;
                    return true;
                }
            }

            assignated = 0;
            return false;
        }

        /// <summary>
        /// Stops at the first tag that holds the character. With no tags at all, the result stays
        /// false.
        /// </summary>
        public override bool HasAssignation(CharacterActorController character)
        {
            bool result = false;
            foreach (string tag in this.assignationByTag.Keys)
            {
                Dictionary<CharacterActorController, int> assignations = this.assignationByTag[tag];
                result = assignations.ContainsKey(character);
                if (result)
                {
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns null when no character holds the item, since TryGetValue leaves the out value at
        /// its default.
        /// </summary>
        public CharacterActorController TryGetCorrespondingCharacter(int id)
        {
            CharacterActorController characterController;
            this.assigantionByItem.TryGetValue(id, out characterController);
            return characterController;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Rebuilds stateByTag on every call, parsing each Configuration value into a set of state
        /// names for its key. Configuration must not be null here.
        /// </summary>
        private void SetupConfiguration()
        {
            this.stateByTag = new Dictionary<string, HashSet<string>>();
            string data;
            HashSet<string> list;
            foreach (var key in this.Configuration.Keys)
            {
                data = this.Configuration[key];
                list = CsvHelper.GetStringsSet(data);
                this.stateByTag.Add(key, list);
            }
        }

        /// <summary>
        /// If the grid is not ready, sourceItemList is still empty, so SetupItems below does
        /// nothing and OnGridReady later repeats the fill and SetupItems. The item event handlers
        /// are registered either way.
        /// </summary>
        private void Setup()
        {
            if (this.GridService.Initialized)
            {
                this.SetupFilteredItemList();
            }
            else
            {
                this.Messenger.SuscribeListener(MessageType.GridServiceReady, this.OnGridReady);
            }
            this.SetupItems();
            this.SetupListening();
        }

        /// <summary>
        /// Sends ChangedCharacterAssignation for each candidate whose state already allows
        /// assignation. It listens to state changes of every candidate, whatever its state.
        /// </summary>
        private void SetupItems()
        {
            if (this.sourceItemList != null && this.sourceItemList.Count > 0)
            {
                foreach (string tag in this.sourceItemList.Keys)
                {
                    IList<int> itemList = this.sourceItemList.Get(tag);
                    HashSet<string> stateList = this.stateByTag[tag];
                    foreach (int id in itemList)
                    {
                        string state = ItemFacade.GetCurrentBaseStateName(id);
                        if (stateList.Contains(state))
                        {
                            this.Messenger.DispatchMessage(new Message(MessageType.ChangedCharacterAssignation, this,
                                                                       id));
                        }
                        this.ListenStataChange(id);
                    }
                }
            }
        }

        /// <summary>
        /// Creates the tag's map on first use. Both Add calls throw on a duplicate key, so the
        /// character must be free under this tag and the item must have no character at all.
        /// </summary>
        private void DoAssignation(string tag, CharacterActorController character, int id)
        {
            Dictionary<CharacterActorController, int> assignations;
            this.assignationByTag.TryGetValue(tag, out assignations);
            if (assignations == null)
            {
                assignations = new Dictionary<CharacterActorController, int>();
                this.assignationByTag.Add(tag, assignations);
            }
            assignations.Add(character, id);
            this.assigantionByItem.Add(id, character);
        }

        /// <summary>
        /// Unsubscribing first means a later GridServiceReady cannot add the grid's items a second
        /// time.
        /// </summary>
        private void OnGridReady(Message message)
        {
            this.Messenger.UnsuscribeListener(MessageType.GridServiceReady, this.OnGridReady);
            this.SetupFilteredItemList();
            this.SetupItems();
        }

        private void SetupListening()
        {
            this.EventManager.AddHandler<RemovePlacedItemEventArgs>(this.OnItemRemoved);
            this.EventManager.AddHandler<PlaceItemEventArgs>(this.OnItemAdded);
            this.EventManager.AddHandler<TransformItemEventArgs>(this.OnItemATransformed);
        }

        /// <summary>
        /// Returns true only when a new handler was registered; an id already listened to is
        /// skipped.
        /// </summary>
        private bool ListenStataChange(int id)
        {
            if (!this.listening.Contains(id))
            {
                this.EventManager.AddHandler<ChangeStateEventArgs>(this.HandleStateChanged, id);
                this.listening.Add(id);
                return true;
            }
            return false;
        }

        private bool UnlistenStateChage(int id)
        {
            if (this.listening.Contains(id))
            {
                this.EventManager.RemoveHandler<ChangeStateEventArgs>(this.HandleStateChanged, id);
                this.listening.Remove(id);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks each tag the item carries. With AutomaticUnassignation on, an assigned item whose
        /// state left the tag's set is unassigned, and a free item whose state is in the set counts
        /// as a change. At most one message is sent per event. Example: with tag set {"Idle"}, an
        /// assigned item that turns "Busy" is unassigned and announced.
        /// </summary>
        private void HandleStateChanged(object sender, ChangeStateEventArgs e)
        {
            int itemId = e.Item.Id;
            string state = ItemFacade.GetCurrentBaseStateName(itemId);
            HashSet<string> list;
            bool changed = false;
            bool assigned = false;
            foreach (string tag in this.stateByTag.Keys)
            {
                if (ItemFacade.HasViewTag(itemId, tag))
                {
                    list = this.stateByTag[tag];
                    assigned = this.IsAssigned(tag, itemId);
                    if (this.AutomaticUnassignation && assigned != false && !list.Contains(state))
                    {
                        // Unassign(int) clears the item under every tag, so later tags in this
                        // loop see it as free.
                        this.Unassign(itemId);
                        changed = true;
                    }
                    else if (list.Contains(state) && !assigned)
                    {
                        changed = true;
                    }
                }
            }
            if (changed)
            {
                this.Messenger.DispatchMessage(new Message(MessageType.ChangedCharacterAssignation, this, itemId));
            }
        }

        private void OnItemRemoved(object sender, RemovePlacedItemEventArgs e)
        {
            int id = e.Item.Id;
            // The handler is removed and the assignation checked once, whatever tag holds it.
            this.UnlistenStateChage(id);
            if (this.assigantionByItem.ContainsKey(id))
            {
                this.Unassign(id);
                this.Messenger.DispatchMessage(new Message(MessageType.ChangedCharacterAssignation, this, id));
            }
            foreach (string tag in this.sourceItemList.Keys)
            {
                // Get(tag) returns a list for every tag in sourceItemList.
                if (this.sourceItemList.Get(tag).Contains(id))
                {
                    this.sourceItemList.Get(tag).Remove(id);
                }
            }
        }

        /// <summary>
        /// Appends the id to the candidate list of each tag the item carries and registers its
        /// state handler once. If the state is allowed, both messages are sent once per matching
        /// tag.
        /// </summary>
        private void OnItemAdded(object sender, PlaceItemEventArgs e)
        {
            int id = e.Item.Id;
            HashSet<string> list;
            foreach (string tag in this.stateByTag.Keys)
            {
                if (ItemFacade.HasViewTag(id, tag))
                {
                    this.sourceItemList.Get(tag).Add(id);
                    list = this.stateByTag[tag];
                    this.ListenStataChange(id);
                    string state = ItemFacade.GetCurrentBaseStateName(id);
                    if (list.Contains(state))
                    {
                        this.Messenger.DispatchMessage(new Message(MessageType.AddedCandidateAssignableItem, this, id));
                        this.Messenger.DispatchMessage(new Message(MessageType.ChangedCharacterAssignation, this, id));
                    }
                }
            }
        }

        /// <summary>
        /// Treats the resulting item as a new candidate for each tag it carries. A change is
        /// announced for each such tag, whatever the item's state.
        /// </summary>
        private void OnItemATransformed(object sender, TransformItemEventArgs e)
        {
            int id = e.ToItem.Id;
            foreach (string tag in this.stateByTag.Keys)
            {
                if (ItemFacade.HasViewTag(id, tag))
                {
                    this.sourceItemList.Add(tag, id);
                    this.ListenStataChange(id);
                    this.Messenger.DispatchMessage(new Message(MessageType.ChangedCharacterAssignation, this, id));
                }
            }
        }

        /// <summary>
        /// Asks the grid service for the current map's items of each configured tag. A null list
        /// adds nothing for that tag.
        /// </summary>
        private void SetupFilteredItemList()
        {
            foreach (string tag in this.stateByTag.Keys)
            {
                IList<Item> itemList = this.GridService.GetItemsByViewTag(this.MapManager.CurrentGridCode, tag);
                if (itemList != null)
                {
                    foreach (Item item in itemList)
                    {
                        this.sourceItemList.Add(tag, item.Id);
                    }
                }
            }
        }

        /// <summary>
        /// ContainsValue scans the tag's whole map. An item held under a different tag does not
        /// count here.
        /// </summary>
        private bool IsAssigned(string tag, int itemId)
        {
            Dictionary<CharacterActorController, int> assignations;
            this.assignationByTag.TryGetValue(tag, out assignations);
            bool result = assignations != null && assignations.ContainsValue(itemId);
            return result;
        }

        #endregion
    }
}
