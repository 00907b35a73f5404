using System;
using System.Collections.Generic;
using Fenlario.NET.Sdk.LanvaRen;

namespace Fenlario.NET.Sdk.GNP;

/// <summary>
/// Ranks addresses according to which device address carries the device. When classes try to inspect device features  
/// they should use the address of the carrying device. On a traditional headset - such as for example Evolve - everything 
/// has its own address
/// But on ex. a Sirocco Max Bud, the Cradle is the carrying device (where you have features such as pairing, firmware update etc).
/// </summary>
internal class AddressPriorityComparer : IComparer<Address>
{
    /// <summary>
    /// Unlisted addresses rank after all listed ones.
    /// </summary>
    private const int UnspecifiedRank = 1000;
    private static readonly Address[] AddressesPriority = { Address.Base, Address.HeadsetViaUsb, Address.Headset1, Address.Cradle };

    /// <inheritdoc />
    public int Compare(Address x, Address y)
    {
        // Arguments are reversed, so a lower index ranks higher: Base (0) compares greater than
        // Cradle (3), and any unlisted address (1000) compares lowest.
        return GetRank(y).CompareTo(GetRank(x));
    }

    private static int GetRank(Address address)
    {
        var rank = Array.IndexOf(AddressesPriority, address);
        return rank == -1 ? UnspecifiedRank : rank;
    }
}
