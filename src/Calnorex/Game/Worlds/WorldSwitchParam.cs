/*
 * Holds the integer code of the world a switch targets.
 */
using UnityEngine;

namespace Calnorex.Game.Worlds
{
	public class WorldSwitchParam
	{
		public WorldSwitchParam(int targetCode)
		{
			TargetCode = targetCode;
		}

		public int TargetCode { get; private set; }
	}
}
