// Replacement for LitJson's JsonMapper, handing on to Newtonsoft.Json. Values read into object come as
// LitJson gives them (string, bool, int, or long when larger, double) and, as BuildInfo reads its
// configuration, a JSON array as a List<object> and an object as a Dictionary<string, object>: the served
// LitJson package cannot read an array or an object into an object-typed value, so it does not fit here.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LitJson
{
	public static class JsonMapper
	{
		private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			DateParseHandling = DateParseHandling.None,
			Converters = { new PlainValueConverter() }
		};

		public static T ToObject<T>(string json)
		{
			return JsonConvert.DeserializeObject<T>(json, settings);
		}

		private class PlainValueConverter : JsonConverter
		{
			public override bool CanConvert(Type objectType)
			{
				return objectType == typeof(object);
			}

			public override bool CanWrite
			{
				get { return false; }
			}

			public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
			{
				return ToPlain(JToken.Load(reader));
			}

			public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
			{
				throw new NotSupportedException();
			}

			private static object ToPlain(JToken token)
			{
				switch (token.Type)
				{
					case JTokenType.Object:
						var dict = new Dictionary<string, object>();
						foreach (var property in (JObject)token)
						{
							dict[property.Key] = ToPlain(property.Value);
						}
						return dict;
					case JTokenType.Array:
						var list = new List<object>();
						foreach (var item in (JArray)token)
						{
							list.Add(ToPlain(item));
						}
						return list;
					case JTokenType.Integer:
						long l = token.Value<long>();
						return l >= int.MinValue && l <= int.MaxValue ? (object)(int)l : l;
					case JTokenType.Float:
						return token.Value<double>();
					case JTokenType.Boolean:
						return token.Value<bool>();
					case JTokenType.Null:
						return null;
					default:
						return token.ToString();
				}
			}
		}
	}
}
