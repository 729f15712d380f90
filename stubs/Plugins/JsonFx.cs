// Stand-in for JsonFx.Json 1.x (library not available here): its static calls handed on to Newtonsoft.Json, public fields only, loose value types.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace JsonFx.Json
{
	public static class JsonReader
	{
		public static T Deserialize<T>(string value)
		{
			return (T)Deserialize(value, typeof(T));
		}

		public static object Deserialize(string value, Type type)
		{
			return JsonConvert.DeserializeObject(value, type, JsonWriter.Settings);
		}
	}

	public static class JsonWriter
	{
		internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings {
			ContractResolver = new PublicFieldsResolver(),
			MissingMemberHandling = MissingMemberHandling.Ignore,
			NullValueHandling = NullValueHandling.Include,
			Converters = { new LooseValueConverter() }
		};

		public static string Serialize(object value)
		{
			return JsonConvert.SerializeObject(value, Settings);
		}
	}

	class PublicFieldsResolver : DefaultContractResolver
	{
		protected override List<MemberInfo> GetSerializableMembers(Type objectType)
		{
			// Only public instance fields are read and written here; JsonFx 1.x also maps public
			// properties, which this stub leaves out of the JSON.
			return new List<MemberInfo>(objectType.GetFields(BindingFlags.Public | BindingFlags.Instance));
		}
	}

	// Reads numbers, strings and bools into each other's fields ("5" into an int, 5 into a string); null leaves the default.
	class LooseValueConverter : JsonConverter
	{
		static readonly Type[] types = { typeof(string), typeof(bool), typeof(int), typeof(long), typeof(short), typeof(byte), typeof(float), typeof(double), typeof(decimal) };

		public override bool CanConvert(Type objectType)
		{
			return Array.IndexOf(types, objectType) >= 0;
		}

		public override bool CanWrite { get { return false; } }

		public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer)
		{
			throw new NotSupportedException();
		}

		public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type type, object existingValue, JsonSerializer serializer)
		{
			object empty = type == typeof(string) ? null : Activator.CreateInstance(type);
			if (reader.TokenType == JsonToken.StartObject || reader.TokenType == JsonToken.StartArray)
			{
				JToken token = JToken.ReadFrom(reader);
				return type == typeof(string) ? token.ToString(Formatting.None) : empty;
			}
			object value = reader.Value;
			if (value == null) return empty;
			if (type == typeof(string)) return value is bool ? ((bool)value ? "true" : "false") : Convert.ToString(value, CultureInfo.InvariantCulture);
			string text = value as string;
			if (text != null)
			{
				text = text.Trim();
				if (type == typeof(bool)) return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase);
				decimal number;
				if (!decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) return empty;
				value = number;
			}
			return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}
	}
}
