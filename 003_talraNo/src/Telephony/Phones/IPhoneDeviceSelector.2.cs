using _talraNo.Data.Dialer;
using _talraNo.Data.Util;

namespace _talraNo.Telephony.Phones;

public interface IPhoneDeviceSelector
{
    IObservable<ReadOnlyList<PhoneDeviceItem>> ItemsStream { get; }
    IObservable<PhoneDevice> SelectedDeviceStream { get; }
    /// <summary>
    /// Updates the selection that SelectedDeviceStream reports.
    /// </summary>
    void SelectDevice(PhoneDevice device);
}
