using _talraNo.Platform;
using _talraNo.Telephony;
using Windows.Media.Devices;

namespace _talraNo.Platform.Windows;

internal static class WindowsDevicesExtensions
{
    public static VceMediaDevGuid ToVceDevGuid( this MediaDeviceId devId ) => StripGuid( devId.Value );

    public static VceMediaDevGuid StripGuid( this string devGuid )
    {
        const string guidPrefix = @"\\?\SWD#MMDEVAPI#";

        // A null id becomes an empty string, and an id without the prefix passes through
        // unchanged. Everything from the first '#' onward is dropped, keeping only the endpoint
        // part.
        var normalized = devGuid?.Replace( guidPrefix, "" ) ?? "";
        var endGuidIndex = normalized.IndexOf( '#' );
        if( endGuidIndex != -1 )
        {
            normalized = normalized.Substring( 0, endGuidIndex );
        }

        // {0.0.1.00000000}.{127afcf3-77b4-4e80-8793-e01fa5e5af3c}
        // 0.0.1.00000000}.{127afcf3-77b4-4e80-8793-e01fa5e5af3c  <--
        return new VceMediaDevGuid( normalized );
    }

}
