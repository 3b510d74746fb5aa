/*
 * TimeMachine records keyed by int code: create, schedule, wake and sleep each take a DateTime,
 * and WakeUp and Sleep add a force flag.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Models.Timers;

namespace Calnorex.Commons.Services.Timers
{
	public interface ITimeMachineService {

		IEnumerable<TimeMachine> GetTimeMachines ();

		TimeMachine GetTimeMachine (int code);

		void CreateTimeMachine (int code, DateTime time);

		void ScheduleTimeMachine (int code, DateTime time);

		void WakeUp (int code, DateTime time, bool force);

		void Sleep (int code, DateTime time, bool force);
	}
}
