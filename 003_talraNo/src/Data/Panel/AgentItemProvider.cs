/*
 * Builds the live data of one agent row in the manager panel. Both providers feed AgentData.Create
 * with a stream of the colleague's extension and a stream of queue memberships. Create joins these
 * with the name order, the user's own number and the provider flag into AgentDataItem values.
 * AgentItemProvider starts from a group of queue agents keyed by number and looks the extension
 * up. ExtensionAgentItemProvider starts from an extension it is handed, and its memberships may
 * appear or vanish as the group does.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DynamicData;
using DynamicData.Kernel;
using ReactiveUI;
using _talraNo.Data.Chats;
using _talraNo.Data.Contacts;
using _talraNo.Data.Extensions;
using _talraNo.Data.Network.Downloads;
using _talraNo.Data.Network.MyPhone.State.Queues;
using _talraNo.Data.Util;
using Extension = _talraNo.Data.Network.MyPhone.State.Extension;

namespace _talraNo.Data.Panel;

/// <summary>
/// A queue agent of the manager panel (QueueAgentService.GetAllQueueAgentsStream): the agent's number
/// with its memberships in the queues; name, mail and status come from the colleague of that number.
/// </summary>
public sealed class AgentItemProvider : IAgentItemProvider
{
    public AgentItemProvider(string profileGuid,
        IAvatarsRepository avatarsRepository,
        IExtensionsService extensionsService,
        IObservable<bool> isFamilyNameFirstStream,
        IObservable<string> myNumberStream,
        IObservable<bool> hasProviderStream,
        IGroup<(IQueue Queue, IAgent Agent), QueueAgentId, string> agents)
    {
        // The group's key is the agent's number, which is also what the extension is looked up by.
        Number = agents.Key;
        // WhereNotNull holds the row back until an extension with this number is known;
        // CombineLatest in Create emits nothing before that.
        DataStream = AgentData.Create(profileGuid, extensionsService, extensionsService.GetExtensionByNumberStream(profileGuid, Number).WhereNotNull(),
            AgentData.QueueInfos(agents.Cache.Connect()), isFamilyNameFirstStream, myNumberStream, hasProviderStream);
    }

    public string Number { get; }

    public IObservable<AgentDataItem> DataStream { get; }
}

/// <summary>
/// A colleague of the manager panel's team view (QueueAgentService.GetExtensionsStream), with the queues
/// the colleague is an agent of, if any. Update hands on a new snapshot of the extension.
/// </summary>
public sealed class ExtensionAgentItemProvider : IAgentItemProvider, IDisposable
{
    /// <summary>
    /// Holds the latest extension snapshot and replays it to each new subscriber of DataStream, so
    /// a late subscriber starts from the current value.
    /// </summary>
    private readonly BehaviorSubject<Extension> _extSubj;

    public ExtensionAgentItemProvider(string profileGuid,
        Extension extension,
        IAvatarsRepository avatarsRepository,
        IExtensionsService extensionsService,
        ISchedulerProvider schedulerProvider,
        IObservable<bool> isFamilyNameFirstStream,
        IObservable<string> myNumberStream,
        IObservable<bool> hasProviderStream,
        IObservable<Optional<IGroup<(IQueue Queue, IAgent Agent), QueueAgentId, string>>> agentsStream)
    {
        Number = extension.FullNumber;
        _extSubj = new BehaviorSubject<Extension>(extension);
        // When the number is an agent of no queue, the memberships are an empty array, so the row
        // still appears; Switch drops the old group's subscription when a new group arrives.
        var queueInfos = agentsStream
            .Select(agents => agents.HasValue
                ? AgentData.QueueInfos(agents.Value.Cache.Connect())
                : Observable.Return<IReadOnlyCollection<QueueAgentInfo>>(Array.Empty<QueueAgentInfo>()))
            .Switch();
        // DistinctUntilChanged skips an Update whose snapshot equals the current one by Equals;
        // results are delivered on the single scheduler.
        DataStream = AgentData.Create(profileGuid, extensionsService, _extSubj.DistinctUntilChanged(), queueInfos,
            isFamilyNameFirstStream, myNumberStream, hasProviderStream)
            .ObserveOn(schedulerProvider.Single);
    }

    public string Number { get; }

    public IObservable<AgentDataItem> DataStream { get; }

    /// <summary>
    /// Each call pushes a new snapshot, which rebuilds the status stream and the row.
    /// </summary>
    public void Update(Extension extension) => _extSubj.OnNext(extension);

    /// <summary>
    /// Completing the subject ends the extension stream, but DataStream itself keeps going while
    /// the other sources are still live.
    /// </summary>
    public void Dispose() => _extSubj.OnCompleted();
}

/// <summary>What both providers build an agent row from.</summary>
internal static class AgentData
{
    /// <summary>The agent's memberships, one per queue, in queue order; each follows its queue's name, the agent's login and statistics.</summary>
    public static IObservable<IReadOnlyCollection<QueueAgentInfo>> QueueInfos(IObservable<IChangeSet<(IQueue Queue, IAgent Agent), QueueAgentId>> agents)
    {
        // TransformOnObservable keeps one live item per queue-agent pair; the null start value
        // lets an item appear before statistics arrive, with stat != null passed as a flag.
        return agents
            .TransformOnObservable(qAgent => qAgent.Queue.Name.CombineLatest(qAgent.Agent.InfoStream, qAgent.Agent.StatisticsStream.StartWith((AgentStat)null),
                (queueName, info, stat) => new QueueAgentInfo(qAgent.Agent.Id, qAgent.Queue.Id, queueName, stat != null, info.LoggedIn)))
            .ToCollection()
            .Select(infos => (IReadOnlyCollection<QueueAgentInfo>)infos.OrderBy(info => info.QueueId).ToArray());
    }

    public static IObservable<AgentDataItem> Create(string profileGuid,
        IExtensionsService extensionsService,
        IObservable<Extension> extStream,
        IObservable<IReadOnlyCollection<QueueAgentInfo>> queueInfosStream,
        IObservable<bool> isFamilyNameFirstStream,
        IObservable<string> myNumberStream,
        IObservable<bool> hasProviderStream)
    {
        // A new status text stream is built for each extension snapshot, and Switch drops the
        // previous one.
        var statusStream = extStream.Select(ext => extensionsService.GetExtensionSimpleTextStatusStream(profileGuid, ext)).Switch();
        // Emits only after all six sources have each emitted once, then again on any change.
        return extStream.CombineLatest(statusStream, queueInfosStream, isFamilyNameFirstStream, myNumberStream, hasProviderStream,
            (ext, status, queueInfos, isFamilyNameFirst, myNumber, hasProvider) =>
            {
                // The formatted name follows the user's name-order setting and is reused for the
                // call source.
                var name = Name.FormatName(isFamilyNameFirst, ext.FirstName, ext.LastName);
                // A null email or status becomes an empty string.
                return new AgentDataItem(ext.FullNumber, name, ext.Email ?? string.Empty, queueInfos, extensionsService.GetExtStatusType(ext),
                    status ?? string.Empty, profileGuid, CallContextCommunicationSource.Create(ext, myNumber, name),
                    ChatContextCommunicationSource.Create(ext, myNumber), hasProvider);
            });
    }
}
