/*
 * Classes for XmlSerializer that map a PhoneDevice XML document: its BLFS element holds BLF items,
 * and each item's attributes and inner text fill the string properties of XmlBlf.
 */
using System.Xml.Serialization;

namespace _talraNo.Data.Shell.BLF;
public class XmlBlf
{
    [XmlAttribute("ID")]
    public string Id { get; set; } = string.Empty;

    [XmlAttribute("BLFNo")]
    public string BlfNo { get; set; } = string.Empty;

    [XmlAttribute("BLFType")]
    public string BlfType { get; set; } = string.Empty;

    [XmlAttribute("BLFTypeID")]
    public string BlfTypeId { get; set; } = string.Empty;

    /// <summary>
    /// Holds the BLF element's text content; it stays empty when the element has no text.
    /// </summary>
    [XmlText]
    public string Value { get; set; } = string.Empty;

}

[XmlRoot("PhoneDevice")]
public class XmlBlfsList
{
    [XmlArray("BLFS")]
    [XmlArrayItem("BLF", typeof(XmlBlf))]
    public XmlBlf[] Blfs;

}
