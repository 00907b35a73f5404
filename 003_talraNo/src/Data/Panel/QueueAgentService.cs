/*
 * Builds DynamicData change-set streams of agent item providers for whichever profile is active.
 * Each public method follows the active profile guid on the single scheduler and switches to a
 * per-profile stream, which in turn follows that profile's connected session and emits one empty
 * change set when there is no profile or no session. One stream makes an item per extension that
 * passes the settings filter, with each item watching its own queue memberships. The other joins
 * queue memberships, grouped by agent number, with extensions, so it yields one item per queued
 * agent that has a matching extension. Items are disposed once they leave the set.
 */
using System;
using System.Reactive.Linq;
using DynamicData;
using DynamicData.Kernel;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Chats;
using _talraNo.Data.Contacts;
using _talraNo.Data.Extensions;
using _talraNo.Data.Network.Downloads;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Network.MyPhone.State;
using _talraNo.Data.Profiles;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using Queues = _talraNo.Data.Network.MyPhone.State.Queues;

namespace _talraNo.Data.Panel {
    /// <summary>
    ///     Service for providing agent items based on the active profile.
    /// </summary>
    public class QueueAgentService {
        /// <summary>
        /// The dependencies are assigned once by the constructor, and every stream below is built
        /// from them lazily, per profile and per session.
        /// </summary>
        private IProfileRegistry profileRegistry;
        private IMyPhoneManager myPhoneManager;
        private INameFormatService nameFormatService;
        private IAvatarsRepository avatarsRepository;
        private IExtensionsService extensionsService;
        private ISchedulerProvider schedulerProvider;
        private ISettingsService settingsService;
        private IChatService chatService;
        private IAsserts asserts;

        /// <summary>
        ///     Initializes a new instance of the <see cref="QueueAgentService" /> class.
        /// </summary>
        /// <param name="_profileRegistry">The profile registry instance.</param>
        /// <param name="_myPhoneManager">The MyPhone manager instance.</param>
        /// <param name="_nameFormatService">The name format service instance.</param>
        /// <param name="_avatarsRepository">The avatars repository instance.</param>
        /// <param name="_extensionsService">The extension service instance.</param>
        /// <param name="_schedulerProvider">The scheduler provider instance.</param>
        /// <param name="_settingsService">The settings service instance.</param>
        /// <param name="_chatService">The chat service instance.</param>
        /// <param name="_asserts">The asserts utility instance.</param>
        public QueueAgentService(
            IProfileRegistry _profileRegistry,
            IMyPhoneManager _myPhoneManager,
            INameFormatService _nameFormatService,
            IAvatarsRepository _avatarsRepository,
            IExtensionsService _extensionsService,
            ISchedulerProvider _schedulerProvider,
            ISettingsService _settingsService,
            IChatService _chatService,
            IAsserts _asserts) {
            // The constructor only stores the references as given, and nothing is subscribed until
            // one of the stream methods is called.
            profileRegistry = _profileRegistry;
            myPhoneManager = _myPhoneManager;
            nameFormatService = _nameFormatService;
            avatarsRepository = _avatarsRepository;
            extensionsService = _extensionsService;
            schedulerProvider = _schedulerProvider;
            settingsService = _settingsService;
            chatService = _chatService;
            asserts = _asserts;
        }

        /// <summary>
        ///     Returns an observable of agent item providers for the active profile.
        ///     WARNING: Needs high performance resources, use it wisely.
        /// </summary>
        /// <returns>An observable of agent item providers.</returns>
        public IObservable<IChangeSet<IAgentItemProvider, string>> GetExtensionsStream() {
            // Observing on the single scheduler means the per-profile stream is chosen on the
            // thread that createExtensionProviders asserts on.
            var activeProfileStream = profileRegistry
                .GetActiveProfileGuidStream()
                .ObserveOn(schedulerProvider.Single);

            var stream =
                from profileGuid in activeProfileStream
                select getExtensionsStream(profileGuid);

            // Each new profile guid produces a new inner stream, and SwitchChangeSet flattens them
            // into the one change-set stream the caller sees.
            return stream.SwitchChangeSet();
        }

