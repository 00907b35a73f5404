/*
 * Holds the current phone device choice. SelectDevice takes a new choice, SelectedDeviceStream
 * reports it, and ItemsStream lists the items.
 */
using _talraNo.Data.Dialer;
using _talraNo.Data.Util;
using System;

namespace _talraNo.Telephony.Phones
{
    public interface IPhoneDeviceSelector
    {
        IObservable<ReadOnlyList<PhoneDeviceItem>> ItemsStream { get; }

        IObservable<PhoneDevice> SelectedDeviceStream { get; }

        void SelectDevice(PhoneDevice device);
    }
}
