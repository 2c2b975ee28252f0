using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;
using UnityEngine;

namespace Drasavo.MrGun.Utils
{
	public class Utility
	{
		/// <summary>
		/// Turns each character with a mask drawn from the key and its position, so one call encodes
		/// and a second call with the same key decodes. Masks stay below 32, so a character never
		/// leaves its block of 32: ASCII stays ASCII and no character becomes a surrogate.
		/// </summary>
		public static string Encrypt(string text, int key)
		{
			if (string.IsNullOrEmpty(text))
				return text;
			StringBuilder result = new StringBuilder(text.Length);
			for (int i = 0; i < text.Length; i++)
			{
				int mask = ((key >> ((i % 4) * 8)) + i * 7) & 0x1F;
				result.Append((char)(text[i] ^ (mask == 0 ? 0x15 : mask)));
			}
			return result.ToString();
		}

		public static bool InternetAvailable()
		{
			return Application.internetReachability != NetworkReachability.NotReachable;
		}

		/// <summary>
		/// A JSON object becomes a Dictionary&lt;string, object&gt;, an array a List&lt;object&gt;,
		/// and strings, numbers and booleans their plain values.
		/// </summary>
		public static object ParseJSON(string json)
		{
			using (JsonDocument document = JsonDocument.Parse(json))
			{
				return ToObject(document.RootElement);
			}
		}

		static object ToObject(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					return element.EnumerateObject().ToDictionary(p => p.Name, p => ToObject(p.Value));
				case JsonValueKind.Array:
					return element.EnumerateArray().Select(ToObject).ToList();
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					return element.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}

		public static string ToJSON(object value)
		{
			return JsonSerializer.Serialize(value);
		}

		/// <summary>
		/// Reads a server config value of the form "Key:Value,Key:Value" into its pairs; a value
		/// keeps any colons after the first.
		/// </summary>
		public static Dictionary<string, string> CustomStringtoDictionary(string text)
		{
			Dictionary<string, string> pairs = new Dictionary<string, string>();
			foreach (string pair in text.Split(','))
			{
				int colon = pair.IndexOf(':');
				if (colon > 0)
				{
					pairs[pair.Substring(0, colon).Trim()] = pair.Substring(colon + 1).Trim();
				}
			}
			return pairs;
		}
	}

	public static class StringExtensions
	{
		public static int toInt(this string text)
		{
			return int.Parse(text.Trim());
		}

		/// <summary>
		/// Reads "x|y|z" (a [GUNS] cell, which cannot hold commas).
		/// </summary>
		public static Vector3 ToVector3(this string text)
		{
			string[] parts = text.Trim().Split('|');
			return new Vector3(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture), float.Parse(parts[2], CultureInfo.InvariantCulture));
		}
	}
}
