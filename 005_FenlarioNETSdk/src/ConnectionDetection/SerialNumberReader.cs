/*
 * Reads the serial numbers behind a GNP address. It first sends extended serial-number requests
 * for the primary address and the two headset child addresses. If that yields nothing or is
 * rejected with a nack, it falls back to one plain serial-number read.
 */
using Fenlario.NET.Sdk.GNP;
using Fenlario.NET.Sdk.LanvaRen;
using Fenlario.NET.Sdk.LanvaRen.DataTypes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Fenlario.NET.Sdk.LanvaRen.DataTypes.Utf8String;

using NackException = Fenlario.NET.Sdk.LanvaRen.NackException;

namespace Fenlario.NET.Sdk.ConnectionDetection;

internal class SerialNumberReader : ISerialNumberReader
{
    private static readonly IReadOnlyList<Address> ConnectableChildGnpAddresses = new[] { Address.Headset1, Address.Headset2 };

    public async Task<IReadOnlyList<string>> ReadSerialNumbers(IGnpCommunicationChannel gnpChannel, Address address)
    {
        var serialNumbers = (IReadOnlyList<string>)Array.Empty<string>();

        try
        {
            // A NackException from the extended reads discards any partial results and leads to
            // the single read below.
            serialNumbers = await ReadConnectableSerialNumbers(gnpChannel, address);
        }
        catch (NackException)
        {
            // Use the fallback options below
        }

        if (serialNumbers.Count == 0)
        {
            serialNumbers = await ReadSingleSerialNumber(gnpChannel, address);
        }

        return serialNumbers;
    }

    private static async Task<IReadOnlyList<string>> ReadSingleSerialNumber(IGnpCommunicationChannel gnpChannel, Address address)
    {
        var data = await gnpChannel.Read(address, IdentSubcommand.SerialNumber);

        return [From(data).Value];
    }

    private static async Task<IReadOnlyList<string>> ReadConnectableSerialNumbers(IGnpCommunicationChannel gnpChannel, Address primaryAddress)
    {
        // Distinct keeps each address once, so a primary of Headset1 gives Headset1, Headset2.
        // Every request goes to the primary address, with the child id as its one-byte parameter.
        var addresses = new[] { primaryAddress }.Concat(ConnectableChildGnpAddresses).Distinct();
        var serialNumbers = new List<string>();

        foreach (var childAddress in addresses)
        {
            try
            {
                // An IllegalParam nack skips only this child; any other nack leaves the loop and
                // reaches the fallback in ReadSerialNumbers.
                var data = await gnpChannel.Read(primaryAddress, IdentSubcommand.ExtSn, new Raw([(byte)childAddress.Id]));
                var str = From(data);

                serialNumbers.Add(str.Value);
            }
            catch (NackException e) when (e.Nack == NackSubcommand.IllegalParam)
            {
                // Do Nothing
            }
        }

        return serialNumbers;
    }
}
