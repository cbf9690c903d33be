// Stands in for Full Inspector's FullSerializerSerializer and SerializationHelpers: objects to JSON and back by reflection (public or [SerializeField] fields and auto-properties, not [NonSerialized]/[NotSerialized]), parsed with the JSONObject stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace FullInspector
{
	public static class SerializationHelpers
	{
		public static string SerializeToContent<T, TSerializer>(T value) where TSerializer : FullSerializerSerializer, new()
		{
			return new TSerializer().Serialize(value);
		}

		public static T DeserializeFromContent<T, TSerializer>(string content) where TSerializer : FullSerializerSerializer, new()
		{
			return (T)new TSerializer().Deserialize(typeof(T), content);
		}
	}

	public class FullSerializerSerializer
	{
		private static readonly CultureInfo inv = CultureInfo.InvariantCulture;

		public string Serialize(object value)
		{
			var sb = new StringBuilder();
			Write(sb, value);
			return sb.ToString();
		}

		public object Deserialize(Type type, string content)
		{
			return Read(new JSONObject(content), type);
		}

		private static IEnumerable<MemberInfo> Members(Type type)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			foreach (var field in type.GetFields(flags))
			{
				if ((field.IsPublic || field.IsDefined(typeof(UnityEngine.SerializeField), true)) && !field.IsDefined(typeof(NonSerializedAttribute), true) && !field.IsDefined(typeof(NotSerializedAttribute), true))
				{
					yield return field;
				}
			}
			foreach (var property in type.GetProperties(flags))
			{
				if (property.GetMethod != null && property.GetMethod.IsPublic && property.SetMethod != null && property.GetIndexParameters().Length == 0
					&& type.GetField("<" + property.Name + ">k__BackingField", flags) != null && !property.IsDefined(typeof(NotSerializedAttribute), true))
				{
					yield return property;
				}
			}
		}

		private static void Write(StringBuilder sb, object value)
		{
			if (value is SecureInt)
			{
				value = (int)(SecureInt)value;
			}
			else if (value is SecureFloat)
			{
				value = (float)(SecureFloat)value;
			}
			else if (value is SecureString)
			{
				value = (string)(SecureString)value;
			}
			else if (value is DateTime)
			{
				value = ((DateTime)value).ToString("o", inv);
			}
			else if (value is Enum)
			{
				value = value.ToString();
			}

			if (value == null)
			{
				sb.Append("null");
			}
			else if (value is string)
			{
				Quote(sb, (string)value);
			}
			else if (value is bool)
			{
				sb.Append((bool)value ? "true" : "false");
			}
			else if (value is float || value is double)
			{
				sb.Append(((IFormattable)value).ToString("R", inv));
			}
			else if (value.GetType().IsPrimitive || value is decimal)
			{
				sb.Append(Convert.ToString(value, inv));
			}
			else if (value is IDictionary)
			{
				sb.Append('{');
				foreach (DictionaryEntry entry in (IDictionary)value)
				{
					Quote(sb.Append(sb[sb.Length - 1] == '{' ? "" : ","), Convert.ToString(entry.Key, inv));
					Write(sb.Append(':'), entry.Value);
				}
				sb.Append('}');
			}
			else if (value is IEnumerable)
			{
				sb.Append('[');
				foreach (var item in (IEnumerable)value)
				{
					Write(sb.Append(sb[sb.Length - 1] == '[' ? "" : ","), item);
				}
				sb.Append(']');
			}
			else
			{
				// Objects are written as plain maps of their members. Full Serializer adds a
				// "$type" entry when a value's runtime type differs from its declared one, and
				// "$id"/"$ref" entries for an object reached more than once; neither is written
				// here. So Read builds each object from the declared type, and an object shared by
				// two members comes back as two separate copies.
				sb.Append('{');
				foreach (var member in Members(value.GetType()))
				{
					Quote(sb.Append(sb[sb.Length - 1] == '{' ? "" : ","), member.Name);
					var field = member as FieldInfo;
					Write(sb.Append(':'), field != null ? field.GetValue(value) : ((PropertyInfo)member).GetValue(value));
				}
				sb.Append('}');
			}
		}

		private static void Quote(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s)
			{
				if (c == '"' || c == '\\')
				{
					sb.Append('\\').Append(c);
				}
				else if (c < ' ')
				{
					sb.Append("\\u").Append(((int)c).ToString("x4"));
				}
				else
				{
					sb.Append(c);
				}
			}
			sb.Append('"');
		}

		private static object Read(JSONObject json, Type type)
		{
			if (json.type == JSONObject.Type.NULL)
			{
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			}
			type = Nullable.GetUnderlyingType(type) ?? type;
			if (type == typeof(string) || type == typeof(SecureString))
			{
				return type == typeof(string) ? (object)json.str : (SecureString)json.str;
			}
			if (type == typeof(SecureInt))
			{
				return (SecureInt)(int)json.i;
			}
			if (type == typeof(SecureFloat))
			{
				return (SecureFloat)(float)json.n;
			}
			if (type == typeof(DateTime))
			{
				return DateTime.Parse(json.str, inv, DateTimeStyles.RoundtripKind);
			}
			if (type.IsEnum)
			{
				return Enum.Parse(type, json.str);
			}
			if (type == typeof(bool))
			{
				return json.b;
			}
			if (type == typeof(float) || type == typeof(double) || type == typeof(decimal))
			{
				return Convert.ChangeType(json.n, type, inv);
			}
			if (type.IsPrimitive)
			{
				return Convert.ChangeType(json.i, type, inv);
			}
			if (type.IsArray)
			{
				var array = Array.CreateInstance(type.GetElementType(), json.list.Count);
				for (int i = 0; i < array.Length; i++)
				{
					array.SetValue(Read(json.list[i], type.GetElementType()), i);
				}
				return array;
			}
			object result = Activator.CreateInstance(type, true);
			if (result is IDictionary)
			{
				var args = type.GetGenericArguments();
				for (int i = 0; i < json.keys.Count; i++)
				{
					object key = args[0].IsEnum ? Enum.Parse(args[0], json.keys[i]) : Convert.ChangeType(json.keys[i], args[0], inv);
					((IDictionary)result)[key] = Read(json.list[i], args[1]);
				}
			}
			else if (result is IList)
			{
				foreach (var item in json.list)
				{
					((IList)result).Add(Read(item, type.GetGenericArguments()[0]));
				}
			}
			else
			{
				foreach (var member in Members(type))
				{
					var value = json[member.Name];
					if (value == null)
					{
						continue;
					}
					var field = member as FieldInfo;
					if (field != null)
					{
						field.SetValue(result, Read(value, field.FieldType));
					}
					else
					{
						((PropertyInfo)member).SetValue(result, Read(value, ((PropertyInfo)member).PropertyType));
					}
				}
			}
			return result;
		}
	}
}
