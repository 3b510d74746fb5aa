/*
 * Becomes true once a timer of random length runs out. Initiate first picks the duration, then
 * registers a timer under an id made unique by a static counter. The completion callback disposes
 * the timer, removes it from the timer manager and calls Change. Finalise removes and disposes
 * whatever is still held, and Accomplished reads the timer itself.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Calnorex.Game.Condition {
	public class RandomTimeCondition : PausableCondition {

		/// <summary>
		/// Shared by all instances, so each timer gets a distinct id: the first is
		/// "RandomTimeCondition_count: 0", the next ends in 1, and so on.
		/// </summary>
		private static int timerCount = 0;

		private static System.Random random = new System.Random();
		private int randomTime;

		private Commons.Models.Timers.Timer timer = null;
		private string timerId = null;
		private int count;

		#region Dependency Injection
		
		public Game.Messenger.MessengerManager Messenger { private get; set; }
		public Commons.Daemons.Timers.ITimerManager TimerManager { private get; set; }
		
		#endregion
		
		public override void Initiate() {
			
			SetupRandom();
			SetupTimer();
			
		}
		
		public override void Finalise() {
			
			if(timerId != null)
				TimerManager.Remove(timerId);		
			
			if(timer != null){
				
				timer.Dispose();
				timer = null;
				
			}
			
		}
		
		public override bool Accomplished() {
			
			var val = timer.IsCompleted();
			return DoInvert(val);
			
		}
	
		void SetupRandom(){

			int min = Properties["min"].GetValue<int>();
			int max = Properties["max"].GetValue<int>();
			
			// System.Random.Next excludes the upper bound, so min 1000 and max 3000 give a delay
			// of 1000 to 2999 milliseconds, which is added to the current time.
			randomTime = random.Next(min, max);
			
		}

		void SetupTimer() {
			
			count = timerCount;
			timerId = string.Format("RandomTimeCondition_count: {0}", count);
			timerCount++;
			
			DateTime time = Commons.Utils.DateTimeHelper.Current();
			time = time.AddMilliseconds(randomTime);
			timer = new Commons.Models.Timers.Timer(timerId, this, time);
			timer.timeCompleted += OnTimeCompleted;
			
			TimerManager.Add(timer);
			
		}

		protected void OnTimeCompleted(Commons.Models.Timers.Timer timer, bool wasPaused) {
			
			timer.Dispose();
			TimerManager.Remove(timerId);
			
			Change();
			
		}
	}
}
