/*
 * App-level call, built around the core call commands. It is IDisposable, so whoever holds it must
 * dispose it. It adds attached data, a capabilities stream, resolved call info, activation time,
 * and a nullable signal level. It also adds recording, diversion, and attendant-transfer and
 * consultative-conference modes, which are enabled with a partner ICall and disabled without one.
 * Disconnect takes a CommandSource, the same type that DropSourceStream emits.
 */
using _talraNo.Telephony.Core;
using System;
using System.Reactive;

namespace _talraNo.Telephony
{
    public interface ICall : IDisposable
    {
        string Id { get; }

        string ProfileGuid { get; }

        ICallAttachedData? AttachedData { get; }

        IObservable<CallState> GetCallStateStream();

        void Hold();

        void Activate();

        void Disconnect(CommandSource commandSource);

        void DivertToVoicemail();

        void ToggleMute();

        void ToggleHold();

        void SendDtmf(char code);

        void Transfer(string number);

        IObservable<CallCapabilities> GetCallCapabilities();

        IObservable<CallInfo> GetResolvedCallInfoStream();

        DateTime CreatedTime { get; }

        IObservable<DateTime?> ActivationTimeStream { get; }

        IObservable<SignalLevel?> SignalLevelStream { get; }

        void CommitAttTransfer();

        void ToggleRecord();

        void CreatePrivateConference(ICall call);

        void DivertTo(string number);

        /// <summary>
        /// The associatedCall is the other leg of the transfer; DisableAttendantTransferMode takes
        /// no call.
        /// </summary>
        void EnableAttendantTransferMode(ICall associatedCall);

        void EnableConsultativeConferenceMode(ICall associatedCall);

        void DisableAttendantTransferMode();

        void DisableConsultativeConferenceMode();

        IObservable<Unit> CreateConsultativeConference();

        IObservable<string?> PrivateConferenceCallIdStream { get; }

        IObservable<CommandSource> DropSourceStream { get; }
        IObservable<LocConnection> LcStream { get; }
    }
}
