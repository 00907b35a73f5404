/*
 * Tracks the live state of one queue agent from MyPhone update messages: name, number, logged-in
 * and available flags, priority, statistics and active calls. Subjects hold the latest values, and
 * the constructor turns them into replayed public streams before it applies the first message
 * through Update. Update branches on the message action. A full update or insert replaces every
 * field and clears the connections, while a partial update changes only the fields the message
 * carries and merges statistics. Active calls are then applied to the connection cache through
 * LcCacheUpdateUtils, and statistics stay raw strings until ConvertStat parses them for
 * StatisticsStream.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using _talraNo.Data.Util;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;

namespace _talraNo.Data.Network.MyPhone.State.Queues;

/// <summary>
/// Parsed agent statistics as ConvertStat builds them: unparsable counts become 0, missing
/// durations become zero and missing timestamps become null.
/// </summary>
public record AgentStat(int TotalTimesDialed,
    int TotalTimesRefused,
    int TotalTimesCallExpired,
    int TotalCallsServiced,
    int TotalCallsEscalated,
    TimeSpan TotalTalkTime,
    TimeSpan TotalLoggedInTime,
    System.DateTime? LastLogInUtc,
    System.DateTime? LastLogOutUtc);

/// <summary>
/// An Agent who is logged in to the queue, as manifested by the information propagated by the update
/// messages, which is taken down by the MyPhoneServer.
/// </summary>
internal class Agent : IAgent
{
    private bool _loggedIn = false;
    private bool _available = false;
    private int _priority;

    /// <summary>
    /// Keyed by connection Id, so adding a connection with an Id already present replaces the old
    /// entry.
    /// </summary>
    private readonly SourceCache<LocalConnection, int> _connections =
        new SourceCache<LocalConnection, int>(static lc => lc.Id);

    /// <summary>
    /// Stays null until NotifyInfoChanged first runs, and Update treats null as "agent not yet
    /// initialised".
    /// </summary>
    private readonly BehaviorSubject<AgentInfo?> _infoSubj = new(null);
    /// <summary>
    /// Holds the raw last-known stat, which is the base that partial stat messages are merged onto.
    /// </summary>
    private readonly BehaviorSubject<QueueAgentStat?> _statsSubj = new(null);
    private string _firstName = String.Empty;
    private string _lastName = String.Empty;

    public int Id { get; }
    public int QueueId { get; }
    public string Number { get; private set; } = String.Empty;
    public IObservableCache<LocalConnection, int> Connections { get; }


    public IObservable<AgentInfo> InfoStream { get; }
    public IObservable<AgentStat> StatisticsStream { get; }

    public Agent(int queueId, QueueAgent queueAgent)
    {
        Id = queueAgent.Id;
        QueueId = queueId;
        Connections = _connections.AsObservableCache();
        // WhereNotNull hides the initial null. Replay(1).RefCount gives a new subscriber the
        // latest info while at least one subscription keeps the replay connected.
        InfoStream = _infoSubj.WhereNotNull().DistinctUntilChanged().Replay(1).RefCount();
        // DistinctUntilChanged runs on the raw stat before conversion, so ConvertStat is only
        // invoked when the stat object changes.
        StatisticsStream = _statsSubj
            .DistinctUntilChanged()
            .Select(ConvertStat)
            .Replay(1)
            .RefCount();

        // The initial message goes through the same path as later ones; if it is a partial update,
        // the early return in Update leaves the agent uninitialised.
        Update(queueAgent);
    }

    public void Update(QueueAgent agent)
    {
        switch (agent.Action)
        {
            case ActionType.FullUpdate:
            case ActionType.Inserted:
                // The cache is emptied first because the message's active calls are applied after
                // the switch, so a full update rebuilds connections from this message alone.
                _connections.Clear();
                _firstName = agent.FirstName;
                _lastName = agent.LastName;
                Number = agent.Number;
                _loggedIn = agent.QueueStatus;
                _available = agent.Available;
                _priority = agent.Priority;
                NotifyInfoChanged();
                // The stat is replaced outright, so a message without a stat also clears the merge
                // base.
                _statsSubj.OnNext(agent.Stat);
                break;
            case ActionType.Updated:
            {
                // A partial update before any full one has nothing to apply to. The return also
                // skips the active-call handling at the end of the method.
                if (_infoSubj.Value == null)
                {
                    return;
                }

                if (ApplyInfoUpdate(agent))
                {
                    NotifyInfoChanged();
                }

                if (agent.Stat != null)
                {
                    // A stat refresh, or a first stat with none known yet, is taken whole.
                    if (agent.Stat.Action == ActionType.FullUpdate || _statsSubj.Value == null)
                    {
                        _statsSubj.OnNext(agent.Stat);
                    }
                    else if (_statsSubj.Value != null)
                    {
                        // Merge overlays the fields carried by the incremental stat onto the last
                        // known values.
                        var mergedStat = _statsSubj.Value.Merge(agent.Stat);
                        _statsSubj.OnNext(mergedStat);
                    }
                }
            }
                break;
        }

        // This runs after the switch for every action, including ones the switch does not handle,
        // unless the early return was taken.
        if (agent.ActiveCalls != null)
        {
            _connections.Edit(updater => LcCacheUpdateUtils.ApplyUpdate(updater, agent.ActiveCalls.Items));
        }
    }

    /// <summary>
    /// ShouldSerializeX acts as a presence check for each field in a partial message. The method
    /// returns true only when a present field differs. For example, a message carrying only
    /// Available=true while _available is already true returns false, so no info is published.
    /// </summary>
    private bool ApplyInfoUpdate(QueueAgent agent)
    {
        bool updated = false;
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
    
    /// <summary>
    /// Builds one snapshot from all current fields, so callers must set the fields before calling
    /// it.
    /// </summary>
    private void NotifyInfoChanged()
    {
        var info = new AgentInfo(_firstName, _lastName, Number, _loggedIn, _available, _priority);
        _infoSubj.OnNext(info);
    }

    private enum MyPhoneSpanFormat
    {
        Seconds,
        Ticks
    }

    /// <summary>
    /// Empty or non-numeric input gives TimeSpan.Zero. For example, "90" in Seconds format is 1:30,
    /// while "90" in Ticks format is 9 microseconds.
    /// </summary>
    private static TimeSpan ToSpan(string ticksTimeSpan, MyPhoneSpanFormat format)
    {
        if (ticksTimeSpan.IsNotEmpty() &&
            long.TryParse(ticksTimeSpan, out long value))
        {
            return format switch
            {
                MyPhoneSpanFormat.Seconds => TimeSpan.FromSeconds(value),
                MyPhoneSpanFormat.Ticks => TimeSpan.FromTicks(value),
                _ => throw new ArgumentException($"Unknown {nameof(MyPhoneSpanFormat)} format `{format}`", nameof(format)),
            };
        }

        return TimeSpan.Zero;
    }

    /// <summary>
    /// The string holds DateTime ticks taken as UTC. Empty or non-numeric input returns null, and a
    /// tick count outside DateTime's range makes the constructor throw.
    /// </summary>
    private static System.DateTime? TicksToDateTime(string ticksDateTime)
    {
        if (ticksDateTime.IsNotEmpty() &&
            long.TryParse(ticksDateTime, out long dateTime))
        {
            return new DateTime(dateTime, DateTimeKind.Utc);
        }

        return null;
    }
    
    private static AgentStat? ConvertStat(QueueAgentStat? stat)
    {
        if (stat == null)
        {
            return null;
        }

        var totDialed = stat.TotalTimesDialed.ParseInt(0);
        var totRefused = stat.TotalTimesRefused.ParseInt(0);
        var totExpired = stat.TotalTimesCallExpired.ParseInt(0);
        var totServiced = stat.TotalCallsServiced.ParseInt(0);
        var totEscalated = stat.TotalCallsEscalated.ParseInt(0);
        // Talk time is parsed as seconds, but logged-in time is parsed as ticks.
        var talkTime = ToSpan(stat.TotalTalkTime, MyPhoneSpanFormat.Seconds);
        var totLoggedIn = ToSpan(stat.TotalLoggedInTime, MyPhoneSpanFormat.Ticks);
        var lastLogin = TicksToDateTime(stat.LastLogInUtc);
        var lastLogOut = TicksToDateTime(stat.LastLogOutUtc);
        return new AgentStat(
            totDialed,
            totRefused,
            totExpired,
            totServiced,
            totEscalated,
            talkTime,
            totLoggedIn,
            lastLogin,
            lastLogOut
        );
    }
}
