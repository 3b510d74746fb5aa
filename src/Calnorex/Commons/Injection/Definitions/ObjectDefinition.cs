using System;
using System.Collections.Generic;

namespace Calnorex.Commons.Injection.Definitions
{
    /// <summary>
    /// How the context builds one object: its class, constructor arguments and properties, the
    /// scope it lives in, and whether it is shared (singleton) or built anew on every request.
    /// </summary>
    public class ObjectDefinition
    {
        public ObjectDefinition(string id, Type type)
        {
            Id = id;
            Type = type;
            Singleton = true;
            ConstructorArgs = new List<ValueDefinition>();
            Properties = new List<KeyValuePair<string, ValueDefinition>>();
        }

        /// <summary>
        /// Null for an object that is only asked for by type.
        /// </summary>
        public string Id { get; private set; }

        public Type Type { get; private set; }

        /// <summary>
        /// Null for the root scope, built when the context starts.
        /// </summary>
        public string Scope { get; set; }

        public bool Singleton { get; set; }

        /// <summary>
        /// A lazy singleton is built on its first request instead of when its scope loads.
        /// </summary>
        public bool Lazy { get; set; }

        /// <summary>
        /// The object is a component already in the loaded scenes, looked up by its type.
        /// </summary>
        public bool FromScene { get; set; }

        /// <summary>
        /// The public method without parameters called once the object is built and injected;
        /// null for none.
        /// </summary>
        public string InitMethod { get; set; }

        public List<ValueDefinition> ConstructorArgs { get; private set; }

        public List<KeyValuePair<string, ValueDefinition>> Properties { get; private set; }

        #region Creation state of a singleton

        public ObjectCreationState State { get; set; }

        public object Instance { get; set; }

        /// <summary>
        /// True when the context made the instance (not a Reference nor a scene object), so it
        /// also destroys it when the scope unloads.
        /// </summary>
        public bool Owned { get; set; }

        #endregion

        public override string ToString()
        {
            return string.Format("{0} ({1})", Id ?? "<by type>", Type);
        }
    }
}
