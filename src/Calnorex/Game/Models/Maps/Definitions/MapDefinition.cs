/*
 * Root of the map model: owns continents and sea routes in two dictionaries keyed by code, sets
 * each one's Map link when it is added, and looks each up by code.
 */
using System;
using System.Collections.Generic;

namespace Calnorex.Game.Models.Maps.Definitions
{
    
    public class MapDefinition
    {
        private Dictionary<int, ContinentDefinition> continents = new Dictionary<int, ContinentDefinition>();
        private Dictionary<int, SeaRouteDefinition> seaRoutes = new Dictionary<int, SeaRouteDefinition>();

        public MapDefinition(int code, string name)
        {
            this.Code = code;
            this.Name = name;
        }

        public int Code{ get; private set; }
        public string Name{ get; private set; }

        public void AddContinent(ContinentDefinition continent)
        {
            // Add throws ArgumentException on a duplicate continent code, so the Map link is set
            // only for continents that are actually stored.
            this.continents.Add(continent.Code, continent);
            continent.Map = this;
        }

        public IEnumerable<ContinentDefinition> GetContinents()
        {
            // Returns the dictionary's live Values view, so it reflects later additions.
            return continents.Values;
        }

        public ContinentDefinition GetContinent(int code)
        {
            ContinentDefinition result;
            if (continents.TryGetValue(code, out result)) return result;
            throw new Exception("Continent " + code + " does not belongs to map " + this.Code);
        }

        public void AddSeaRoute(SeaRouteDefinition seaRoute)
        {
            this.seaRoutes.Add(seaRoute.Code, seaRoute);
            seaRoute.Map = this;
        }

        public IEnumerable<SeaRouteDefinition> GetSeaRoutes()
        {
            return seaRoutes.Values;
        }

        public SeaRouteDefinition GetSeaRoute(int code)
        {
            SeaRouteDefinition result;
            if (seaRoutes.TryGetValue(code, out result)) return result;
            // Each lookup throws a plain Exception naming the code and the map when nothing is
            // stored under that code.
            throw new Exception("Sea route " + code + " does not belongs to map " + this.Code);
        }
    }
}
