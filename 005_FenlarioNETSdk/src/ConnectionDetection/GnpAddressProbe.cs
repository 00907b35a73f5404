/*
 * Finds the first GNP address that answers a device-type read, trying candidates in order with a
 * 500 ms timeout each. Any exception from a read moves on to the next candidate. If none answers,
 * or cancellation stops the loop, a DeviceDisconnectedException naming the tried addresses is
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Fenlario.NET.Sdk.Core;
using Fenlario.NET.Sdk.GNP;
using Fenlario.NET.Sdk.LanvaRen;

namespace Fenlario.NET.Sdk.ConnectionDetection;

internal class GnpAddressProbe : IGnpAddressProbe
{
    private static readonly TimeSpan ProbeTimeout = TimeSpan.FromMilliseconds(500);

    private static readonly Address[] ProbeGnpAddresses =
    {
        Address.HeadsetViaUsb,
        Address.Base,
        Address.Cradle,
        Address.Headset1,
        Address.HeadsetViaCradle,
    };

    public async Task<Address> GetPreferredGnpAddress(IGnpCommunicationChannel gnpChannel, IEnumerable<Address>? candidateAddresses = null, CancellationToken cancellationToken = default)
    {
        // With no list given, the default order runs from headset via USB first to headset via
        // cradle last.
        candidateAddresses ??= ProbeGnpAddresses;

        foreach (var address in candidateAddresses)
        {
            // Cancellation is checked only between attempts and ends the same way as exhausting
            // the list.
            if (cancellationToken.IsCancellationRequested)
            {
                break;
            }

            try
            {
                await gnpChannel.Read(address, IdentSubcommand.Type, ProbeTimeout);

                return address;
            }
            catch (Exception)
            {
                // ignore and proceed
            }
        }

        // candidateAddresses is enumerated a second time here to build the message.
        throw new DeviceDisconnectedException("No GNP address responded to probing. Tried: " + string.Join(",", candidateAddresses));
    }
}
