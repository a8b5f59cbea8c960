// Stand-in for the MiniJSON script (namespace MiniJSON, the old Hashtable/ArrayList API); the parsing is Newtonsoft.Json's.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
	public class MiniJSON
	{
		// Objects decode to Hashtable, arrays to ArrayList, whole numbers to long; null when the text is no JSON.
		public static object jsonDecode(string json)
		{
			return Decode(json, true);
		}

		internal static object Decode(string json, bool hashtables)
		{
			if (string.IsNullOrEmpty(json))
			{
				return null;
			}
			try
			{
				JsonTextReader reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None };
				JToken token = JToken.ReadFrom(reader);
				return reader.Read() ? null : ToPlain(token, hashtables);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		private static object ToPlain(JToken token, bool hashtables)
		{
			if (token is JObject obj)
			{
				IDictionary dict = hashtables ? (IDictionary)new Hashtable() : new Dictionary<string, object>();
				foreach (JProperty p in obj.Properties())
				{
					dict[p.Name] = ToPlain(p.Value, hashtables);
				}
				return dict;
			}
			if (token is JArray array)
			{
				IList list = hashtables ? (IList)new ArrayList() : new List<object>();
				foreach (JToken item in array)
				{
					list.Add(ToPlain(item, hashtables));
				}
				return list;
			}
			return ((JValue)token).Value;
		}
	}
}
