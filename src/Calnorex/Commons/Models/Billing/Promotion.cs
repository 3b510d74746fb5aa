/*
 * Holds a promotion's name and end time, both fixed at construction.
 */
using UnityEngine;
using System;

namespace Calnorex.Commons.Models.Billing {
	public class Promotion {

		public string Name { get; private set; }

		public DateTime EndTime { get; private set; }

		public Promotion(string name, DateTime endTime) {
			this.Name = name;
			this.EndTime = endTime;
		}

	}
	
}
