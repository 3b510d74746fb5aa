/*
 * A world that is switched on or off through an IEnumerator, exposing its HUD and camera and
 * registering or unregistering itself.
 */
using System.Collections;
using UnityEngine;

namespace Calnorex.Commons.World
{
	public interface ISwitcheableWorld
	{
		string NameId { get; set; }

		IEnumerator Switch(bool enableWorld, bool sceneLoaded, object param);

		IHUDController GetHud();

		ICameraController GetCamera();

		void Register();

		void Unregister();
	}
}
