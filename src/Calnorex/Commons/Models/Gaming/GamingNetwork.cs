/*
 * Each constructed network adds itself to one static name-keyed dictionary, so the four built-in
 * instances can be found by GetByName or listed through Values.
 */
using System.Collections.Generic;

namespace Calnorex.Commons.Models.Gaming
{
    public class GamingNetwork
    {
        /// <summary>
        /// Declared before the static instances so it is initialized when their constructors call
        /// Add.
        /// </summary>
        protected static Dictionary<string, GamingNetwork> register = new Dictionary<string, GamingNetwork>();

		public static readonly GamingNetwork PlayGames = new GamingNetwork("PlayGames");
		public static readonly GamingNetwork GameCenter = new GamingNetwork("GameCenter");
		public static readonly GamingNetwork GameCircle = new GamingNetwork("GameCircle");
		public static readonly GamingNetwork FakeNetwork = new GamingNetwork("FakeNetwork");

        public GamingNetwork(string name) 
        {
             Name = name;
             // Dictionary.Add throws on a duplicate name, so a second network with an existing
             // name fails.
             register.Add(name, this);
        }

        public string Name { get; private set; }

        public static GamingNetwork GetByName(string name)
        {
            // A null or unregistered name gives null rather than an exception.
            return (name == null || !register.ContainsKey(name)) ? null : register[name];
        }

        public static IEnumerable<GamingNetwork> Values
        {
            get
            {
                return register.Values;
            }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
