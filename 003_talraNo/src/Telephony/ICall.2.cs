/*
 * Application-level call that must be disposed; it pairs call commands with observable state,
 * capabilities, resolved info, activation time and signal level, and adds attended transfer,
 * private conference, recording and divert.
 */
using _talraNo.Telephony.Core;

namespace _talraNo.Telephony;

public interface ICall : IDisposable
{
    string Id { get; }

    ICallAttachedData AttachedData { get; }

    IObservable<CallState> GetCallStateStream();
    void Hold();
    void Activate();
    /// <summary>
    /// Unlike the core call's Disconnect, this one takes the source of the command.
    /// </summary>
    void Disconnect(CommandSource commandSource);
    void DivertToVoicemail();
    void ToggleMute();
    void ToggleHold();
    void SendDtmf(char code);
    void Transfer(string number);
    IObservable<CallCapabilities> GetCallCapabilities();

    IObservable<CallInfo> GetResolvedCallInfoStream();
    DateTime CreatedTime { get; }
    /// <summary>
    /// Nullable DateTime, so the stream can report that there is no activation time.
    /// </summary>
    IObservable<DateTime?> ActivationTimeStream { get; }

    /// <summary>
    /// Nullable, unlike the core call's SignalLevel stream, so a level can be absent.
    /// </summary>
    IObservable<SignalLevel?> SignalLevelStream { get; }
    /// <summary>
    /// Selecting the other call takes the call as an argument, while CommitAttTransfer takes none.
    /// </summary>
    void SelectForAttTransfer(ICall call);
    void CommitAttTransfer();
    void ToggleRecord();
    void CreatePrivateConference(ICall call);
    void DivertTo(string number);
    IObservable<string> PrivateConferenceCallIdStream { get; }
    IObservable<CommandSource> DropSourceStream { get; }
    IObservable<LocConnection> LcStream { get; }
}
