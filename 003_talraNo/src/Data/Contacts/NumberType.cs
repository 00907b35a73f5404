namespace _talraNo.Data.Contacts;

using System;

/// <summary>
/// Defines the types of numbers dialed on the client by distinguishing between different extension, system, and service behaviors.
/// </summary>
[Flags]
public enum NumberType
{
    /// <summary>
    /// Flags: each member is its own bit, so values combine, e.g. Queue | RingGroup is 0x6.
    /// </summary>
    None = 0,
    Extension = 0x1,
    Queue = 0x2,
    RingGroup = 0x4,
    IVR = 0x8,
    Fax = 0x10,
    Conference = 0x20,
    Parking = 0x40,
    ExternalLine = 0x80,
    SpecialMenu = 0x100,
    Service = 0x200
}
