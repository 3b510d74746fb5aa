using System;
using System.Collections.Generic;
using UnityEngine;

namespace Calnorex.Commons.Unity
{
    /// <summary>
    /// Class to generate a tagged object every time it is created
    /// Ex.: 
    /// GameObject.Instantiate(object, new Type1) -> Normal instantiation
    /// Instantiator.Instance.Create(object, new Type2) -> Tagged instantiation
    /// </summary>
    public class Instantiator
    {
        /// <summary>
        /// Single shared instance, created on first access.
        /// </summary>
        private static Instantiator instance;
        /// <summary>
        /// Maps a tag to weak references of the objects created or added under it. A list only
        /// grows until Destroy removes its tag.
        /// </summary>
        private Dictionary<string, List<System.WeakReference>> instances = new Dictionary<string, List<System.WeakReference>>();
        public static Instantiator Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Instantiator();
                }
                return instance;
            }
        }

        /// <summary>
        /// Instantiates an object based of another and tags it 
        /// </summary>
        public T Create<T>(T original, string tag) where T : UnityEngine.Object
        {
            // Instantiate returns the same type as original, so no cast is needed.
            var newObject = GameObject.Instantiate(original);

            Add(newObject, tag);

            return newObject;
        }

        /// <summary>
        /// Adds an object to the instantiator for posterious delete 
        /// </summary>
        /// <param name="obj">Object to be managed. Based on weak reference class. The actual object will be destroyed</param>
        /// <param name="tag">The tag where this object belongs</param>
        public void Add(UnityEngine.Object obj, string tag)
        {
            // The first use of a tag creates its list. Adding the same object twice stores two
            // entries.
            List<WeakReference> list = null;
            if (!instances.ContainsKey(tag))
            {
                list = new List<WeakReference>();
                instances[tag] = list;
            }
            else
            {
                list = instances[tag];
            }

            list.Add(new WeakReference(obj));
        }

        /// <summary>
        /// Destroys all objects with tag = tag
        /// </summary>
        public void Destroy(string tag)
        {
            Destroy(tag, 0f);
        }

        /// <summary>
        /// Destroys all objects with tag = tag after a given time
        /// </summary>
        public void Destroy(string tag, float destroyTime)
        {
            if (instances.ContainsKey(tag))
            {
                var list = instances[tag];
                if (list != null)
                {
                    foreach (var weaklReference in list)
                    {
                        if (weaklReference.Target != null)
                        {
                            if (destroyTime == 0f)
                            {
                                GameObject.Destroy(weaklReference.Target as UnityEngine.Object);
                            }
                            else
                            {
                                GameObject.Destroy(weaklReference.Target as UnityEngine.Object, destroyTime);
                            }
                        }
                    }

                    // The tag is forgotten as soon as destruction is scheduled, even when delayed.
                    // A later Destroy with this tag affects only objects added afterwards.
                    instances.Remove(tag);
                }
            }
        }
    }
}
