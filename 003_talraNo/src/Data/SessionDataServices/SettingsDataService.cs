using System.Reactive.Subjects;
using _talraNo.Controls;

namespace _talraNo.Data.SessionDataServices;

/// <summary>
/// The data of the phone this client runs as; QrCodeDialogVm reads its QR code data (empty, with no
/// link, until one is set).
/// </summary>
public class SettingsDataService
{
    public RunningPhone RunningSiPhone { get; } = new();

    public class RunningPhone
    {
        public BehaviorSubject<QrCodeData> PhoneInfo { get; } = new(QrCodeData.Empty);
    }
}
