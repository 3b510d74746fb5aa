/*
 * Keeps a lazily created static registry that maps integer ids to item controllers, replacing any
 * earlier entry for the same id. Setting IsReady to true dispatches a ready event through the
 * event manager taken from the injection context.
 */
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Actors;
using Calnorex.Commons.Events;
using Calnorex.Game.Events;


namespace Calnorex.Game.Items
{
    public class ItemControllersMap
    {
        /// <summary>
        /// Created on first read of Instance; the public constructor still allows separate maps.
        /// </summary>
        static ItemControllersMap instance;
        bool isReady;
        Dictionary<int, IItemController> controllers;

        public ItemControllersMap ()
        {
            controllers = new Dictionary<int, IItemController>();
        }


        public static ItemControllersMap Instance
        {
            get
            {
                if(instance == null)
                    instance = new ItemControllersMap();

                return instance;
            }
        }


        public bool IsReady
        {
            get
            {
                return isReady;
            }
            // Each assignment of true dispatches the event again, even when already ready; false
            // only clears the flag.
            set
            {
                isReady = value;

                if(isReady)
                {
                    BasicEventManager em = Context.Instance.GetObject<BasicEventManager>("basicEventManager");
                    em.Dispatch(this, new ItemControllerMapReadyEventArgs());
                }
            }
        }


        public void AddItemController(int id, IItemController controller)
        {
            // Removing first lets Add replace an existing id instead of throwing on a duplicate
            // key.
            RemoveItemController(id);
            controllers.Add(id, controller);
        }


        public void RemoveItemController(int id)
        {
            if(controllers.ContainsKey(id))
                controllers.Remove(id);
        }


        public IItemController GetItemController(int id)
        {
            if (controllers.ContainsKey(id))
                return controllers[id];

            // An unknown id yields null rather than an exception.
            return null;
        }
    }
}
