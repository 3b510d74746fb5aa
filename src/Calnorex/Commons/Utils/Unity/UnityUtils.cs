using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Calnorex.Commons.Unity;

namespace Calnorex.Commons.Utils.Unity
{
	/// <summary>
	/// Helpers over the object hierarchy. A path is a child name or "a/b/c"; it is looked up under
	/// the object first and then under each descendant, depth first.
	/// </summary>
	public static class UnityUtils
	{
		#region Finding

		/// <summary>
		/// The object at path under parent, or null.
		/// </summary>
		public static GameObject GetGameObjectByName(this GameObject parent, string path)
		{
			Transform found = FindTransform(parent.transform, path);
			return found == null ? null : found.gameObject;
		}

		/// <summary>
		/// The component T of the object at path under parent, or null.
		/// </summary>
		public static T GetComponentByName<T>(this GameObject parent, string path) where T : Component
		{
			Transform found = FindTransform(parent.transform, path);
			return found == null ? null : found.GetComponent<T>();
		}

		/// <summary>
		/// The first T on the object or under it, inactive objects included.
		/// </summary>
		public static T GetComponentInChildren<T>(GameObject parent) where T : Component
		{
			return parent.GetComponentInChildren<T>(true);
		}

		/// <summary>
		/// The first T on the object at path under parent or under that object, or null.
		/// </summary>
		public static T GetComponentInChildren<T>(GameObject parent, string path) where T : Component
		{
			GameObject found = GetGameObjectByName(parent, path);
			return found == null ? null : GetComponentInChildren<T>(found);
		}

		/// <summary>
		/// Every T on the object and under it, inactive objects included.
		/// </summary>
		public static T[] GetComponentsRecursive<T>(GameObject parent) where T : Component
		{
			return parent.GetComponentsInChildren<T>(true);
		}

		/// <summary>
		/// The first object under parent, depth first, whose name contains namePart, or null.
		/// </summary>
		public static GameObject FindGameObjectContaining(GameObject parent, string namePart)
		{
			foreach (Transform child in parent.transform)
			{
				if (child.name.Contains(namePart))
				{
					return child.gameObject;
				}
				GameObject found = FindGameObjectContaining(child.gameObject, namePart);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		private static Transform FindTransform(Transform parent, string path)
		{
			Transform found = parent.Find(path);
			if (found != null)
			{
				return found;
			}
			foreach (Transform child in parent)
			{
				found = FindTransform(child, path);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		#endregion

		#region Hierarchy

		/// <summary>
		/// Makes child a child of parent keeping its local position, rotation and scale.
		/// </summary>
		public static void AttachToParent(this Transform child, Transform parent)
		{
			Vector3 position = child.localPosition;
			Quaternion rotation = child.localRotation;
			Vector3 scale = child.localScale;
			child.parent = parent;
			child.localPosition = position;
			child.localRotation = rotation;
			child.localScale = scale;
		}

		/// <summary>
		/// Detaches and destroys every child, so that they are gone from the parent at once.
		/// </summary>
		public static void DestroyChildren(this Transform parent)
		{
			var children = new List<Transform>();
			foreach (Transform child in parent)
			{
				children.Add(child);
			}
			foreach (Transform child in children)
			{
				child.parent = null;
				Object.Destroy(child.gameObject);
			}
		}

		/// <summary>
		/// Activates or deactivates each direct child.
		/// </summary>
		public static void SetChildrenActive(this GameObject parent, bool active)
		{
			foreach (Transform child in parent.transform)
			{
				child.gameObject.SetActive(active);
			}
		}

		/// <summary>
		/// Puts the object and everything under it in the layer of that name.
		/// </summary>
		public static void SetLayerRecursively(this GameObject parent, string layerName)
		{
			int layer = LayerMask.NameToLayer(layerName);
			foreach (Transform child in parent.GetComponentsInChildren<Transform>(true))
			{
				child.gameObject.layer = layer;
			}
		}

		/// <summary>
		/// A world position in the local space of target.
		/// </summary>
		public static Vector3 GlobalToLocal(Transform target, Vector3 position)
		{
			return target.InverseTransformPoint(position);
		}

		#endregion

		#region Assets

		/// <summary>
		/// A new instance of the prefab at path.
		/// </summary>
		public static GameObject LoadPrefab(string path)
		{
			return Object.Instantiate(AssetsManager.LoadPrefab<GameObject>(path));
		}

		public static Texture2D LoadTexture(string path)
		{
			return AssetsManager.Load2<Texture2D>(path);
		}

		/// <summary>
		/// Moves every material under the object to the variant of its shader named with suffix,
		/// where such a shader exists, and gives back the materials it moved.
		/// </summary>
		public static List<Material> ChangeShaderVersionRecursively(this GameObject parent, string suffix)
		{
			List<Material> changed = new List<Material>();
			foreach (Renderer renderer in parent.GetComponentsInChildren<Renderer>(true))
			{
				foreach (Material material in renderer.materials)
				{
					Shader shader = Shader.Find(material.shader.name + suffix);
					if (shader != null)
					{
						material.shader = shader;
						changed.Add(material);
					}
				}
			}
			return changed;
		}

		/// <summary>
		/// Sets the texture at texturePath + extension as the main texture of every material under
		/// the object.
		/// </summary>
		public static void ChangeMaterialTextureRecursively(this GameObject parent, string texturePath, string extension)
		{
			Texture2D texture = LoadTexture(texturePath + extension);
			foreach (Renderer renderer in parent.GetComponentsInChildren<Renderer>(true))
			{
				foreach (Material material in renderer.materials)
				{
					material.mainTexture = texture;
				}
			}
		}

		#endregion

		#region Components

		/// <summary>
		/// Adds to target a component of the type of source with the values of its fields.
		/// </summary>
		public static T CopyComponent<T>(T source, GameObject target) where T : Component
		{
			var copy = (T)target.AddComponent(source.GetType());
			for (System.Type type = source.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component) && type != null; type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				{
					field.SetValue(copy, field.GetValue(source));
				}
			}
			return copy;
		}

		public static void CloneComponents<T>(T[] sources, GameObject target) where T : Component
		{
			foreach (T source in sources)
			{
				CopyComponent(source, target);
			}
		}

		public static void RemoveComponents<T>(GameObject target) where T : Component
		{
			foreach (T component in target.GetComponents<T>())
			{
				Object.Destroy(component);
			}
		}

		#endregion
	}
}
