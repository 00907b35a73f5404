/*
 * Holds a phone device's name and type as one immutable record with value equality.
 */
using _talraNo.Telephony;
using _talraNo.Telephony.Phones;
using Serilog;
using System;
using System.Runtime.CompilerServices;

namespace _talraNo.Data.Dialer.UI
{
    public record PhoneDeviceInfo(string Name, PhoneDeviceType Type);
}
