using System.Collections.Immutable;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using Windows.Devices.Enumeration;

namespace _talraNo.Platform.Windows;

/// <summary>
/// Windows implementation of IHidDevicesService
/// </summary>
internal sealed class WindowsHidDevicesServiceImpl : IHidDevicesService
{
    private const string HidUsagePagePropertyName = "System.DeviceInterface.Hid.UsagePage";
    private const string HidUsageIdPropertyName   = "System.DeviceInterface.Hid.UsageId";
    private const ushort TelephonyUsagePage   = 0x0B;
    private const ushort HeadsetUsageId       = 0x05;

    // Win32 constants for CreateFile
    private const uint FILE_SHARE_READ    = 0x00000001;
    private const uint FILE_SHARE_WRITE    = 0x00000002;
    private const uint OPEN_EXISTING      = 3;

    // P/Invoke for HidD_GetSerialNumberString from hid.dll
    [DllImport( "hid.dll", SetLastError = true, CharSet = CharSet.Unicode )]
    private static extern bool HidD_GetSerialNumberString(
        SafeFileHandle HidDeviceObject,
        [Out] char[] Buffer,
        uint BufferLength );

    [DllImport( "kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode )]
    private static extern SafeFileHandle CreateFile(
        string lpFileName,
        uint dwDesiredAccess,
        uint dwShareMode,
        IntPtr lpSecurityAttributes,
        uint dwCreationDisposition,
        uint dwFlagsAndAttributes,
        IntPtr hTemplateFile );

    public async Task<ImmutableArray<HidDeviceInfo>> GetHidDevicesAsync( int vendorId, HidDeviceType deviceType )
    {
        // The interface class GUID in this filter selects HID device interfaces. Only enabled
        // interfaces from the given vendor are matched, and the usage page and usage id are
        // fetched so they can be filtered later.
        var aqsFilter = $"System.Devices.InterfaceClassGuid:=\"{{4d1e55b2-f16f-11cf-88cb-001111000030}}\" AND System.Devices.InterfaceEnabled:=System.StructuredQueryType.Boolean#True AND System.DeviceInterface.Hid.VendorId:={vendorId}";
        var hidDeviceEnum = await DeviceInformation.FindAllAsync(
                aqsFilter,
                [HidUsagePagePropertyName, HidUsageIdPropertyName]);

        return hidDeviceEnum
                .Where( device => FilterDeviceType( device, deviceType ) )
                .DistinctBy( device => device.Id )
                .Select( device =>
                 {
                     // This opens a handle for each device. A device that cannot be opened or
                     // queried still gets listed, with a null serial.
                     var serial = GetSerialNumber( device.Id );
                     return new HidDeviceInfo( device.Id, vendorId, device.Name, serial );
                 } )
                .ToImmutableArray();
    }

    private static bool FilterDeviceType( DeviceInformation device, HidDeviceType deviceType )
    {
        return deviceType switch
        {
            HidDeviceType.All   => true,
            HidDeviceType.TelephonyHeadset    => MatchesUsageProperty( device, HidUsagePagePropertyName, TelephonyUsagePage ) && MatchesUsageProperty( device, HidUsageIdPropertyName, HeadsetUsageId ),
            _ => throw new InvalidEnumArgumentException( nameof( HidDeviceType ) ),
        };
    }

    private static bool MatchesUsageProperty( DeviceInformation device, string propertyName, ushort? expectedValue )
    {
        if( expectedValue is null )
        {
            return true;
        }

        // A missing or null property counts as a mismatch, never as a wildcard.
        if( !device.Properties.TryGetValue( propertyName, out var rawValue ) || rawValue is null )
        {
            return false;
        }

        return TryGetUInt16( rawValue, out var actualValue ) && actualValue == expectedValue.Value;
    }

    /// <summary>
    /// The property value's boxed type can vary, so every integral type is accepted as long as it
    /// fits 0..65535. Negative or larger values are rejected instead of being truncated.
    /// </summary>
    private static bool TryGetUInt16( object rawValue, out ushort value )
    {
        switch( rawValue )
        {
            case ushort uint16Value:
                value = uint16Value;
                return true;
            case short int16Value when int16Value >= 0:
                value = (ushort)int16Value;
                return true;
            case int int32Value when int32Value is >= 0 and <= ushort.MaxValue:
                value = (ushort)int32Value;
                return true;
            case uint uint32Value when uint32Value <= ushort.MaxValue:
                value = (ushort)uint32Value;
                return true;
            case long int64Value when int64Value is >= 0 and <= ushort.MaxValue:
                value = (ushort)int64Value;
                return true;
            case ulong uint64Value when uint64Value <= ushort.MaxValue:
                value = (ushort)uint64Value;
                return true;
            default:
                value = default;
                return false;
        }
    }

    public static string? GetSerialNumber( string? devicePath )
    {
        if( string.IsNullOrEmpty( devicePath ) )
        {
            return null;
        }

        // Desired access is 0, which allows a query-only open. Sharing read and write avoids
        // conflicts with other processes that hold the device open.
        using var handle = CreateFile(
            devicePath,
            0,
            FILE_SHARE_READ | FILE_SHARE_WRITE,
            IntPtr.Zero,
            OPEN_EXISTING,
            0,
            IntPtr.Zero);

        if( handle.IsInvalid )
        {
            return null;
        }

        // BufferLength is given in bytes, so 126 chars are passed as 252 bytes.
        var buf = new char[126];
        if( HidD_GetSerialNumberString( handle, buf, (uint)(buf.Length * 2) ) )
        {
            // The string is cut at the first NUL. If the buffer has no terminator, the whole
            // buffer is used.
            var raw = Array.IndexOf(buf, '\0');
            return raw >= 0 ? new string(buf, 0, raw) : new string(buf);
        }

        return null;
    }
}