        /// <summary>
        ///     Gets an observable stream of changes to all queue agents for the active profile.
        ///     WARNING: Needs high performance resources, use it wisely.
        /// </summary>
        /// <returns>An observable stream of changes to queue agents.</returns>
        public IObservable<IChangeSet<IAgentItemProvider, string>> GetAllQueueAgentsStream() {
            // This uses the same profile-following pattern as GetExtensionsStream, but with the
            // queue-agent join as the inner stream.
            var activeProfileStream = profileRegistry
                .GetActiveProfileGuidStream()
                .ObserveOn(schedulerProvider.Single);

            var stream =
                from profileGuid in activeProfileStream
                select getAllAgentsStream(profileGuid);

            return stream.SwitchChangeSet();

            // With no active profile the result is a single empty change set, so subscribers still
            // get a first emission.
            IObservable<IChangeSet<IAgentItemProvider, string>> getAllAgentsStream(string profileGuid) {
                if (profileGuid == null) {
                    return Observable.Return(ChangeSet<IAgentItemProvider, string>.Empty);
                }

                // This is true when the profile has at least one chat provider, and it is shared
                // and replayed to every item. DistinctUntilChanged drops repeats, so provider
                // counts of 1 and then 2 emit true only once.
                var hasProviderStream =
                    chatService
                        .GetChatProvidersStream(profileGuid)
                        .Select(providers => providers.Count > 0)
                        .Replay(1)
                        .RefCount()
                        .DistinctUntilChanged();

                // Unlike getExtensionsStream, the name-order stream is passed to items here
                // without ObserveOn or Replay.
                var isFamilyNameFirstStream = nameFormatService.IsFamilyNameFirstStream;

                var stream =
                    myPhoneManager
                        .ConnectedSessionOrNullStream(profileGuid)
                        .ObserveOn(schedulerProvider.Single)
                        .Select(session => {
                            if (session is null) {
                                // When there is no connected session, the agent set is empty for
                                // that profile until a session appears.
                                return Observable.Return(ChangeSet<IAgentItemProvider, string>.Empty);
                            }

                            // Only Add and Remove pass through, so an updated extension does not
                            // rebuild the joined agent item. Removal by the filter, for example
                            // after the setting is switched off, still drops the item.
                            var extensionsStream = session.State.GroupsRegistry.ExtensionsToNumberSource
                                .Connect()
                                .Filter(GetExtensionFilterStream(), true)
                                .WhereReasonsAre(ChangeReason.Add, ChangeReason.Remove);

                            // This holds the current user's own number, shared among items and
                            // emitted only when it changes.
                            var myNumberStream = session.State.MyInfoStream
                                .Select(info => info.Number)
                                .Replay(1)
                                .RefCount()
                                .DistinctUntilChanged();

                            // Memberships are grouped by agent number, so an agent in two queues
                            // forms one group. The inner join emits an item only while an
                            // extension with the same FullNumber exists, for example agent 101 in
                            // two queues with extension 101 gives one item. ChangeKey replaces the
                            // join key with the item's number, and DisposeMany disposes items as
                            // they are removed.
                            return session.State.QueuesRegistry.AllAgents
                                .Connect()
                                .Group(qAgent => qAgent.agent.Number)
                                .InnerJoin(extensionsStream, ext => ext.FullNumber, (qAgent, ext) => {
                                    IAgentItemProvider item = new AgentItemProvider(
                                        profileGuid,
                                        avatarsRepository,
                                        extensionsService,
                                        isFamilyNameFirstStream,
                                        myNumberStream,
                                        hasProviderStream,
                                        qAgent);
                                    // The result is typed as the interface so the join produces
                                    // IAgentItemProvider values directly.
                                    return item;
                                })
                                .ChangeKey(item => item.Number)
                                .DisposeMany();
                        });

                return stream.SwitchChangeSet();
            }
        }

        /// <summary>
        ///     Returns an observable filter for extensions based on whether they should show unregistered extensions.
        /// </summary>
        /// <returns>An observable filter for extensions.</returns>
        private IObservable<Func<Extension, bool>> GetExtensionFilterStream() {
            // Because | binds tighter than &&, the predicate is !IsBridge && (IsRegistered |
            // showUnregistered). With the setting off, an unregistered non-bridge extension is
            // hidden, and bridges are always hidden. Each distinct setting value makes Filter
            // re-evaluate every extension.
            return settingsService
                .Get(SettingsRegistry.ShowUnregisteredExtensions)
                .ObserveOn(schedulerProvider.Single)
                .DistinctUntilChanged()
                .Select(showUnregistered =>
                    new Func<Extension, bool>(ext =>
                        !ext.IsBridge
                        && ext.IsRegistered | showUnregistered));
        }

