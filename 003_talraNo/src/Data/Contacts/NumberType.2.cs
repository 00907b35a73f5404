/*
 * Flag enumeration of number kinds; each value is a distinct power of two, so several can be
 * combined bitwise.
 */
using System;

namespace _talraNo.Data.Contacts;

[Flags]
public enum NumberType
{
    None         = 0,
    Extension    = 1,
    Queue        = 2,
    RingGroup    = 4,
    IVR          = 8,
    Fax          = 16,
    Conference   = 32,
    Parking      = 64,
    ExternalLine = 128,
    SpecialMenu  = 256,
    Service      = 512
}
