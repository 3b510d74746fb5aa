/*
 * Assigns units-producing buildings to characters as building IDs. A ProduceUnits message from a
 * producer whose view name is listed in ViewName, and which is neither queued nor assigned, queues
 * that producer once per produced unit. Assign dequeues the first entry and records its ID for the
 * character. Init subscribes to the message and Dispose unsubscribes.
 */
using System;

using System.Collections.Generic;



using Calnorex.Game.Characters.Controller;

using Calnorex.Game.Messenger;



namespace Calnorex.Game.Characters.Managers

{

    public class CharacterAssignationDojoManager : AbstractCharacterAssignationManager<int>

    {

        private HashSet<string> viewNameList;

        /// <summary>
        /// Queue of producers with free places. A producer appears once per produced unit, and each
        /// Assign consumes one entry.
        /// </summary>
        System.Collections.Generic.List<UnitsProducerController> producerList;



        /// <summary>

        /// Initializes a new instance of the CharacterAssignationDojoManager class.

        /// </summary>

        public CharacterAssignationDojoManager()

        {

            this.producerList = new List<UnitsProducerController>();

        }



        #region Propierties

        /// <summary>
        /// Same parsing as the anchor manager: comma-separated names matched exactly, with spaces
        /// kept. The getter always returns an empty string.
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

            base.Dispose();



            Messenger.UnsuscribeListener(MessageType.ProduceUnits, OnProduceUnits);

            this.producerList.Clear();

            viewNameList = null;

        }



        public override bool HasItemAvailable()

        {

            return (producerList.Count > 0);

        }



        /// <summary>
        /// Requires a non-empty queue, or the [0] index throws ArgumentOutOfRangeException. Remove
        /// deletes the first matching entry, which is the one at index 0.
        /// </summary>
        public override int Assign(CharacterActorController character)

        {

            UnitsProducerController _controller = this.producerList[0];

            producerList.Remove(_controller);



            // The producer's ID is what CharacterAssignationAnchorManager later reads back through
            // GetAssignation to find this building's anchors.
            assignations.Add(character.GetInstanceID(), _controller.Id);

            Messenger.DispatchMessage(new Message(MessageType.AssignedCharacter, this, _controller));

            Messenger.DispatchMessage(new Message(MessageType.ChangedCharacterAssignation, this, _controller));



            return _controller.Id;

        }



        #endregion



        #region GetItemAvailable ():int

        /// <summary>
        /// Peeks at the producer that the next Assign would take, without removing it.
        /// </summary>
        public override int GetItemAvailable()

        {

            return this.producerList[0].Id;

        }

        #endregion



        #region private functions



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

            UnitsProducerController _producerController = (UnitsProducerController)message.Sender;



            // A producer with any queued entry or any assignment ignores new messages. With
            // quantity 2, both queued copies must be consumed and every resulting assignment
            // released before the producer can be queued again.
            if (!IsInUse(_producerController))

            {

                var _viewDefinition = ItemFacade.GetViewDefinitionById(_producerController.Id);



                if (viewNameList.Contains(_viewDefinition.Name))

                {

                    Dictionary<string, object> _data = (Dictionary<string, object>)message.Data;



                    object _count;

                    // As in the anchor manager, "quantity" must hold a boxed int, or the (int)
                    // unboxing in the loop throws.
                    _data.TryGetValue("quantity", out _count);



                    for (int i = 0; i < (int)_count; i++)

                    {

                        producerList.Add(_producerController);

                        Messenger.DispatchMessage(new Message(MessageType.ChangedCharacterAssignation, this, _producerController));

                    }

                }

            }

        }



        private bool IsInUse(UnitsProducerController controller)

        {

            bool _producerUsed = producerList.Contains(controller);

            // Compares IDs against every assigned value, so a producer still counts as in use
            // while any character holds its ID.
            bool _controllerAssigned = assignations.ContainsValue(controller.Id);



            return _producerUsed || _controllerAssigned;

        }

        #endregion

    }

}
