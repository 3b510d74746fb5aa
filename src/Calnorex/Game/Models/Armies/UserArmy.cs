using System.Collections.Generic;
using System.IO;
using Calnorex.Commons.Utils.Collections;
using Calnorex.Commons.Utils.IO;
using Calnorex.Commons.Utils.Json;

namespace Calnorex.Game.Models.Armies
{
    /// <summary>
    /// The army the user takes into a combat. Each added unit gets the next id, starting at 0, so
    /// the ids follow the order the units were added in; the server numbers the units it receives
    /// the same way.
    /// </summary>
    public class UserArmy
    {
        private readonly LinkedDictionary<int, UserUnit> unitsIndex = new LinkedDictionary<int, UserUnit>();

        /// <summary>The units composing this army, in the order they were added.</summary>
        public IList<UserUnit> Units
        {
            get { return unitsIndex.Values; }
        }

        /// <summary>The amount of units that composes this army.</summary>
        public int Size
        {
            get { return unitsIndex.Count; }
        }

        /// <summary>
        /// Adds a unit of the given code with the next id.
        /// </summary>
        /// <param name="code">The unit code.</param>
        /// <returns>The added unit.</returns>
        public UserUnit AddUnit(int code)
        {
            UserUnit unit = new UserUnit(unitsIndex.Count, code);
            unitsIndex[unit.Id] = unit;
            return unit;
        }

        /// <summary>Gets the unit of this army by its id, or null.</summary>
        public UserUnit GetUnitById(int id)
        {
            return unitsIndex.Get(id);
        }

        public IList<int> GetUnitsIds()
        {
            return unitsIndex.Keys;
        }

        /// <summary>
        /// Check if this army contains a unit of the given code.
        /// </summary>
        /// <param name="code">The unit code.</param>
        /// <returns>True if this army contains the unit.</returns>
        public bool ContainsUnit(int code)
        {
            foreach (UserUnit unit in Units)
            {
                if (unit.Code == code)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Copy this army, with the same ids.
        /// </summary>
        public UserArmy Clone()
        {
            UserArmy army = new UserArmy();
            foreach (UserUnit unit in Units)
            {
                army.AddUnit(unit.Code);
            }
            return army;
        }

        /// <summary>The units' codes, in order, as the server reads the army.</summary>
        public JSONArray GetJSON()
        {
            return JSONHelper.GetJSON(this);
        }

        public void Write(BinaryWriter writer)
        {
            IOHelper.Write(this, writer);
        }
    }
}
