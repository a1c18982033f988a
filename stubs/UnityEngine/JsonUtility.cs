// Stand-in for UnityEngine.JsonUtility (Unity engine): JSON of public and [SerializeField] fields by Unity's serializer rules, carried out by Newtonsoft.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	/// <summary>
	/// Unity's rules: only fields (no properties) that are public or marked [SerializeField], not
	/// static, readonly or [NonSerialized]; field types are primitives, enums, strings, [Serializable]
	/// non-generic classes and structs (Unity's value types included), and one-level arrays and
	/// List&lt;T&gt; of those. Other fields (dictionaries, delegates, object references) are skipped.
	/// Base-class fields come first. Null strings, arrays, lists and nested objects are written as
	/// "", [], [] and a default object, and are filled the same way after reading, since the serializer
	/// never leaves them null. The root object needs no [Serializable] and no parameterless
	/// constructor.
	/// </summary>
	public static class JsonUtility
	{
		public static string ToJson(object obj)
		{
			return ToJson(obj, false);
		}

		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null)
			{
				return string.Empty;
			}
			if (!UnityJsonRules.IsObjectType(obj.GetType()))
			{
				return "{}";
			}
			UnityJsonRules.ResetWriteDepth();
			var builder = new StringWriter(CultureInfo.InvariantCulture);
			using (var writer = new JsonTextWriter(builder))
			{
				writer.Formatting = prettyPrint ? Formatting.Indented : Formatting.None;
				writer.Indentation = 4;
				UnityJsonRules.CreateSerializer().Serialize(writer, obj);
			}
			return builder.ToString();
		}

		public static T FromJson<T>(string json)
		{
			object result = FromJson(json, typeof(T));
			return result == null ? default(T) : (T)result;
		}

		/// <summary>Reads the JSON into the fields of an existing object (a component or asset too).</summary>
		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			if (string.IsNullOrEmpty(json))
			{
				return;
			}
			using (var reader = new JsonTextReader(new StringReader(json)))
			{
				UnityJsonRules.CreateSerializer().Populate(reader, objectToOverwrite);
			}
		}

		/// <summary>A new object of the type read from the JSON; null for a null or empty string.</summary>
		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json))
			{
				return null;
			}
			if (type == null)
			{
				throw new ArgumentNullException("type");
			}
			if (type.IsAbstract || typeof(Object).IsAssignableFrom(type))
			{
				throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
			}
			try
			{
				using (var reader = new JsonTextReader(new StringReader(json)))
				{
					reader.DateParseHandling = DateParseHandling.None;
					object result = UnityJsonRules.CreateSerializer().Deserialize(reader, type);
					return result ?? UnityJsonRules.CreateInstance(type);
				}
			}
			catch (JsonReaderException exception)
			{
				throw new ArgumentException("JSON parse error: " + exception.Message, exception);
			}
		}
	}

	/// <summary>The field rules and the Newtonsoft contract resolver that applies them.</summary>
	internal sealed class UnityJsonRules : DefaultContractResolver
	{
		private const int MaxDepth = 10;

		private static readonly UnityJsonRules s_Instance = new UnityJsonRules();

		[ThreadStatic] private static int s_WriteDepth;

		private UnityJsonRules()
		{
			IgnoreSerializableAttribute = true;
			IgnoreSerializableInterface = true;
			IgnoreShouldSerializeMembers = true;
			IgnoreIsSpecifiedMembers = true;
		}

		public static JsonSerializer CreateSerializer()
		{
			return JsonSerializer.Create(new JsonSerializerSettings
			{
				ContractResolver = s_Instance,
				ObjectCreationHandling = ObjectCreationHandling.Replace,
				ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
				MissingMemberHandling = MissingMemberHandling.Ignore,
				TypeNameHandling = TypeNameHandling.None,
				DateParseHandling = DateParseHandling.None,
				Culture = CultureInfo.InvariantCulture
			});
		}

		public static void ResetWriteDepth()
		{
			s_WriteDepth = 0;
		}

		/// <summary>Root types JSON can stand for: classes and structs, not primitives or collections.</summary>
		public static bool IsObjectType(Type type)
		{
			return !type.IsPrimitive && !type.IsEnum && type != typeof(string) && !type.IsArray && !IsList(type)
				&& !typeof(Delegate).IsAssignableFrom(type) && type != typeof(decimal);
		}

		public static object CreateInstance(Type type)
		{
			if (type.IsValueType)
			{
				return Activator.CreateInstance(type);
			}
			ConstructorInfo constructor = type.GetConstructor(
				BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (constructor != null)
			{
				return constructor.Invoke(null);
			}
			return FormatterServices.GetUninitializedObject(type);
		}

		protected override JsonContract CreateContract(Type objectType)
		{
			if (!IsObjectType(objectType) || Nullable.GetUnderlyingType(objectType) != null)
			{
				return base.CreateContract(objectType);
			}
			JsonObjectContract contract = CreateObjectContract(objectType);
			contract.DefaultCreator = () => CreateInstance(objectType);
			contract.DefaultCreatorNonPublic = false;
			contract.OnSerializingCallbacks.Add((o, context) => s_WriteDepth++);
			contract.OnSerializedCallbacks.Add((o, context) => s_WriteDepth--);
			contract.OnDeserializedCallbacks.Add((o, context) => FillNulls(o, 0));
			return contract;
		}

		protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
		{
			var properties = new List<JsonProperty>();
			foreach (FieldInfo field in SerializedFields(type))
			{
				JsonProperty property = CreateProperty(field, memberSerialization);
				property.PropertyName = field.Name;
				property.Readable = true;
				property.Writable = true;
				property.Ignored = false;
				property.ValueProvider = new FieldValueProvider(field);
				if (field.FieldType.IsArray || IsList(field.FieldType))
				{
					property.Converter = new SequenceConverter(field.FieldType);
				}
				properties.Add(property);
			}
			return properties;
		}

		/// <summary>The fields Unity serializes, base-class fields first.</summary>
		public static List<FieldInfo> SerializedFields(Type type)
		{
			var chain = new List<Type>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
			{
				// Engine base classes (MonoBehaviour, ScriptableObject, ...) hold no serialized data here.
				if (t.Assembly == typeof(UnityJsonRules).Assembly && typeof(Object).IsAssignableFrom(t))
				{
					break;
				}
				chain.Insert(0, t);
			}
			var fields = new List<FieldInfo>();
			foreach (Type t in chain)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (IsSerializedField(field))
					{
						fields.Add(field);
					}
				}
			}
			return fields;
		}

		private static bool IsSerializedField(FieldInfo field)
		{
			if (field.IsStatic || field.IsInitOnly || field.IsLiteral || field.IsNotSerialized)
			{
				return false;
			}
			if (!field.IsPublic && !HasSerializeField(field))
			{
				return false;
			}
			return IsSerializableFieldType(field.FieldType);
		}

		private static bool HasSerializeField(FieldInfo field)
		{
			foreach (object attribute in field.GetCustomAttributes(true))
			{
				if (attribute.GetType().FullName == "UnityEngine.SerializeField")
				{
					return true;
				}
			}
			return false;
		}

		private static bool IsSerializableFieldType(Type type)
		{
			if (type.IsArray)
			{
				return type.GetArrayRank() == 1 && IsSerializableElement(type.GetElementType());
			}
			if (IsList(type))
			{
				return IsSerializableElement(type.GetGenericArguments()[0]);
			}
			return IsSerializableElement(type);
		}

		private static bool IsSerializableElement(Type type)
		{
			if (type.IsPrimitive)
			{
				return type != typeof(IntPtr) && type != typeof(UIntPtr);
			}
			if (type == typeof(string) || type.IsEnum)
			{
				return true;
			}
			if (type.IsArray || IsList(type) || type.IsAbstract || type.IsInterface || type.IsGenericType || type.IsPointer)
			{
				return false;
			}
			if (typeof(Object).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type) || IsUnityEvent(type))
			{
				return false;
			}
			if (type.Namespace != null && (type.Namespace == "System" || type.Namespace.StartsWith("System.", StringComparison.Ordinal)))
			{
				return false;
			}
			return (type.Attributes & TypeAttributes.Serializable) != 0;
		}

		private static bool IsUnityEvent(Type type)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				if (t.FullName == "UnityEngine.Events.UnityEventBase")
				{
					return true;
				}
			}
			return false;
		}

		private static bool IsList(Type type)
		{
			return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
		}

		/// <summary>The value Unity's serializer puts where a field holds null: "", [], or a default object.</summary>
		private static object DefaultFor(Type type, int depth)
		{
			if (type == typeof(string))
			{
				return string.Empty;
			}
			if (type.IsArray)
			{
				return Array.CreateInstance(type.GetElementType(), 0);
			}
			if (IsList(type))
			{
				return Activator.CreateInstance(type);
			}
			if (!type.IsValueType && depth < MaxDepth)
			{
				object value = CreateInstance(type);
				FillNulls(value, depth + 1);
				return value;
			}
			return null;
		}

		/// <summary>Replaces nulls in an object's serialized fields, and in the objects those hold.</summary>
		private static void FillNulls(object target, int depth)
		{
			if (target == null || depth >= MaxDepth)
			{
				return;
			}
			foreach (FieldInfo field in SerializedFields(target.GetType()))
			{
				if (field.FieldType.IsValueType)
				{
					continue;
				}
				if (field.GetValue(target) == null)
				{
					field.SetValue(target, DefaultFor(field.FieldType, depth));
				}
			}
		}

		/// <summary>Arrays and lists: null items are written and read back as Unity's defaults.</summary>
		private sealed class SequenceConverter : JsonConverter
		{
			private readonly Type m_Type;
			private readonly Type m_ElementType;

			public SequenceConverter(Type type)
			{
				m_Type = type;
				m_ElementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
			}

			public override bool CanConvert(Type objectType)
			{
				return objectType == m_Type;
			}

			public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
			{
				writer.WriteStartArray();
				foreach (object item in (IEnumerable)value)
				{
					object written = item ?? DefaultFor(m_ElementType, s_WriteDepth);
					if (written == null)
					{
						writer.WriteNull();
					}
					else
					{
						serializer.Serialize(writer, written, m_ElementType);
					}
				}
				writer.WriteEndArray();
			}

			public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
			{
				Type listType = typeof(List<>).MakeGenericType(m_ElementType);
				var items = reader.TokenType == JsonToken.Null
					? (IList)Activator.CreateInstance(listType)
					: (IList)serializer.Deserialize(reader, listType);
				for (int i = 0; i < items.Count; i++)
				{
					if (items[i] == null)
					{
						items[i] = DefaultFor(m_ElementType, 0);
					}
				}
				if (!m_Type.IsArray)
				{
					return items;
				}
				Array array = Array.CreateInstance(m_ElementType, items.Count);
				items.CopyTo(array, 0);
				return array;
			}
		}

		/// <summary>Reads and writes a field by reflection (boxed structs included); writes nulls as Unity would.</summary>
		private sealed class FieldValueProvider : IValueProvider
		{
			private readonly FieldInfo m_Field;

			public FieldValueProvider(FieldInfo field)
			{
				m_Field = field;
			}

			public object GetValue(object target)
			{
				object value = m_Field.GetValue(target);
				if (value == null && s_WriteDepth < MaxDepth)
				{
					value = DefaultFor(m_Field.FieldType, s_WriteDepth);
				}
				return value;
			}

			public void SetValue(object target, object value)
			{
				m_Field.SetValue(target, value);
			}
		}
	}
}
