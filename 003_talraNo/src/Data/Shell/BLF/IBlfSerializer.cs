/*
 * Converts an XmlBlfsList to an XML string and back.
 */
namespace _talraNo.Data.Shell.BLF;

public interface IBlfSerializer
{
    XmlBlfsList Deserialize(string serializedXml);

    string Serialize(XmlBlfsList blfsList);
}
