namespace _talraNo.Data.Shell.BLF;

/// <summary>
/// Deserializes XML into ViewModels
/// </summary>
public interface IBlfSerializer
{
    /// <summary>
    /// Converts between XML text and XmlBlfsList in both directions.
    /// </summary>
    XmlBlfsList Deserialize(string serializedXml);

    string Serialize(XmlBlfsList blfsList);
}
