/*
 * Extension helpers that read the text of a direct child element of an XElement, returning a
 * default when the child is absent.
 */
using System.Xml.Linq;

namespace _talraNo.Data.Profiles;

internal static class XmlParserExtensions
{
    public static string GetString(this XElement element, string elementName)
    {
        return element.Element(elementName)?.Value ?? string.Empty;
    }
    
    public static bool GetBool(this XElement element, string elementName, bool defaultValue = false)
    {
        string? possibleValue = element.Element(elementName)?.Value;

        if (possibleValue == null)
        {
            return defaultValue;
        }

        // Any present value other than exactly "0" counts as true, including "" or "false".
        return possibleValue != "0";
    }
    
    public static int GetInt(this XElement element, string elementName, int defaultValue = 0 )
    {
        string? possibleValue = element.Element(elementName)?.Value;
        if (possibleValue == null)
        {
            return defaultValue;
        }
        // Text that does not parse as an int, such as "" or "12a", also yields defaultValue.
        return int.TryParse(possibleValue,  out int result) ? result : defaultValue;
    }
}
