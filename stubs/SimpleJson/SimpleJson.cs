// Stand-in for SimpleJson (outside library, absent here): JSON text to and from objects through System.Text.Json.
using System;
using System.Text.Json;

namespace SimpleJson {
	public static class SimpleJson {
		static readonly JsonSerializerOptions options = new JsonSerializerOptions {
			IncludeFields = true,
			PropertyNameCaseInsensitive = true
		};

		public static string SerializeObject(object json) {
			return JsonSerializer.Serialize(json, json == null ? typeof(object) : json.GetType(), options);
		}

		public static T DeserializeObject<T>(string json) {
			return JsonSerializer.Deserialize<T>(json, options);
		}
	}
}
