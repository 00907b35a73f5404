/*
 * A single core-level call. It carries fixed identity: Id, Direction, ProfileGuid and the InitData
 * it was created from. State, info and signal level arrive as observable streams. Its commands are
 * void methods and report no result directly, and MergeWith takes another ICoreCall as its
 * partner.
 */
using System;

namespace _talraNo.Telephony.Core
{
    public interface ICoreCall
    {
        string Id { get; }

        Direction Direction { get; }

        string ProfileGuid { get; }

        CallInitData InitData { get; }

        IObservable<CallState> GetCallStateStream();

        IObservable<CoreCallInfo> GetCallInfoStream();

        void Hold();

        void Activate();

        void DivertToVoicemail();

        void Disconnect();

        void ToggleMute();

        void ToggleHold();

        void SendDtmf(char code);
        
        void Transfer(string number);

        void MergeWith(ICoreCall call);

        IObservable<SignalLevel> SignalLevelStream { get; }
    }
}
