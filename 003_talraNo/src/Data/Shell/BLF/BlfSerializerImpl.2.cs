/*
 * Converts between BLF list XML text and XmlBlfsList using a single XmlSerializer that is reused
 * on every call. Output is indented and has no XML declaration. Because the namespaces collection
 * maps only the empty prefix to the empty namespace, no namespace declarations are written.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System;

namespace _talraNo.Data.Shell.BLF;

public class BlfSerializerImpl : IBlfSerializer
{
    private readonly XmlSerializerNamespaces _namespaces = new();
    private readonly XmlSerializer _serializer = new(typeof(XmlBlfsList));

    private readonly XmlWriterSettings _writerSettings = new()
    {
        OmitXmlDeclaration = true,
        Indent = true
    };

    public BlfSerializerImpl()
    {
        _namespaces.Add(string.Empty, string.Empty);
    }

    public XmlBlfsList Deserialize(string serializedXml)
    {
        using var reader = new StringReader(serializedXml);
        // An exception is thrown if the parsed root is not an XmlBlfsList.
        return _serializer.Deserialize(reader) as XmlBlfsList ?? throw new Exception("Failed to deserialize blf xml");
    }

    public string Serialize(XmlBlfsList blfsList)
    {
        using var textWriter = new StringWriter();
        using var xmlWriter = XmlWriter.Create(textWriter, _writerSettings);

        _serializer.Serialize(xmlWriter, blfsList, _namespaces);
        return textWriter.ToString();
    }
}
