/*
 * Despawns or synchronizes an ITimeSpawnable against a caller-supplied DateTime.
 */
using System;
using Calnorex.Commons.Models.Capabilities.Timers;

namespace Calnorex.Commons.Services.Timers
{
	public interface ITimeSpawnService {

		void Despawn(ITimeSpawnable spawnable, DateTime time);

		void Synchronize(ITimeSpawnable spawnable, DateTime time);
	}
}
