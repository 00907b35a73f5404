/*
 * Declares two small id types: MediaDeviceId wraps a raw device id string, and DefaultDevices
 * pairs the default and communication device ids that the audio code looks up by Value.
 */
using _talraNo.Telephony;
using System.Collections.Concurrent;
using System.Collections.Frozen;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using WinRT;
using WinRT.Interop;
using WindowsDevice = Windows.Devices.Enumeration.DeviceInformation;

namespace _talraNo.Platform.Windows;

internal record struct MediaDeviceId(string Value);
internal sealed record DefaultDevices(MediaDeviceId Default, MediaDeviceId Communication);
