/*
 * Tracks one queue agent from server notifications. It turns full and partial QueueAgent messages
 * into replayable streams of agent details and statistics, plus a keyed cache of the agent's
 * active connections. Update is the only entry point: inserts and full updates reset the state,
 * while partial updates are merged into it field by field. Details live in private fields and are
 * republished as a fresh AgentInfo whenever something changes. Raw statistics are held in a
 * subject so later deltas can merge with them, and they are converted to AgentStat with parsed
 * counts, durations and UTC times only when emitted.
 */
namespace _talraNo.Data.Network.MyPhone.State.Queues;

using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DynamicData;
using DynamicData.Kernel;
using global::MyPhone.Notifications;
using global::MyPhone.Notifications.Extensions;
using Util;
using ReactiveUI;

public record AgentInfo(string FirstName, string LastName, string Number, bool LoggedIn, bool Available, int Priority);

public record AgentStat(
    int TotalTimesDialed, 
    int TotalTimesRefused, 
    int TotalTimesCallExpired, 
    int TotalCallsServiced,
    int TotalCallsEscalated, 
    TimeSpan TotalTalkTime, 
    TimeSpan TotalLoggedInTime,
    System.DateTime? LastLogInUtc, 
    System.DateTime? LastLogOutUtc);

internal sealed class Agent : IAgent
{
    private bool _loggedIn = false;
    private bool _available = false;
    private int _priority = 0;

    private enum MyPhoneSpanFormat {Seconds, Ticks}

    /// <summary>
    /// Keyed by connection Id so that updates and deletes in LcCacheUpdateUtils can find the
    /// existing entries.
    /// </summary>
    private readonly SourceCache<LocalConnection, int> _connections = new (lc => lc.Id);
    
    /// <summary>
    /// Starts as null, and the Updated branch of Update treats null here as meaning that no insert
    /// or full update has arrived yet.
    /// </summary>
    private readonly BehaviorSubject<AgentInfo?> _infoSubj = new (null);
    /// <summary>
    /// Holds the raw, unconverted statistics so that partial stat messages can be merged into the
    /// last known set.
    /// </summary>
    private readonly BehaviorSubject<QueueAgentStat?> _statsSubj = new (null);

    private string _firstName = string.Empty;
    private string _lastName = string.Empty;
       
    public string Number { get; private set; } = string.Empty;
    
    public Agent(int queueId, QueueAgent queueAgent)
    {
        Id = queueAgent.Id;
        QueueId = queueId;
        Connections = _connections.AsObservableCache();
        // Nulls are filtered out and repeats are suppressed, and Replay(1) with RefCount hands the
        // latest AgentInfo to each new subscriber while any subscription is active.
        InfoStream = _infoSubj.WhereNotNull().DistinctUntilChanged().Replay(1).RefCount();
        StatisticsStream = _statsSubj
            .DistinctUntilChanged()
            .Select(ConvertStat)
            .Replay(1)
            .RefCount();
        // The initial message goes through the same path as later ones, so it must be Inserted or
        // FullUpdate for the agent to be populated.
        Update(queueAgent);
    }

    public int Id { get; }
    public int QueueId { get; }
    public IObservableCache<LocalConnection, int> Connections { get; }
    public IObservable<AgentInfo> InfoStream { get; }
    public IObservable<AgentStat> StatisticsStream { get; }

