/*
 * Holds display and combat data for one type of ammunition: name, source, type, reload time, a
 * damage range, speed and a task name. Every property is set once by the constructor and is
 * read-only afterwards, except ImpactTasks.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Utils.Collections;
using UnityEngine;
using Calnorex.Commons.Tasks;

namespace Calnorex.Game.Models.Ships.Definitions
{
	public class AmmoViewDefinition
    {
		public AmmoViewDefinition(string name, string source, string type, float reloadTime, 
		                           int minDamage, int maxDamage, string task, float speed) 
		{
			// The parameter order (name, source, type, reloadTime, ...) differs from the order of
			// these assignments, so callers must follow the signature, not this list.
			this.Name = name;
			this.Source = source;
			this.ReloadTime = reloadTime;
			this.MinDamage = minDamage;
			this.MaxDamage = maxDamage;
			this.Task = task;
			this.Speed = speed;
			this.Type = type;
		}

        
  
		public string Name { get; private set; }
		public string Source { get; private set; }
		public float ReloadTime { get; private set; }
        public int MinDamage { get; private set; }
        public int MaxDamage { get; private set; }
		public string Task { get; private set; }
		public string Type { get; private set; }
        public float Speed { get; private set; }
   

		/// <summary>
		/// The constructor does not set this field, so it stays null until a caller assigns it; it
		/// maps each collision target type to a task name.
		/// </summary>
		public Dictionary<CollisionTargetType, string> ImpactTasks;
       
    }
}
