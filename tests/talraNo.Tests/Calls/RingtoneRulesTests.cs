/*
 * Each test creates a RingtoneManagerImpl over a SettingsService with in-memory storage, a Fake
 * ICallManager whose CallsStream is a BehaviorSubject, and a Player that records every action. A
 * BehaviorSubject hands its current list to each new subscriber, so the first action is already
 * recorded when the constructor returns. Later list pushes and setting saves add further actions
 * in order.
 */
using System.Collections.Immutable;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reflection;
using _BRIVOLIA.Client.Platform;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Settings;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using _talraNo.Telephony.Ringtone;
using Xunit;
using PlayerAction = _talraNo.Telephony.Ringtone.RingtonePlayerImpl.PlayerAction;

namespace talraNo.Tests.Calls;

/// <summary>
/// Job 7, the ringtone rules: RingtoneManagerImpl as App creates it, over the app's SettingsService;
/// the calls come from a call list whose calls only report their state (the player itself, a WinRT
/// MediaPlayer, runs only on Windows, so its actions are recorded).
/// </summary>
public class RingtoneRulesTests
{
    private sealed class Player : IRingtonePlayer
    {
        public readonly List<PlayerAction> Actions = [];
        public void Play(PlayerAction action) => Actions.Add(action);
    }



    /// <summary>Answers the members a test names; any other member throws.</summary>
    public class Fake : DispatchProxy
    {
        /// <summary>
        /// Keyed by method name, so property getters appear as get_X and all overloads of a method
        /// share one answer.
        /// </summary>
        public Dictionary<string, object> Members = [];

        public static T Create<T>(params (string Name, object Value)[] members)
        {
            // DispatchProxy routes every call on the returned T to Invoke; T must be an interface.
            var fake = DispatchProxy.Create<T, Fake>();
            ((Fake)(object)fake!).Members = members.ToDictionary(m => m.Name, m => m.Value);
            return fake;
        }

        /// <summary>
        /// Arguments are ignored, and the same object is returned on every call.
        /// </summary>
        protected override object Invoke(MethodInfo method, object[] args) =>
            Members.TryGetValue(method.Name, out var value) ? value : throw new NotSupportedException(method.Name);
    }

    /// <summary>The app's own mute setting (SettingsRegistry is internal to the app).</summary>
    private static readonly _talraNo.Data.Settings.BoolSettingDescriptor MuteRinger = (_talraNo.Data.Settings.BoolSettingDescriptor)typeof(RingtoneManagerImpl).Assembly
        .GetType("_talraNo.Data.Settings.SettingsRegistry")!.GetField("MuteRinger")!.GetValue(null)!;

    /// <summary>
    /// Only GetCallStateStream is answered, so if the manager touched any other call member, the
    /// test would fail with NotSupportedException. The state stream emits one state and completes.
    /// </summary>
    private static ICall Call(CallStatus status) =>
        Fake.Create<ICall>(("GetCallStateStream", Observable.Return(new CallState(status, false, false, false))));

    /// <summary>
    /// Cases: no calls, or a muted ringer, give Stop. A lone ringing call, even beside one still
    /// initializing, rings. Ringing beside an active call tweets. Active and held calls together
    /// give Stop.
    /// </summary>
    [Theory]
    [InlineData(new CallStatus[0], false, PlayerAction.Stop)]
    [InlineData(new[] { CallStatus.Ringing }, false, PlayerAction.Ringing)]
    [InlineData(new[] { CallStatus.Ringing, CallStatus.Initialization }, false, PlayerAction.Ringing)]
    [InlineData(new[] { CallStatus.Ringing, CallStatus.Active }, false, PlayerAction.Tweeting)]
    [InlineData(new[] { CallStatus.Active, CallStatus.OnHold }, false, PlayerAction.Stop)]
    [InlineData(new[] { CallStatus.Ringing }, true, PlayerAction.Stop)]
    public void WhichToneForTheCalls(CallStatus[] statuses, bool muted, PlayerAction expected)
    {
        using var settings = new SettingsService(new MemoryStorageProvider());
        // Saved before the manager exists, so its very first decision already sees the mute
        // setting.
        settings.Save(MuteRinger, muted).Wait();
        var calls = new BehaviorSubject<ImmutableList<ICall>>(statuses.Select(Call).ToImmutableList());
        var player = new Player();

        _ = new RingtoneManagerImpl(Fake.Create<ICallManager>(("get_CallsStream", calls)), player, settings);

        // Only the last action is checked, because the manager may emit more than one while it
        // starts.
        Assert.Equal(expected, player.Actions.Last());
    }

    [Fact]
    public void RingingStopsWhenAnsweredAndWhenTheRingerIsMuted()
    {
        using var settings = new SettingsService(new MemoryStorageProvider());
        var calls = new BehaviorSubject<ImmutableList<ICall>>([Call(CallStatus.Ringing)]);
        var player = new Player();
        _ = new RingtoneManagerImpl(Fake.Create<ICallManager>(("get_CallsStream", calls)), player, settings);

        calls.OnNext([Call(CallStatus.Active)]);
        calls.OnNext([Call(CallStatus.Active), Call(CallStatus.Ringing)]);
        settings.Save(MuteRinger, true).Wait();

        // Trace: one ringing call rings; answered and alone, it stops; a new ringing call beside
        // the active one tweets; muting the ringer then stops it.
        Assert.Equal([PlayerAction.Ringing, PlayerAction.Stop, PlayerAction.Tweeting, PlayerAction.Stop], player.Actions);
    }
}
