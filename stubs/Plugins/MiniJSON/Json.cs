// Replacement for MiniJSON's Json, handing on to Newtonsoft.Json: objects become Dictionary<string, object>,
// arrays List<object>, whole numbers long, other numbers double, as MiniJSON gives them.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null)
			{
				return null;
			}
			try
			{
				return ToPlain(JToken.ReadFrom(new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None }));
			}
			catch (JsonReaderException)
			{
				return null;
			}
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
					return token.Value<long>();
				// A number like 1e5, with an exponent but no '.', comes out here as the double
				// 100000, while MiniJSON picks long whenever there is no '.' and gives the long 0.
				case JTokenType.Float:
					return token.Value<double>();
				case JTokenType.Null:
					return null;
				case JTokenType.Boolean:
					return token.Value<bool>();
				default:
					return token.ToString();
			}
		}
	}
}
