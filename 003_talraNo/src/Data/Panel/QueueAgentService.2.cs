using Serilog;
using _talraNo.Data.Network.MyPhone;
using System;
using _talraNo.Data.Contacts;
using _talraNo.Data.Network.Downloads;
using _talraNo.Data.Extensions;
using _talraNo.Data.Util;
using System.Reactive.Linq;
using DynamicData;
using DynamicData.Kernel;
using MyPhone.Notifications;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Settings;
using _talraNo.Data.Chats;
using _talraNo.Data.Network.MyPhone.State.Queues;
using _talraNo.Data.Network.MyPhone.State;
using _talraNo.Data.Profiles;

namespace _talraNo.Data.Panel;

public class QueueAgentService
{
	public QueueAgentService(IProfileRegistry _profileRegistry, IMyPhoneManager _myPhoneManager, INameFormatService _nameFormatService, IAvatarsRepository _avatarsRepository, IExtensionsService _extensionsService, ISchedulerProvider _schedulerProvider, ISettingsService _settingsService, IChatService _chatService, IAsserts _asserts)
	{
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

	private IProfileRegistry profileRegistry;
	private IMyPhoneManager myPhoneManager;
	private INameFormatService nameFormatService;
	private IAvatarsRepository avatarsRepository;
	private IExtensionsService extensionsService;
	private ISchedulerProvider schedulerProvider;
	private ISettingsService settingsService;
	private IChatService chatService;
	private IAsserts asserts;

	//Get a list of extensions to be displayed in the extensions tab.
	public IObservable<IChangeSet<IAgentItemProvider, string>> GetExtensionsStream()
	{
		// Every switch of active profile or session drops the previous pipeline. A null profile or
		// session yields one empty change set, so subscribers still get an initial value.
		return profileRegistry.GetActiveProfileStreamGuid()
			.ObserveOn(schedulerProvider.Single)
			.SwitchMap((_) =>
			{
				string? profileGuid = _;

				if (profileGuid == null)
				{
					return Observable.Return(ChangeSet<IAgentItemProvider, string>.Empty);
				}

				// Shared with Replay(1).RefCount() so every extension provider built under this
				// profile gets the latest name-order value on subscribe without opening its own
				// subscription.
				var isFamilyNameFirstStream = nameFormatService.IsFamilyNameFirstStream
					.ObserveOn(schedulerProvider.Single)
					.Replay(1)
					.RefCount();

				return myPhoneManager.ConnectedSessionOrNullStream(profileGuid)
					.ObserveOn(schedulerProvider.Single)
					.SwitchMap(session =>
					{
						if (session == null)
						{
							return Observable.Return(ChangeSet<IAgentItemProvider, string>.Empty);
						}

						asserts.AssertSingleThread();

						//groups the agents based on their number
						//this is for the list of agents under each extension to know in which queues the agent belongs
						var grouppedAgents = session.State.QueuesRegistry.AllAgents
							.Connect()
							.Do(_ => Do())
							.Group(agent => agent.Item2.Number)
							.SubscribeOn(schedulerProvider.Single)
							.Replay(1).RefCount();

						void Do()
						{
							asserts.AssertSingleThread();
						}

						// Replay(1) comes before DistinctUntilChanged, so late subscribers get the
						// current number immediately and repeated values are suppressed for each
						// subscriber.
						var myNumberStream = session.State.MyInfoStream
							.Select(info => info.Number)
							.Replay(1).RefCount()
							.DistinctUntilChanged();

						var hasProviderStream = chatService.GetChatProvidersStream(profileGuid)
							.Select(providers => providers.Count > 0)
							.Replay(1).RefCount()
							.DistinctUntilChanged();

						var extensionFilterStream = GetExtensionFilterStream();

						//mapping on all extensions. If extension has no agent - an empty group is created.
						//an empty group would create empty value for a "SomeAvailable" property. We don't want this.
						return session.State.GroupsRegistry.ExtensionsToNumberSource
							.Connect()
							.Filter(extensionFilterStream)
							.TransformWithInlineUpdate<IAgentItemProvider, Network.MyPhone.State.Extension, string>(ext =>
							{
								asserts.AssertSingleThread();

								// Watch is keyed by ext.Number and the agents are grouped by agent
								// number, so the two must match as strings exactly or the
								// extension never sees its queues.
								var groupStream = grouppedAgents //grouped agents are based on agent's number. Agent's number is a string.
									.Watch(ext.Number)
									.Select(change =>
									{
										asserts.AssertSingleThread();

										if (change.Reason == ChangeReason.Remove)
										{
											return Optional<IGroup<(IQueue, IAgent), QueueAgentId, string>>.None;
										}
										else
										{
											return Optional.Some(change.Current);
										}
									})
									.StartWith(Optional<IGroup<(IQueue, IAgent), QueueAgentId, string>>.None);

								// The provider is built once per key. Later updates to the same
								// extension go through the inline-update callback below instead of
								// creating a new provider, so its subscriptions survive.
								return new ExtensionAgentItemProvider(profileGuid, ext, avatarsRepository, extensionsService, schedulerProvider, isFamilyNameFirstStream, myNumberStream, hasProviderStream, groupStream);
							}, (item, ext) =>
							{
								((ExtensionAgentItemProvider)item).Update(ext);
							})
							.DisposeMany();
					});
			});
	}

	//Get a list of extensions and agents. So, each queue agent and no unknown extensions.
	public IObservable<IChangeSet<IAgentItemProvider, string>> GetAllQueueAgentsStream()
	{
		return profileRegistry.GetActiveProfileStreamGuid()
			.ObserveOn(schedulerProvider.Single)
			.SwitchMap((_) =>
			{
				string? profileGuid = _;

				if (profileGuid == null)
				{
					return Observable.Return(ChangeSet<IAgentItemProvider, string>.Empty);
				}

				var hasProviderStream = chatService.GetChatProvidersStream(profileGuid)
					.Select(providers => providers.Count > 0)
					.Replay(1).RefCount()
					.DistinctUntilChanged();

				var isFamilyNameFirstStream = nameFormatService.IsFamilyNameFirstStream;

				return myPhoneManager.ConnectedSessionOrNullStream(profileGuid)
					.ObserveOn(schedulerProvider.Single)
					.SwitchMap(session =>
					{
						if (session == null)
						{
							return Observable.Return(ChangeSet<IAgentItemProvider, string>.Empty);
						}

						var extensionFilterStream = GetExtensionFilterStream();

						var extensionsListStream = session.State.GroupsRegistry.ExtensionsToNumberSource
							.Connect()
							.Filter(extensionFilterStream)
							.WhereReasonsAre(ChangeReason.Add, ChangeReason.Remove);

						var myNumberStream = session.State.MyInfoStream
							.Select(info => info.Number)
							.Replay(1).RefCount()
							.DistinctUntilChanged();

						//groups the agents based on their number
						//this is for the list of agents under each extension to know in which queues the agent belongs
						return session.State.QueuesRegistry.AllAgents
							.Connect()
							.Group(agent => agent.Item2.Number)
							.InnerJoin(extensionsListStream, ext => ext.FullNumber, (qAgent, ext) =>
							{
								IAgentItemProvider provider = new AgentItemProvider(profileGuid, avatarsRepository, extensionsService, isFamilyNameFirstStream, myNumberStream, hasProviderStream, qAgent);
								return provider;
							})
							.ChangeKey(key => key.Number);
					});
			});
	}

	/// <summary>
	/// A new filter function is emitted only when the setting actually changes. DynamicData then
	/// re-evaluates every extension against it.
	/// </summary>
	private IObservable<Func<Network.MyPhone.State.Extension, bool>> GetExtensionFilterStream()
	{
		return settingsService.Get(SettingsRegistry.ShowUnregisteredExtensions)
			.ObserveOn(schedulerProvider.Single)
			.DistinctUntilChanged()
			.Select(showUnregistered => new Func<Network.MyPhone.State.Extension, bool>((ext) =>
			{
				// Precedence: && binds tighter than |, so this reads !IsBridge && (IsRegistered |
				// showUnregistered). Bridges are always hidden, and unregistered extensions show
				// only when the setting is on.
				return !ext.IsBridge && ext.IsRegistered | showUnregistered;
			}));
	}

	private void Do(IChangeSet<(IQueue, IAgent), QueueAgentId> _)
	{
		asserts.AssertSingleThread();
	}
}
