/*
 * Converts an XmlBlfsList to and from XML text with one XmlSerializer per instance. Writing omits
 * the XML declaration and namespace attributes and indents the output. Reading goes through an
 * XmlReader with no resolver and throws when the result is not an XmlBlfsList.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace _talraNo.Data.Shell.BLF
{
    /// <summary>
    /// Implementation of <see cref="IBlfSerializer"/> using C# build in Xml Serializer
    /// </summary>
    public class BlfSerializerImpl : IBlfSerializer
    {
        private readonly XmlSerializerNamespaces _namespaces = new ();
        /// <summary>
        /// The serializer for XmlBlfsList is built once and reused by every Serialize and
        /// Deserialize call on this instance.
        /// </summary>
        private readonly XmlSerializer _serializer = new (typeof(XmlBlfsList));
        private readonly XmlWriterSettings _writerSettings = new () { OmitXmlDeclaration = true, Indent = true };
        private readonly XmlReaderSettings _readerSettings = new() { XmlResolver = null}; // https://learn.microsoft.com/en-us/dotnet/fundamentals/runtime-libraries/system-xml-xmlreadersettings-xmlresolver

        public BlfSerializerImpl()
        {
            // Registering only an empty prefix and namespace stops XmlSerializer from writing the
            // default xsi and xsd declarations on the root element.
            _namespaces.Add(string.Empty, string.Empty);
        }

        /// <summary>
        /// Serialize be object as a string in xml format
        /// </summary>
        /// <param name="blfsList"></param>
        /// <returns>Serialized blf</returns>
        public string Serialize(XmlBlfsList blfsList)
        {
            // The XmlWriter must be flushed before the text is read, and the using declarations
            // dispose the writer first.
            using var stringWriter = new StringWriter();
            using XmlWriter writer = XmlWriter.Create(stringWriter, _writerSettings);

            _serializer.Serialize(writer, blfsList, _namespaces);

            return stringWriter.ToString();
        }

        /// <summary>
        /// Deserialize a serialized xml string back to an object
        /// </summary>
        /// <param name="serializedXml"></param>
        /// <returns>Deserialized blf</returns>
        /// <exception cref="Exception"></exception>
        public XmlBlfsList Deserialize(string serializedXml)
        {
            using StringReader? xmlString = new (serializedXml);
            using XmlReader? reader = XmlReader.Create(xmlString, _readerSettings);

            // The 'as' cast gives null for any other result type, which becomes an exception
            // instead of a null return.
            return (_serializer.Deserialize(reader) as XmlBlfsList) ?? throw new Exception("Failed to deserialize blf xml");
        }
    }
}
