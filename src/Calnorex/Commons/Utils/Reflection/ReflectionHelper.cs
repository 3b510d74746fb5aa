using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Calnorex.Commons.Utils.Reflection
{
	/// <summary>
	/// Finds the game's classes by the names the settings and task scripts give, and reads and
	/// writes members by name.
	/// </summary>
	public static class ReflectionHelper
	{
		private const BindingFlags AnyInstance = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

		private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		/// <summary>
		/// The type of that full name ("UnityEngine.Vector3") in any loaded assembly; failing that,
		/// the first type of that simple name. Null when there is none.
		/// </summary>
		public static Type GetCustomType(this string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			lock (types)
			{
				Type type;
				if (!types.TryGetValue(name, out type))
				{
					type = Type.GetType(name);
					Assembly[] assemblies = GameAssemblies();
					for (int i = 0; type == null && i < assemblies.Length; i++)
					{
						type = assemblies[i].GetType(name);
					}
					for (int i = 0; type == null && i < assemblies.Length; i++)
					{
						type = LoadableTypes(assemblies[i]).FirstOrDefault(t => t.Name == name);
					}
					types[name] = type;
				}
				return type;
			}
		}

		/// <summary>
		/// The assemblies loaded, with those the game's own refers to (the engine's, the
		/// plugins'), which the engine loads before any script runs.
		/// </summary>
		private static Assembly[] GameAssemblies()
		{
			foreach (AssemblyName reference in typeof(ReflectionHelper).Assembly.GetReferencedAssemblies())
			{
				Assembly.Load(reference);
			}
			return AppDomain.CurrentDomain.GetAssemblies();
		}

		private static IEnumerable<Type> LoadableTypes(Assembly assembly)
		{
			try
			{
				return assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				return e.Types.Where(t => t != null);
			}
		}

		public static object GetDefaultValue(Type type)
		{
			return type.IsValueType ? Activator.CreateInstance(type) : null;
		}

		public static T ConvertTo<T>(this string value)
		{
			return (T)ConvertToType(typeof(T), value);
		}

		/// <summary>
		/// Text to a value of the type: numbers in the invariant culture, enums by name (any case),
		/// and a struct such as Vector3 or Color from comma-separated numbers ("1,2.5,0"), through
		/// its constructor that takes that many floats.
		/// </summary>
		public static object ConvertToType(Type type, string value)
		{
			Type target = Nullable.GetUnderlyingType(type) ?? type;
			if (target == typeof(string) || target == typeof(object))
			{
				return value;
			}
			if (target.IsEnum)
			{
				return Enum.Parse(target, value.Trim(), true);
			}
			if (typeof(IConvertible).IsAssignableFrom(target))
			{
				return Convert.ChangeType(value.Trim(), target, CultureInfo.InvariantCulture);
			}
			string[] parts = value.Split(',');
			foreach (ConstructorInfo constructor in target.GetConstructors())
			{
				ParameterInfo[] parameters = constructor.GetParameters();
				if (parameters.Length == parts.Length && parameters.All(p => p.ParameterType == typeof(float)))
				{
					return constructor.Invoke(parts.Select(p => (object)float.Parse(p.Trim(), CultureInfo.InvariantCulture)).ToArray());
				}
			}
			throw new FormatException("Cannot convert \"" + value + "\" to " + type.Name);
		}

		/// <summary>
		/// The value of a property or field of that name, public or not.
		/// </summary>
		public static object GetProperty(object target, string name)
		{
			MemberInfo member = FindMember(target, name);
			return member is PropertyInfo ? ((PropertyInfo)member).GetValue(target, null) : ((FieldInfo)member).GetValue(target);
		}

		/// <summary>
		/// Sets a property or field of that name; text is converted to the member's type.
		/// </summary>
		public static void SetProperty(this object target, string name, object value)
		{
			MemberInfo member = FindMember(target, name);
			Type type = member is PropertyInfo ? ((PropertyInfo)member).PropertyType : ((FieldInfo)member).FieldType;
			if (value is string && type != typeof(string) && type != typeof(object))
			{
				value = ConvertToType(type, (string)value);
			}
			if (member is PropertyInfo)
			{
				((PropertyInfo)member).SetValue(target, value, null);
			}
			else
			{
				((FieldInfo)member).SetValue(target, value);
			}
		}

		/// <summary>
		/// A private method without parameters declared by the object's class or a base class, or
		/// null.
		/// </summary>
		public static MethodInfo FindPrivateEmptyMethod(object target, string name)
		{
			for (Type type = target.GetType(); type != null; type = type.BaseType)
			{
				MethodInfo method = type.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (method != null)
				{
					return method;
				}
			}
			return null;
		}

		private static MemberInfo FindMember(object target, string name)
		{
			for (Type type = target.GetType(); type != null; type = type.BaseType)
			{
				MemberInfo member = (MemberInfo)type.GetProperty(name, AnyInstance | BindingFlags.DeclaredOnly) ?? type.GetField(name, AnyInstance | BindingFlags.DeclaredOnly);
				if (member != null)
				{
					return member;
				}
			}
			throw new MissingMemberException(target.GetType().Name, name);
		}
	}
}
