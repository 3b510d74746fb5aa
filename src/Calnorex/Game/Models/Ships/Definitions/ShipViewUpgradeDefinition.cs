/*
 * Wraps one upgrade's raw key/value stats and turns them into typed values on demand. TryGetString
 * is the base lookup, and TryGetInt, TryGetFloat and TryGetRange parse its result, falling back to
 * a default or null when the key is absent. The stat properties and GetWeapons are built on these
 * helpers, so each read parses the stored string again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Utils.Collections;
using Calnorex.Commons.Xml;

namespace Calnorex.Game.Models.Ships.Definitions
{
    public class ShipViewUpgradeDefinition
    {
        public ShipViewUpgradeDefinition(string name, Nullable<int> code, Dictionary<string, string> stats)
		{
            this.Code = code;
            this.Name = name;
            this.Stats = stats;
        }


        public string Name { get; private set; }
        /// <summary>
        /// Unlike the other properties, Code has a public setter and may be null.
        /// </summary>
        public Nullable<int> Code { get; set; }
        public Dictionary<string, string> Stats {get; private set;}


        public string TryGetString(string name, string defaultValue)
        {
            string field = defaultValue;
            // TryGetValue writes null into field when the key is missing, so the default has to be
            // assigned again inside the branch.
            if (!Stats.TryGetValue(name, out field))
            {
                field = defaultValue;
            }
            return field;
        }

        public int TryGetInt(string name, int defaultValue)
        {
            string field = TryGetString(name, null);
            // A missing key gives the default, but a present value that is not an integer makes
            // int.Parse throw instead of falling back.
            return field == null ? defaultValue : int.Parse(field);
        }

        public float TryGetFloat(string name, float defaultValue)
        {
            string field = TryGetString(name, null);
            // float.Parse uses the invariant culture, so the decimal separator in the config must
            // be a dot.
            return field == null ? defaultValue : float.Parse(field, System.Globalization.CultureInfo.InvariantCulture);
        }


        /// <summary>
        /// Reads a pair such as "8;3" and returns it ordered as (min, max), here (3, 8); a missing
        /// key returns null. The value must contain two ';'-separated integers, or the parse or
        /// index throws.
        /// </summary>
        public Tuple<int, int> TryGetRange(string name)
        {
            string field = TryGetString(name, null);
            if (field != null)
            {
                string[] numbers = field.Trim().Split(new char[] {';'});
                int f1 = int.Parse(numbers[0]);
                int f2 = int.Parse(numbers[1]);
                return new Tuple<int, int>(Mathf.Min(f1, f2), Mathf.Max(f1, f2));
            }
            return null;
        }
     
		
		public int Hp 
        {
            get 
            {
                // Hp is an int here, while ShipViewStatsDefinition keeps it as a float.
                return TryGetInt("hp", 0);
            }
        }
		
		public float LinearSpeed
        {
            get
            {
                return TryGetFloat("linearSpeed", 0);
            }
        }
		
		public float RotationalSpeed 
        {
            get
            {
                return TryGetFloat("rotationalSpeed", 0);
            }
        }
		
		public float ShieldProtection 
        {
            get
            {
                return TryGetFloat("shieldProtection", 0);
            }
        }
		
		public Tuple<int, int> CollisionDamage 
        {
            get 
            {
                return TryGetRange("collisionDamage");
            }
        }
		
        public string AI
        {
            get
            {
                // AI and AIBehaviours fall back to an empty string, not null, when the keys are
                // absent.
                return TryGetString("ai.class", string.Empty);
            }
        }
		public string AIBehaviours
        {
            get
            {
                return TryGetString("ai.behaviours", string.Empty);
            }
        }


        /// <summary>
        /// Builds one ShipWeaponDefinition per comma-separated name in "weapons". For "cannon,
        /// mortar" the trimmed names give keys such as "weapon.cannon.source" and
        /// "weapon.mortar.damage".
        /// </summary>
        public List<ShipWeaponDefinition> GetWeapons()
        {
            string field = TryGetString("weapons", string.Empty);
            // An absent or empty "weapons" entry splits into one empty string, so the loop still
            // yields one weapon with an empty name.
            string[] weapons = field.Split(new char[] {','});

            List<ShipWeaponDefinition> weaponList = new List<ShipWeaponDefinition>();

            foreach(string name in weapons)
            {
                string weaponNameStr = name.Trim();

                ShipWeaponDefinition weapon = new ShipWeaponDefinition(
                    weaponNameStr,
                    TryGetString(string.Format("weapon.{0}.source", weaponNameStr), string.Empty),
                    TryGetString(string.Format("weapon.{0}.type", weaponNameStr), string.Empty), 
                    TryGetFloat(string.Format("weapon.{0}.reloadTime", weaponNameStr), 0), 
                    TryGetRange(string.Format("weapon.{0}.damage", weaponNameStr)),
                    TryGetFloat(string.Format("weapon.{0}.speed", weaponNameStr), 0),
                    TryGetString(string.Format("weapon.{0}.task", weaponNameStr), string.Empty)
                    );

                weaponList.Add(weapon);
            }

            return weaponList;
		}
		
      
       
    }

}
