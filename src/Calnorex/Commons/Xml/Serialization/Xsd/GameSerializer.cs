using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace Calnorex.Commons.Xml.Serialization.Xsd
{
	/// <summary>
	/// Reads a settings document into its DTO. A DTO says how through attributes on its members:
	/// XmlRoot (root element name), XmlAttribute, XmlElement (one child, or every child of that
	/// name on a list), XmlArray with XmlArrayItem (a wrapper element and its items) and
	/// XmlAnyAttribute (every attribute that nothing else binds). Both the game's attributes
	/// (Calnorex.Commons.Xml.Attributes) and those of System.Xml.Serialization are read.
	/// Names are matched by local name only: the settings files spell one schema's namespace in
	/// several ways, so the namespace of an element is not checked. Children and attributes that
	/// no member binds are skipped.
	/// A document that is not well formed raises an XmlParseException; one that is well formed
	/// but does not fit the DTO (another root, a value of the wrong type, an abstract class to
	/// build) raises an XmlSerializeException.
	/// </summary>
	public static class GameSerializer
	{
		public const string NAMESPACE_VIEW = "http://www.calnorex.com/schema/game/view";

		public const string NAMESPACE_TASK = "http://www.calnorex.com/schema/game/task";

		public const string NAMESPACE_CHARACTER = "http://www.calnorex.com/schema/game/character";

		private static readonly string[] kinds = { "XmlRoot", "XmlElement", "XmlAttribute", "XmlArray", "XmlArrayItem", "XmlAnyAttribute" };

		private static readonly Dictionary<Type, TypeMap> maps = new Dictionary<Type, TypeMap>();

		public static T Deserialize<T>(string xml)
		{
			return (T)Deserialize(typeof(T), xml);
		}

		public static object Deserialize(Type type, string xml)
		{
			var reader = new XmlEntityReader(xml);
			XmlEntity root = reader.Read();
			string rootName = type.Name;
			foreach (Attribute attribute in type.GetCustomAttributes(true))
			{
				if (Kind(attribute) == "XmlRoot" && Get<string>(attribute, "ElementName") != null)
				{
					rootName = Get<string>(attribute, "ElementName");
				}
			}
			if (root.Name != rootName)
			{
				throw Fail(root, "the root element is <" + root.Name + ">, not <" + rootName + ">");
			}
			object result = ReadObject(reader, root, type);
			reader.Read();
			return result;
		}

		#region Reading

		private static object ReadObject(XmlEntityReader reader, XmlEntity element, Type type)
		{
			if (IsSimple(type))
			{
				return Convert(ReadText(reader), type, element, element.Name);
			}
			if (type.IsAbstract || type.IsInterface)
			{
				throw Fail(element, "<" + element.Name + "> would need an instance of the abstract " + type.Name);
			}
			object obj = Activator.CreateInstance(type, true);
			TypeMap map = GetMap(type);
			List<XmlAttribute> others = null;
			foreach (XmlAttribute attribute in element.Attributes)
			{
				Binding binding;
				if (map.Attributes.TryGetValue(attribute.Name, out binding))
				{
					binding.Set(obj, Convert(attribute.Value, binding.ValueType, element, attribute.Name));
				}
				else if (map.AnyAttribute != null)
				{
					others = others ?? new List<XmlAttribute>();
					others.Add(attribute);
				}
			}
			if (others != null)
			{
				IList list = map.AnyAttribute.GetList(obj);
				foreach (XmlAttribute attribute in others)
				{
					list.Add(attribute);
				}
			}
			for (XmlEntity child = reader.Read(); child.Type != XmlEntityType.EndElement; child = reader.Read())
			{
				List<Binding> bindings;
				if (child.Type != XmlEntityType.Element)
				{
					continue;
				}
				if (!map.Elements.TryGetValue(child.Name, out bindings))
				{
					Skip(reader);
					continue;
				}
				Binding binding = bindings[0];
				if (binding.IsArray)
				{
					ReadItems(reader, bindings, obj);
				}
				else if (binding.IsList)
				{
					binding.GetList(obj).Add(ReadObject(reader, child, binding.ItemType));
				}
				else
				{
					binding.Set(obj, ReadObject(reader, child, binding.ItemType));
				}
			}
			return obj;
		}

		/// <summary>
		/// Reads the items of a wrapper element. Several lists may share one wrapper, each taking
		/// the items of its own name; each gets a list, empty when none of its items is there.
		/// </summary>
		private static void ReadItems(XmlEntityReader reader, List<Binding> bindings, object obj)
		{
			foreach (Binding binding in bindings)
			{
				binding.GetList(obj);
			}
			for (XmlEntity item = reader.Read(); item.Type != XmlEntityType.EndElement; item = reader.Read())
			{
				if (item.Type != XmlEntityType.Element)
				{
					continue;
				}
				Binding binding = bindings.Find(b => b.ItemName == null || b.ItemName == item.Name);
				if (binding != null)
				{
					binding.GetList(obj).Add(ReadObject(reader, item, binding.ItemType));
				}
				else
				{
					Skip(reader);
				}
			}
		}

		private static string ReadText(XmlEntityReader reader)
		{
			string text = string.Empty;
			for (XmlEntity entity = reader.Read(); entity.Type != XmlEntityType.EndElement; entity = reader.Read())
			{
				if (entity.Type == XmlEntityType.Text)
				{
					text += entity.Value;
				}
				else
				{
					Skip(reader);
				}
			}
			return text;
		}

		/// <summary>
		/// Skips the rest of the element whose start was just read.
		/// </summary>
		private static void Skip(XmlEntityReader reader)
		{
			for (int depth = 1; depth > 0; )
			{
				XmlEntityType type = reader.Read().Type;
				depth += type == XmlEntityType.Element ? 1 : type == XmlEntityType.EndElement ? -1 : 0;
			}
		}

		private static bool IsSimple(Type type)
		{
			type = Nullable.GetUnderlyingType(type) ?? type;
			return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal);
		}

		/// <summary>
		/// Numbers are read in the invariant culture; a bool is true, false, 1 or 0; an empty
		/// value gives null for a nullable type.
		/// </summary>
		private static object Convert(string value, Type type, XmlEntity at, string name)
		{
			Type target = Nullable.GetUnderlyingType(type) ?? type;
			if (target == typeof(string) || target == typeof(object))
			{
				return value;
			}
			string trimmed = value.Trim();
			if (trimmed.Length == 0 && target != type)
			{
				return null;
			}
			try
			{
				if (target == typeof(bool))
				{
					switch (trimmed.ToLowerInvariant())
					{
						case "true": case "1": return true;
						case "false": case "0": return false;
					}
					throw new FormatException();
				}
				if (target.IsEnum)
				{
					return Enum.Parse(target, trimmed, true);
				}
				return System.Convert.ChangeType(trimmed, target, CultureInfo.InvariantCulture);
			}
			catch (Exception e)
			{
				if (e is FormatException || e is OverflowException || e is ArgumentException || e is InvalidCastException)
				{
					throw Fail(at, "\"" + value + "\" in " + name + " is not a " + target.Name);
				}
				throw;
			}
		}

		private static XmlSerializeException Fail(XmlEntity at, string message)
		{
			return new XmlSerializeException(string.Format("{0} at ({1},{2})", message, at.Line, at.Column));
		}

		#endregion

		#region Bindings

		/// <summary>
		/// The members of one DTO class, by the local name of the attribute or element they bind.
		/// </summary>
		private class TypeMap
		{
			public readonly Dictionary<string, Binding> Attributes = new Dictionary<string, Binding>();
			public readonly Dictionary<string, List<Binding>> Elements = new Dictionary<string, List<Binding>>();
			public Binding AnyAttribute;
		}

		private class Binding
		{
			public MemberInfo Member;
			public Type ValueType;
			public Type ItemType;
			public string ItemName;
			public bool IsList;
			public bool IsArray;

			public void Set(object obj, object value)
			{
				if (Member is FieldInfo)
				{
					((FieldInfo)Member).SetValue(obj, value);
				}
				else
				{
					((PropertyInfo)Member).SetValue(obj, value, null);
				}
			}

			/// <summary>
			/// The list already in the member (one its constructor made), or a new one set there.
			/// </summary>
			public IList GetList(object obj)
			{
				object list = Member is FieldInfo ? ((FieldInfo)Member).GetValue(obj) : ((PropertyInfo)Member).GetValue(obj, null);
				if (list == null)
				{
					list = Activator.CreateInstance(ValueType.IsInterface ? typeof(List<>).MakeGenericType(ItemType) : ValueType);
					Set(obj, list);
				}
				return (IList)list;
			}
		}

		private static TypeMap GetMap(Type type)
		{
			lock (maps)
			{
				TypeMap map;
				if (!maps.TryGetValue(type, out map))
				{
					map = CreateMap(type);
					maps[type] = map;
				}
				return map;
			}
		}

		private static TypeMap CreateMap(Type type)
		{
			var map = new TypeMap();
			const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;
			// The class's own members come first, so they win over a base member of the same name.
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (MemberInfo member in t.GetMembers(flags))
				{
					if (member is FieldInfo || member is PropertyInfo && ((PropertyInfo)member).GetIndexParameters().Length == 0)
					{
						AddBinding(map, member);
					}
				}
			}
			return map;
		}

		private static void AddBinding(TypeMap map, MemberInfo member)
		{
			Type valueType = member is FieldInfo ? ((FieldInfo)member).FieldType : ((PropertyInfo)member).PropertyType;
			Type listItem = ListItemType(valueType);
			Attribute arrayItem = null;
			foreach (Attribute attribute in Attribute.GetCustomAttributes(member, true))
			{
				if (Kind(attribute) == "XmlArrayItem")
				{
					arrayItem = attribute;
				}
			}
			foreach (Attribute attribute in Attribute.GetCustomAttributes(member, true))
			{
				var binding = new Binding { Member = member, ValueType = valueType, ItemType = valueType };
				Type declared = Get<Type>(attribute, "Type");
				switch (Kind(attribute))
				{
					case "XmlAttribute":
						string attributeName = Get<string>(attribute, "AttributeName") ?? member.Name;
						if (!map.Attributes.ContainsKey(attributeName))
						{
							map.Attributes.Add(attributeName, binding);
						}
						break;
					case "XmlElement":
						binding.IsList = listItem != null;
						binding.ItemType = listItem ?? valueType;
						if (declared != null && binding.ItemType.IsAssignableFrom(declared))
						{
							binding.ItemType = declared;
						}
						Add(map.Elements, Get<string>(attribute, "ElementName") ?? member.Name, binding);
						break;
					case "XmlArray":
						binding.IsArray = true;
						binding.ItemType = listItem ?? typeof(object);
						binding.ItemName = arrayItem != null ? Get<string>(arrayItem, "ElementName") : null;
						Add(map.Elements, Get<string>(attribute, "ElementName") ?? member.Name, binding);
						break;
					case "XmlAnyAttribute":
						binding.ItemType = typeof(XmlAttribute);
						map.AnyAttribute = map.AnyAttribute ?? binding;
						break;
				}
			}
		}

		/// <summary>
		/// Several array members may name one wrapper; an element name is bound once otherwise.
		/// </summary>
		private static void Add(Dictionary<string, List<Binding>> bindings, string name, Binding binding)
		{
			List<Binding> named;
			if (!bindings.TryGetValue(name, out named))
			{
				bindings.Add(name, new List<Binding> { binding });
			}
			else if (binding.IsArray && named[0].IsArray)
			{
				named.Add(binding);
			}
		}

		private static Type ListItemType(Type type)
		{
			if (type.IsGenericType && typeof(IList).IsAssignableFrom(type) || type.IsInterface && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IList<>))
			{
				return type.GetGenericArguments()[0];
			}
			return null;
		}

		/// <summary>
		/// The kind of a serialization attribute, the same for the game's XmlElement and for
		/// System.Xml.Serialization's XmlElementAttribute: "XmlElement".
		/// </summary>
		private static string Kind(Attribute attribute)
		{
			string name = attribute.GetType().Name;
			return Array.IndexOf(kinds, name) < 0 && name.EndsWith("Attribute") ? name.Substring(0, name.Length - "Attribute".Length) : name;
		}

		private static T Get<T>(Attribute attribute, string property) where T : class
		{
			PropertyInfo info = attribute.GetType().GetProperty(property);
			return info == null ? null : info.GetValue(attribute, null) as T;
		}

		#endregion
	}
}
