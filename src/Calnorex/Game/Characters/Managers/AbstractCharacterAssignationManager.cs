/*
 * Base for managers that assign one item of type T to each character, keyed by the character's
 * Unity instance ID. Subclasses decide which items exist and how Assign picks one. This base
 * stores the resulting assignments and answers lookups by character or by item.
 */
using System.Collections.Generic;



using UnityEngine;

using Calnorex.Game.Characters.Controller;

using Calnorex.Game.Facades.Items;

using Calnorex.Game.Messenger;



namespace Calnorex.Game.Characters.Managers

{
    /// <summary>

    /// Class AbstractCharacterAssignationManager

    /// </summary>

    public abstract class AbstractCharacterAssignationManager<T> : IBaseAssignationManager, IAssignationManager<T>

    {

        /// <summary>
        /// Maps a character's instance ID to the item assigned to it. One character holds at most
        /// one item, and subclasses add entries with Add, which throws if the character is already
        /// assigned.
        /// </summary>
        protected Dictionary<int, T> assignations;



        public abstract bool HasItemAvailable();

        /// <summary>

        /// Initializes a new instance of the AbstractCharacterAssignationManager class.

        /// </summary>

        public AbstractCharacterAssignationManager()

        {

            assignations = new Dictionary<int, T>();

        }



        #region Properties

        public GameItemFacade ItemFacade

        {

            protected get;

            set;

        }



        public MessengerManager Messenger

        {

            protected get;

            set;

        }



        public string Name { get; set; }

        #endregion



        #region public members

        public abstract T Assign(CharacterActorController character);

        public abstract T GetItemAvailable();



        public virtual void Dispose()

        {

            assignations.Clear();

        }



        /// <summary>
        /// A null character is ignored, and an unassigned one is a no-op because Dictionary.Remove
        /// returns false.
        /// </summary>
        public virtual void Unassign(CharacterActorController character)

        {

            if (character != null)

            {

                assignations.Remove(character.GetInstanceID());

            }

        }



        /// <summary>
        /// Unlike Unassign, this expects a non-null character. It returns false with the default
        /// value of T when no assignment exists.
        /// </summary>
        public virtual bool GetAssignation(CharacterActorController character, out T assignated)

        {

            return assignations.TryGetValue(character.GetInstanceID(), out assignated);

        }



        public virtual bool HasAssignation(CharacterActorController character)

        {

            return assignations.ContainsKey(character.GetInstanceID());

        }



        /// <summary>
        /// Scans every assigned value, so the cost grows with the number of assignments.
        /// </summary>
        public virtual bool HasAssignation(T obj)

        {

            return assignations.ContainsValue(obj);

        }



        #endregion

    }

}
