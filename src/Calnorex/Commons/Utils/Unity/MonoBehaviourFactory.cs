using System;
using UnityEngine;

namespace Calnorex.Commons.Utils.Unity
{
	/// <summary>
	/// Makes components that live on a game object of their own, named after their class.
	/// </summary>
	public static class MonoBehaviourFactory
	{
		/// <param name="persistent">The object is kept when another scene loads.</param>
		public static T Create<T>(bool persistent) where T : MonoBehaviour
		{
			return (T)Create(typeof(T), persistent);
		}

		public static Component Create(Type type, bool persistent)
		{
			GameObject gameObject = new GameObject(type.Name);
			if (persistent)
			{
				UnityEngine.Object.DontDestroyOnLoad(gameObject);
			}
			return gameObject.AddComponent(type);
		}
	}
}