        /// <summary>
        ///     Returns an observable of agent item providers for the specified profile.
        /// </summary>
        /// <param name="profileGuid">The profile GUID.</param>
        /// <returns>An observable of agent item providers.</returns>
        private IObservable<IChangeSet<IAgentItemProvider, string>> getExtensionsStream(string profileGuid) {
            // A null guid yields one empty change set, matching getAllAgentsStream.
            if (profileGuid == null) {
                return Observable.Return(ChangeSet<IAgentItemProvider, string>.Empty);
            }

            // This stream is replayed so that each extension item receives the current name order
            // as soon as it subscribes.
            var isFamilyNameFirstStream = nameFormatService
                .IsFamilyNameFirstStream
                .ObserveOn(schedulerProvider.Single)
                .Replay(1)
                .RefCount();

            // Each new session, or a null session, replaces the previous inner stream, so items
            // belong to exactly one session.
            return myPhoneManager
                .ConnectedSessionOrNullStream(profileGuid)
                .ObserveOn(schedulerProvider.Single)
                .Select(session =>
                    session is null
                        ? Observable.Return(ChangeSet<IAgentItemProvider, string>.Empty)
                        : createExtensionProviders(session))
                .SwitchChangeSet();

            IObservable<IChangeSet<IAgentItemProvider, string>> createExtensionProviders(IMyPhoneSession session) {
                // This runs inside the Select that follows ObserveOn(schedulerProvider.Single), so
                // it is expected to run on that thread.
                asserts.AssertSingleThread();

                // One grouping of queue memberships by agent number is shared by all extension
                // items through RefCount, which hands each later item the whole grouping, and each
                // item watches only its own number.
                // SubscribeOn keeps the subscription to AllAgents on the single thread.
                var grouppedAgents =
                    session
                        .State
                        .QueuesRegistry
                        .AllAgents
                        .Connect()
                        .Do(_ => asserts.AssertSingleThread())
                        .Group(agent => agent.agent.Number)
                        .SubscribeOn(schedulerProvider.Single)
                        .RefCount();

                // The own-number stream is built per session from that session's MyInfoStream.
                var myNumberStream =
                    session.State.MyInfoStream
                        .Select(info => info.Number)
                        .Replay(1)
                        .RefCount()
                        .DistinctUntilChanged();

                // The provider flag is built per session here, and all extension items of the
                // session share it.
                var hasProviderStream =
                    chatService
                        .GetChatProvidersStream(profileGuid)
                        .Select(providers => providers.Count > 0)
                        .Replay(1)
                        .RefCount()
                        .DistinctUntilChanged();

                // One ExtensionAgentItemProvider is created per filtered extension. On an update,
                // the existing item receives Update(ext) instead of being replaced, so its
                // subscriptions survive. The cast relies on the factory creating only
                // ExtensionAgentItemProvider.
                return session
                    .State
                    .GroupsRegistry
                    .ExtensionsToNumberSource
                    .Connect()
                    .Filter(GetExtensionFilterStream(), true)
                    .TransformWithInlineUpdate<IAgentItemProvider, Extension, string>(ext => {
                            // Item creation is checked to happen on the single thread, like the
                            // grouped membership updates.
                            asserts.AssertSingleThread();

                            // Each item gets only the memberships for its own ext.Number from the
                            // shared grouping, observed back on the single thread.
                            return new ExtensionAgentItemProvider(
                                profileGuid,
                                ext,
                                avatarsRepository,
                                extensionsService,
                                schedulerProvider,
                                isFamilyNameFirstStream,
                                myNumberStream,
                                hasProviderStream,
                                grouppedAgents
                                    .Watch(ext.Number)
                                    .ObserveOn(schedulerProvider.Single)
                                    .Select(x => {
                                        asserts.AssertSingleThread();
                                        // When a group is removed, for example after the agent
                                        // leaves its last queue, the item receives None. Add and
                                        // Update both pass the current group. StartWith(None) lets
                                        // an item with no queue membership start in that state
                                        // immediately.
                                        return x.Reason == ChangeReason.Remove
                                            ? Optional<IGroup<(Queues::IQueue, Queues::IAgent), Queues::QueueAgentId, string>>.None
                                            : Optional.Some(x.Current);
                                    })
                                    .StartWith(Optional<IGroup<(Queues::IQueue, Queues::IAgent), Queues::QueueAgentId, string>>.None));
                        },
                        (item, ext) => ((ExtensionAgentItemProvider)item).Update(ext))
                    .DisposeMany();
            }
        }
    }
}
