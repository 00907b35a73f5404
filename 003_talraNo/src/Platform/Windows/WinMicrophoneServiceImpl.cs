using System.Reactive.Linq;
using Windows.Devices.Enumeration;
using Windows.Foundation;
using Windows.Security.Authorization.AppCapabilityAccess;

namespace _talraNo.Platform.Windows;

/// <summary>
/// A microphone is available when a capture device exists and the user lets the app use it; the
/// stream checks again each time that permission changes.
/// </summary>
public class WinMicrophoneServiceImpl : IMicrophoneService
{
    private readonly AppCapability _capability = AppCapability.Create("microphone");

    public async Task<MicrophoneStatus> GetStatusAsync()
    {
        var devices = await DeviceInformation.FindAllAsync(DeviceClass.AudioCapture);
        if (devices.Count == 0)
        {
            return MicrophoneStatus.NotAvailable;
        }
        return _capability.CheckAccess() == AppCapabilityAccessStatus.Allowed
            ? MicrophoneStatus.Available
            : MicrophoneStatus.NotPermitted;
    }

    public IObservable<MicrophoneStatus> GetStatusStream()
    {
        return Observable.FromEvent<TypedEventHandler<AppCapability, AppCapabilityAccessChangedEventArgs>, object>(
                onNext => (_, args) => onNext(args),
                handler => _capability.AccessChanged += handler,
                handler => _capability.AccessChanged -= handler)
            .StartWith(new object())
            .SelectMany(_ => GetStatusAsync())
            .DistinctUntilChanged();
    }
}
