/*
 * Try-style property lookup on a JsonObject.
 */
using System.Text.Json.Nodes;

namespace Fenlario.NET.Sdk.DeviceConnector.Protocol.Serializer;

internal static class JsonObjectExtensions
{
	/// <summary>
	/// A key that is present with a JSON null still returns true, with a null node.
	/// </summary>
	public static bool TryGetValue(this JsonObject jsonObject, string key, out JsonNode node)
	{
		if (!jsonObject.ContainsKey(key))
		{
			node = null;
			return false;
		}
		node = jsonObject[key];
		return true;
	}
}
