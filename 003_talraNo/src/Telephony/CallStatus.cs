/*
 * Lifecycle states of a call, from Initialization through Dialing, Ringing and Active to
 * Disconnected. The values are sequential and not bit flags. Because OnHold and Held cannot be
 * ORed, their combination has its own member, OnHoldAndHeld.
 */
using _talraNo.Data.Dialer;
using _talraNo.Data.Util;
using _talraNo.Telephony.Core;
using _talraNo.Telephony.Merging;
using _talraNo.Telephony.Phones;
using _talraNo.UI;
using Microsoft.Extensions.Logging;
using Serilog;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Windows.Storage.Streams;

namespace _talraNo.Telephony
{
    public enum CallStatus
    {
        Initialization,
        Dialing,
        Ringing,
        Activation,
        Active,
        Transferring,
        OnHold,
        Held,
        OnHoldAndHeld,
        Disconnected,
    }
}
