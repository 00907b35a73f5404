/*
 * Declares the contract of a SIP line. It offers streams of line state, of the current calls and
 * of reprovision strings, plus operations that start, pick up or barge into a call, each giving
 * the resulting call. It also holds the records for the line's state, its remote hosts and its
 * configuration.
 */
using System.Collections.Immutable;
using _talraNo.Data.Util;
using Destructurama.Attributed;

namespace _talraNo.Telephony.Core;

public interface ILine
{
    IObservable<State>                          GetLineStateStream();
    IObservable<ICoreCall>                      MakeCall(CallInitData number);
    IObservable<ICoreCall>                      PickupCall(PickupInitData initData);
    IObservable<ICoreCall>                      BargeinCall(BargeInInitData initData);
    IObservable<ImmutableList<ICoreCall>>       GetCallsStream();

    IObservable<string> ReprovisionStream { get; }

    /// <summary>
    /// Connected and Registered are reported separately, so a line can be connected but not
    /// registered.
    /// </summary>
    public record State(bool Connected, bool Registered);

    public record RemoteHost(string Host, int Port);

    /// <summary>
    /// VceEngineImpl.SetupLine compares configs with Equals to decide whether to keep its line.
    /// LogMasked hides the credentials in structured logs and shows only the first 8 characters of
    /// ProfileGuid.
    /// </summary>
    public record Config(
        [property: LogMasked(ShowFirst = 8, Text = "...")]
        string ProfileGuid,
        string                              Extension,
        string                              Name,
        [property: LogMasked]
        string                              AuthUser,
        [property: LogMasked]
        string                              AuthPassword,
        [property: LogMasked]
        string                              Password,
        ReadOnlyList<RemoteHost>            Remotes,
        DtmfType                            DtmfType,
        ReadOnlyList<string>                AudioCodecs,
        ReadOnlyList<string>                ExtAudioCodecs
    );
}
