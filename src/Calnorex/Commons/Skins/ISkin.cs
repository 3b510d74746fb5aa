/*
 * Skin with an id, type and parent that applies itself to a GameObject.
 */
using UnityEngine;

namespace Calnorex.Commons.Skins
{
	public interface ISkin
	{
		string Id { get; }

		string Type { get; }

		string Parent { get; }

		void Skin (GameObject go);
	}
}
