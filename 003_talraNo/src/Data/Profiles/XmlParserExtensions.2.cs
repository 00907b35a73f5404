/*
 * Lenient readers for direct child elements that return defaults instead of throwing when an
 * element is missing.
 */
using System.Xml.Linq;

namespace _talraNo.Data.Profiles;

internal static class XmlParserExtensions
{
    public static string getString(this XElement element, string elementName)
    {
        return element.Element(elementName)?.Value ?? string.Empty;
    }

    public static bool getBool(this XElement element, string elementName, bool defaultValue = false)
    {
        var toBool = element.Element(elementName)?.Value;
        if (toBool == null)
        {
            return defaultValue;
        }

        // Any present value other than exactly "0" counts as true, including an empty element.
        return toBool != "0";
    }

    public static int GetInt(this XElement element, string elementName, int defaultValue = 0)
    {
        var intStr = element.Element(elementName)?.Value;
        if (intStr == null)
        {
            return defaultValue;
        }

        // Unparsable text such as "abc" falls back to the default, as a missing element does.
        return int.TryParse(intStr, out var intVal) ? intVal : defaultValue;
    }
}
