/*
 * Wraps one chat participant as a bindable item whose properties recompute each time a new
 * snapshot is pushed through Update. Every snapshot goes into one replaying subject, and each
 * observable property is a projection of it. Number, contact and deletability map directly from
 * the snapshot. The name also follows the profile's family-name-first setting, the status comes
 * from the extension service, and the picture comes from the picture service. Dispose tears down
 * all projections.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Controls;
using _talraNo.Data.Chats.Messages;
using _talraNo.Data.Contacts;
using _talraNo.Data.Extensions;
using _talraNo.Data.Shared;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.Chats.UI;

/// <summary>
/// A lightweight, self-updateable chat participant item.
/// </summary>
public sealed class ChatParticipantItem : ReactiveObject, IDisposable
{
	private readonly BehaviorSubject<ChatParticipant> _participantSubj;
	
	private readonly string _extOnly;
	private readonly string _extBridge;
	private readonly ExtensionStatus _status;
	private readonly UserPictureState _userPictureState;
	private readonly Contact _contact;
	private readonly bool _isFamilyNameFirst;

	private readonly CompositeDisposable _subscriptions = new();
	private readonly InstanceCounter<ChatParticipantItem> _instanceCounter = new();


	public ParticipantId Id { get; }

	public string ProfileGuid { get; }

	[ObservableAsProperty]
	public string Name { get; }

	[ObservableAsProperty]
	public string Number { get; }

	public ChatParticipant Participant { get; }

	[ObservableAsProperty]
	public ExtensionStatus Status { get; }

	/// <summary>
	/// The extension's status line ("201, Away"), or the number of a participant who is no extension.
	/// </summary>
	[ObservableAsProperty]
	public string StatusText { get; }

	[ObservableAsProperty]
	public UserPictureState ImageSource { get; }

	[ObservableAsProperty]
	public Contact Contact { get; }

	[ObservableAsProperty]
	public bool CanBeDeleted { get; }

	/// <summary>
	/// Pushes a new snapshot, and the observable properties recompute from it; Id, ProfileGuid and
	/// Participant keep their constructor values.
	/// </summary>
	public void Update(ChatParticipant participant)
	{
		_participantSubj.OnNext( participant );
	}

	public void Dispose()
	{
		_subscriptions.Dispose();
	}

	public ChatParticipantItem(
		string profileGuid,
		ChatParticipant participant,
		IUserPictureService userPictureService,
		INameFormatService nameFormatService,
		IExtensionsService extensionsService,
		ILocalizationService localizationService,
		ISchedulerProvider schedulerProvider
	)
	{
		// Seeded with the constructor's participant so every projection below has a value as soon
		// as it subscribes, before any Update call.
		_participantSubj = new( participant );

		Id = participant.Id;
		ProfileGuid = profileGuid;
		Participant = participant;

		_contact = participant.Contact;
		_extOnly = _contact?.ExtensionInfo?.ExtensionWithoutPrefix;
		_extBridge = _contact?.ExtensionInfo?.BridgeNumber;

		_contact = participant.Contact;

		_participantSubj
			.Select(participant => participant.Number)
			.ToPropertyEx(this, x => x.Number)
			.DisposeWith(_subscriptions);

		// Each change of the name-order setting resubscribes to the subject, which replays the
		// latest snapshot, so the name is rebuilt at once; Switch drops the projection for the old
		// setting.
		var nameStream = nameFormatService
			.CreateIsFamilyFirstStream(profileGuid)
			.Select(isFamilyNameFirst => _participantSubj
				.Select(p => p.GetDisplayName(isFamilyNameFirst)))
				.Switch();

		nameStream
			.ToPropertyEx(this, x => x.Name)
			.DisposeWith(_subscriptions);

		// A contact without extension details maps to the default tuple (null, null), which the
		// next step turns into a null status without calling the extension service.
		_participantSubj
            .Select(p =>
            {
	            if (p?.Contact?.ExtensionInfo == null)
	            {
		            return default;
	            }

	            return ( p.Contact.ExtensionInfo.ExtensionWithoutPrefix, p.Contact.ExtensionInfo.BridgeNumber );
            })
            .Select(extParams =>
            {
	            if (extParams is { Item1: null, Item2: null })
	            {
		            return Observable.Return((ExtensionStatus)null);
	            }

	            // Switch keeps only the status stream for the latest snapshot's extension, and
	            // results are delivered on the main scheduler.
	            return extensionsService
		            .GetExtensionStatusStream(profileGuid, extParams.Item1, extParams.Item2)
		            .ObserveOn(schedulerProvider.Main);
            })
            .Switch()
            .ToPropertyEx(this, x => x.Status)
            .DisposeWith(_subscriptions);

		// Falls back to the number when there is no status, message or status text, so a
		// non-extension participant with number 555 shows 555.
		this.WhenAnyValue(x => x.Number, x => x.Status, (number, status) => status?.Message?.StatusText ?? number)
			.ToPropertyEx(this, x => x.StatusText)
			.DisposeWith(_subscriptions);

		// A participant without a contact shows the default picture.
		_participantSubj
			.Select(p => p.Contact == null
				? Observable.Return(UserPictureState.Default)
				: userPictureService.GetForContact(profileGuid, p.Contact))
			.Switch()
			.ObserveOn(schedulerProvider.Main)
			.ToPropertyEx(this, x => x.ImageSource)
			.DisposeWith(_subscriptions);

		_participantSubj
			.Select(p => p.Contact)
            .ToPropertyEx(this, x => x.Contact)
            .DisposeWith(_subscriptions);

		_participantSubj
			.Select(participant => participant.CanBeDeleted)
			.ToPropertyEx(this, x => x.CanBeDeleted)
			.DisposeWith(_subscriptions);
	}
}
