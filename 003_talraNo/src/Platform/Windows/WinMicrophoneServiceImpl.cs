using System.Reactive.Linq;
using Windows.Devices.Enumeration;
using Windows.Foundation;
using Windows.Security.Authorization.AppCapabilityAccess;

namespace _talraNo.Platform.Windows;

/// <summary>
/// Microphone status from Windows: NotPermitted while the privacy settings deny the app the
/// microphone capability, NotAvailable while no audio capture device is present, else Available.
/// </summary>
internal sealed class WinMicrophoneServiceImpl : IMicrophoneService
{
    private readonly AppCapability _capability = AppCapability.Create("microphone");

    public async Task<MicrophoneStatus> GetStatusAsync()
    {
        if (_capability.CheckAccess() is AppCapabilityAccessStatus.DeniedBySystem or AppCapabilityAccessStatus.DeniedByUser)
        {
            return MicrophoneStatus.NotPermitted;
        }

        var devices = await DeviceInformation.FindAllAsync(DeviceClass.AudioCapture);
        return devices.Count == 0 ? MicrophoneStatus.NotAvailable : MicrophoneStatus.Available;
    }

    /// <summary>
    /// The status now, then again whenever the user changes the microphone permission.
    /// </summary>
    public IObservable<MicrophoneStatus> GetStatusStream() =>
        Observable.FromEventPattern<TypedEventHandler<AppCapability, AppCapabilityAccessChangedEventArgs>, AppCapability, AppCapabilityAccessChangedEventArgs>(
                h => _capability.AccessChanged += h, h => _capability.AccessChanged -= h)
            .Select(_ => System.Reactive.Unit.Default)
            .StartWith(System.Reactive.Unit.Default)
            .SelectMany(_ => Observable.FromAsync(GetStatusAsync))
            .DistinctUntilChanged();
}