    public void Update(QueueAgent agent)
    {
        switch (agent.Action)
        {
            case ActionType.FullUpdate:
            case ActionType.Inserted:
                // A full snapshot replaces everything, so connections are cleared before this
                // message's ActiveCalls are applied after the switch.
                _connections.Clear();
                _firstName = agent.FirstName;
                _lastName = agent.LastName;
                Number = agent.Number;
                _loggedIn = agent.QueueStatus;
                _available = agent.Available;
                _priority = agent.Priority;
                NotifyInfoChanged();
                _statsSubj.OnNext(agent.Stat);
                break;
            case ActionType.Updated:
                if (_infoSubj.Value == null)
                {
                    // Partial updates that arrive before any full snapshot are dropped, including
                    // their ActiveCalls, because return also skips the connection step below.
                    return;
                }

                if (ApplyInfoUpdate(agent))
                {
                    NotifyInfoChanged();
                }

                if (agent.Stat != null)
                {
                    // A stat marked FullUpdate, or the first stat seen, replaces the stored one;
                    // otherwise the delta is merged into the last value and re-emitted.
                    if (agent.Stat.Action == ActionType.FullUpdate || _statsSubj.Value == null)
                    {
                        _statsSubj.OnNext(agent.Stat);
                    }
                    else if (_statsSubj.Value != null)
                    {
                        var merged = _statsSubj.Value.Merge(agent.Stat);
                        _statsSubj.OnNext(merged);
                    }
                }

                break;
            default:
                break;
        }

        // Connection changes are applied for every action except the early return above, and each
        // entry is handled by its own action type.
        if (agent.ActiveCalls != null)
        {
            _connections.Edit(updater =>
            {
                LcCacheUpdateUtils.ApplyUpdate(updater, agent.ActiveCalls.Items);
            });
        }
    }
  
       
    private bool ApplyInfoUpdate(QueueAgent agent)
    {
        bool updated = false;

        // ShouldSerialize reports whether the field was set in this message, so an absent field
        // keeps its old value; for example, a delta carrying only Available=false for an available
        // agent changes one field and returns true.
        if (agent.ShouldSerializeFirstName() && agent.FirstName != _firstName)
        {
            _firstName = agent.FirstName;
            updated = true;
        }

        if (agent.ShouldSerializeLastName() && agent.LastName != _lastName)
        {
            _lastName = agent.LastName;
            updated = true;
        }

        if (agent.ShouldSerializeNumber() && agent.Number != Number)
        {
            Number = agent.Number;
            updated = true;
        }

        if (agent.ShouldSerializeQueueStatus() && agent.QueueStatus != _loggedIn)
        {
            _loggedIn = agent.QueueStatus;
            updated = true;
        }

        if (agent.ShouldSerializeAvailable() && agent.Available != _available)
        {
            _available = agent.Available;
            updated = true;
        }
        if (agent.ShouldSerializePriority() && agent.Priority != _priority)
        {
            _priority = agent.Priority;
            updated = true;
        }

        return updated;
    }

    private void NotifyInfoChanged()
    {
        var info = new AgentInfo(
                _firstName,
                _lastName,
                Number,
                _loggedIn,
                _available,
                _priority);

        _infoSubj.OnNext(info);
    }

    private static TimeSpan ToSpan(string? ticksTimeSpan, MyPhoneSpanFormat format)
    {
        // An empty or non-numeric string yields TimeSpan.Zero; for example, "90" gives 1 min 30 s
        // under Seconds but 9 microseconds under Ticks.
        if (ticksTimeSpan.IsNotEmpty() && long.TryParse(ticksTimeSpan, out var seconds))
        {
            return format switch
            {
                MyPhoneSpanFormat.Seconds => TimeSpan.FromSeconds(seconds),
                MyPhoneSpanFormat.Ticks => TimeSpan.FromTicks(seconds),
                _ => throw new ArgumentException($"Unknown {nameof(MyPhoneSpanFormat)} format `{format}`", nameof(format))
            };
        }
        return TimeSpan.Zero;
    }

    private static System.DateTime? TicksToDateTime(string? ticksDateTime)
    {
        if (ticksDateTime.IsNotEmpty() && long.TryParse(ticksDateTime, out var ticks))
        {
            // The number is read as 100-nanosecond ticks since year 1 and tagged as UTC, while
            // empty or unparsable input gives null.
            return new System.DateTime(ticks, DateTimeKind.Utc);
        }
        return null;
    }

    private static AgentStat? ConvertStat(QueueAgentStat? stat)
    {
        if (stat == null)
        {
            return null;
        }

        // Each counter is parsed with 0 passed as the fallback value.
        var dialed = stat.TotalTimesDialed.ParseInt(0);
        var refused = stat.TotalTimesRefused.ParseInt(0);
        var expired = stat.TotalTimesCallExpired.ParseInt(0);
        var serviced = stat.TotalCallsServiced.ParseInt(0);
        var escalated = stat.TotalCallsEscalated.ParseInt(0);

        // Talk time arrives in seconds and logged-in time in ticks, which is why the two durations
        // use different formats.
        return new AgentStat(
            dialed,
            refused,
            expired,
            serviced,
            escalated,
            ToSpan(stat.TotalTalkTime, MyPhoneSpanFormat.Seconds),
            ToSpan(stat.TotalLoggedInTime, MyPhoneSpanFormat.Ticks),
            TicksToDateTime(stat.LastLogInUtc),
            TicksToDateTime(stat.LastLogOutUtc));
    }
}
