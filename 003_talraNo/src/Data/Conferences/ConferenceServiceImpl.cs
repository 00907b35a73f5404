/*
 * Exposes a phone profile's conferences as observable streams and turns user actions into server
 * requests. Live conferences are read from the connected session's state and converted using the
 * user's own number, which also merges regular and web-meeting participants into one list.
 * Schedules are fetched by schedule id and pin and converted from the server's
 * scheduled-conference message. They are then matched against contacts, by numbers first and then
 * by the emails left over. Creation takes either an audio path, which upserts a scheduled
 * conference and waits for it to appear in the live list, or a video path, which sends a web
 * meeting state. Streams built on the session restart through SwitchMap on every session change
 * and yield empty, false or null results while disconnected.
 */
using System.Collections.Immutable;
using System.Reactive;
using System.Reactive.Linq;
using _talraNo.Data.Contacts;
using _talraNo.Data.Dialer;
using _talraNo.Data.Extensions;
using _talraNo.Data.Extensions.Repositories;
using _talraNo.Data.Network.MyPhone;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using _talraNo.Data.Util;
using _talraNo.Telephony;
using Microsoft.Extensions.Logging;
using static System.String;
using GenericMessage = MyPhone.Notifications.GenericMessage;
using LConConference = _talraNo.Telephony.LocConnection.Conference;
using Contact = _talraNo.Data.Contacts.Contact;
using ContactType = _talraNo.Data.Contacts.ContactType;


namespace _talraNo.Data.Conferences;

/// <summary>
/// Holds no mutable state beyond the injected services and two constants, so each method builds its
/// result only from these services and its arguments.
/// </summary>
internal sealed class ConferenceServiceImpl(
	IMyPhoneManager _myPhoneManager,
	ILocalizationService _locService,
	IContactResolver _contactResolver,
	INameFormatService _nameFormatService,
	INumberSanitizer _numberSanitizer,
	IActiveConferenceService _activeConferenceService,
	ISystemExtensionRepository _systemExtensionRepository,
	ISchedulerProvider _schedulerProvider
) : IConferenceService
{
	/// <summary>
	/// Sent as ParticipantsProperties on every web meeting that CreateVideoConference creates.
	/// </summary>
	private const string WebMeetingParticipantProps = "AVT";
	/// <summary>
	/// Joins every list sent to the server; CreateParticipants and UpdateParticipants split on the
	/// same comma.
	/// </summary>
	private const string NumberSeparator = ",";

	public IObservable<ReadOnlyList<Conference>> GetConferencesStream(string profileGuid)
	{
		return _myPhoneManager
			.ConnectedSessionOrNullStream(profileGuid)
			.SwitchMap(session =>
			{
				if (session == null) return Observable.Return(ReadOnlyList<Conference>.Empty);
				// Take(1) fixes the user's number for the lifetime of this session, so later
				// changes to my info do not rebuild the list.
				return session.State.MyInfoStream.Take(1)
					.SwitchMap(myInfo =>
					{
						string myNumber = myInfo.Number;
						return session.State.ConferencesStream
							.Select(confs => confs.Items
								.Select(conf => ConvertConf(profileGuid, conf, myNumber))
								.ToReadOnlyList()
							);
					});
			})
			.DistinctUntilChanged();
	}

	/// <summary>
	/// The title is localized from the category and the owner: the user's own ad hoc conferences
	/// get a fixed title, and other owners' conferences get their contact display name, or their
	/// bare extension when that name is empty.
	/// </summary>
	public IObservable<string> GetName(string profileGuid, LConConference conf)
	{
		// Calls that are not conferences get an empty title. Scheduled ones use their stored name and need
		// no session.
		if (conf.Category == ConferenceCategory.NotAConference) return Observable.Return(Empty);
		if (conf.Category == ConferenceCategory.Scheduled) return Observable.Return(_locService.GetString("t_ScheduledConfTitle/Text", conf.ConfName));
		return _myPhoneManager.ConnectedSessionOrNullStream(profileGuid)
			.SwitchMap(session =>
			{
				if (session == null) return Observable.Return(Empty);
				// Unlike the list streams, this takes no Take(1), so the title is rebuilt whenever
				// my info changes.
				return session.State.MyInfoStream
					.SwitchMap(myInfo =>
					{
						if (conf.OwnerExtension == myInfo.Number)
						{
							// Only ad hoc categories are expected here; any other category owned
							// by the user errors the stream rather than returning a title.
							string str = conf.Category switch
							{
								ConferenceCategory.AdHocPublic => "t_YourAdHocConfTitle/Text",
								ConferenceCategory.AdHocPrivate => "t_YourPrivateConfTitle/Text",
								_ => throw new Exception("Unexpected owner extension")
							};
							return Observable.Return(_locService.GetString(str));
						}
						return _contactResolver.ResolveNumber(profileGuid, conf.OwnerExtension)
							.SwitchMap(contact =>
								_nameFormatService.CreateIsFamilyFirstStream(profileGuid).Take(1)
									.Select(isFamilyNameFirst =>
									{
										string? nameOrNumber = contact?.GetDisplayName(isFamilyNameFirst, false);
										string name = IsNullOrEmpty(nameOrNumber) ? conf.OwnerExtension : nameOrNumber;
										string nameStrKey = conf.Category switch
										{
											ConferenceCategory.AdHocPublic => "t_AdHocConfTitle/Text",
											ConferenceCategory.AdHocPrivate => "t_PrivateConfTitle/Text",
											_ => throw new Exception("Unexpected owner extension")
										};
										return _locService.GetString(nameStrKey, name);
									})
							);
					});
			});
	}

	/// <summary>
	/// Joins local connections into one conference by sending one join request per connection. For
	/// example, lcIds [5, 8, 9] with isConference false sends 5 as ConferenceParticipant and 8 and
	/// 9 as AdHocConferenceParticipant. With isConference true, the first id gets no request and
	/// the rest are sent as ConferenceParticipant.
	/// </summary>
	public IObservable<Unit> CreatePrivateConf(string profileGuid, bool isConference, params int[] lcIds)
	{
		if (lcIds.IsEmpty()) throw new ArgumentException(@"Local connection ids must be not empty", nameof(lcIds));

		IEnumerable<RequestJoinCallParticipantsToConference> requests = lcIds.Skip(1).Select(lcId =>
		{
			return new RequestJoinCallParticipantsToConference
			{
				IsLocal = true,
				LocalConnectionId = lcId,
				Participants = isConference
					? OptConnectParticipant.ConferenceParticipant
					: OptConnectParticipant.AdHocConferenceParticipant
			};
		});
		// For an ad hoc join, the first connection goes first and joins as ConferenceParticipant,
		// ahead of the others.
		if (!isConference)
		{
			RequestJoinCallParticipantsToConference moderatorRequest = new RequestJoinCallParticipantsToConference
			{
				IsLocal = true,
				LocalConnectionId = lcIds.First(),
				Participants = OptConnectParticipant.ConferenceParticipant
			};
			requests = requests.Prepend(moderatorRequest);
		}
		return _myPhoneManager.ConnectedSessionOrErrorStream(profileGuid).SwitchMap(session =>
		{
			// Happens when isConference is true and only one id is given: the stream completes
			// without emitting.
			if (requests.None()) return Observable.Empty<Unit>();
			// Zip waits for one result from every request; if any fails, all collected errors are
			// raised together as a single AggregateException.
			return requests.Select(request => session.PerformRequest(request.ToGm()).ToResult()).Zip()
				.Select(results =>
				{
					if (results.Any(result => result.IsFailure()))
						throw new AggregateException("Errors occurred during creating of the private conference",
							results.SelectNotNull(result => result.GetError()));
					return Unit.Default;
				});
		});
	}

	/// <summary>
	/// An active conference is finished through the active conference service. Otherwise the
	/// schedule is fetched first, which fails if it does not exist, and the scheduled conference is
	/// then deleted by type.
	/// </summary>
	public IObservable<Unit> DeleteConference(string profileGuid, ScheduleId scheduleId,
		ConferencePin pin, ConferenceId confId, ConfType type, bool isActive)
	{
		if (isActive)
		{
			return _activeConferenceService.FinishConf(profileGuid, pin, false);
		}
		IObservable<ConfSchedule> requestSchedule = RequestSchedule(profileGuid, scheduleId, pin);
		return requestSchedule
			.SwitchMap(schedule =>
			{
				IObservable<Unit> deleteRequest = DeleteScheduledConference(profileGuid, type, scheduleId, pin);
				return deleteRequest.SwitchMap(_ =>
				{
					// Emits a single Unit after the delete succeeds, whatever the calendar type
					// is.
					return schedule.CalendarType switch
					{
						_ => Observable.Return(Unit.Default)
					};
				});
			});
	}

	/// <summary>
	/// Asks the server for a fresh schedule template with recommended times and resolves its
	/// participants against contacts.
	/// </summary>
	public IObservable<ResolvedConfSchedule> GetConferenceTemplate(string profileGuid, IEnumerable<string> numbers)
	{
		return RequestScheduleTemplate(profileGuid)
			.SwitchMap(schedule => ResolveSchedule(profileGuid, schedule));
	}

	public IObservable<ConfSchedule> CreateConference(string profileGuid, CreateConfRequest request)
	{
		if (request.IsVideo) return CreateVideoConference(profileGuid, request);
		return CreateAudioConference(profileGuid, request);
	}

	/// <summary>
	/// Same conversion as GetConferencesStream, but for one id; emits null while disconnected or
	/// while no conference has that id.
	/// </summary>
	public IObservable<Conference?> GetConferenceStream(string profileGuid, ConferenceId conferenceId)
	{
		return _myPhoneManager.ConnectedSessionOrNullStream(profileGuid)
			.SwitchMap(session =>
			{
				if (session == null) return Observable.Return((Conference?)null);
				return session.State.MyInfoStream.Take(1)
					.SwitchMap(myInfo =>
					{
						string myNumber = myInfo.Number;
						return session.State.ConferencesStream
							.Select(confs => confs.Items.FirstOrDefault(conf => conf.Id == conferenceId.Value))
							.Select(conf => conf is not null ? ConvertConf(profileGuid, conf, myNumber) : null);
					});
			})
			.DistinctUntilChanged();
	}

	public IObservable<bool> ServerCallsToParticipantsStream(string profileGuid)
	{
		return _myPhoneManager.ConnectedSessionOrNullStream(profileGuid)
			.SwitchMap(session =>
			{
				if (session == null) return Observable.Return(false);
				return session.State.SystemParametersStream.Select(sysParams => sysParams.ConfCallParticipants);
			}).DistinctUntilChanged();
	}

	/// <summary>
	/// Empty or null strings become null instead of being parsed.
	/// </summary>
	private static DateTimeOffset? ParseTime(string time)
	{
		if (IsNullOrEmpty(time)) return null;
		return DateTimeUtils.ToDateTimeOffset(time);
	}

	/// <summary>
	/// Groups the regular and web-meeting entries by number and keeps every active entry in a
	/// group; a group with no active entry keeps only its highest Id. For example, number 101 with
	/// Id 3 Connected and Id 7 Disconnected yields only Id 3, while two Disconnected entries with
	/// Id 3 and Id 7 yield Id 7.
	/// </summary>
	private static ReadOnlyList<ConfParticipant> MergeParticipants(string myNumber,
		IEnumerable<ConferenceParticipant> participants, IEnumerable<ConferenceParticipant> wmParticipants)
	{
		return participants.Concat(wmParticipants)
			.Where(IsMeaningfulParticipant)
			.GroupBy(x => x.Number)
			.SelectMany(group => group
				.Where(p => IsActiveParticipant(p.Status))
				.DefaultIfEmpty(group.MaxBy(p => p.Id))
				.Select(p => new ConfParticipant(
					new ConfParticipantId(p.Id), p.DisplayName, p.Number, p.Status.Convert(), myNumber == p.Number))
			).ToReadOnlyList();
	}

	/// <summary>
	/// Drops placeholder entries: an entry with no number and no display name is kept only when its
	/// status is not one of the three planning-related statuses.
	/// </summary>
	private static bool IsMeaningfulParticipant(ConferenceParticipant p)
	{
		return p.Number.IsNotEmpty() || p.DisplayName.IsNotEmpty() || p.Status
			is not (ConferenceParticipantStatus.PegasusCompleted or ConferenceParticipantStatus.PegasusIncompleted
			or ConferenceParticipantStatus.Planning);
	}

	/// <summary>
	/// The helpers are checked in order, so a conference that counts as the user's private one
	/// takes the private title even if it would also count as ad hoc.
	/// </summary>
	private string GetConfName(ConferencePin pin,
		string myNumber, ScheduleId scheduleId, string? ownedBy, string confName)
	{
		return ConferenceHelpers.IsMyPrivateConf(pin, myNumber)
			? _locService.GetString("t_YourPrivateConfTitle/Text")
			: ConferenceHelpers.IsMyAddHocConf(pin, myNumber, scheduleId, ownedBy)
				? _locService.GetString("t_YourAdHocConfTitle/Text")
				: confName;
	}

	private IObservable<ConfSchedule> CreateAudioConference(string profileGuid, CreateConfRequest request)
	{
		return _myPhoneManager.ConnectedSessionOrErrorStream(profileGuid)
			.SwitchMap(session =>
			{
				return session.State.MyInfoStream.Take(1).SwitchMap(myInfo =>
				{
					// Internal participants are the extension items of contacts marked
					// LocalExtension, plus the user's own number, with duplicates removed and
					// joined by commas.
					string internPart = request.Participants.Where(IsLocalExtension)
#pragma warning disable CA1416
						.SelectMany(selectedCi => selectedCi.Items
							.Where(ci => ci.Type == CommunicationType.Extension)
#pragma warning restore CA1416
							.Select(ci => ci.Value)).Append(myInfo.Number)
						.Distinct().JoinToString(NumberSeparator);
					// External numbers take each non-email item of every participant; Other items
					// are kept only for bridge extension contacts. Each value is sanitized, and
					// any that become empty after sanitizing are dropped.
					string externPart = request.Participants.SelectMany(selectedCi =>
					{
						var isBridgeExt = selectedCi.Contact?.Type == ContactType.BridgetExtension;
						return selectedCi.Items
							.Where(ci => ci.Type != CommunicationType.Email && (isBridgeExt || ci.Type != CommunicationType.Other))
							.Select(ci => _numberSanitizer.SanitizeNumber(ci.Value))
							.Where(number => number.IsNotEmpty());
					}).Distinct().JoinToString(NumberSeparator);
					// Contact emails are de-duplicated first and request.Emails is then appended
					// as is, so an address found in both places can appear twice.
					string emails = request.Participants.SelectMany(selectedCi => selectedCi.Items
#pragma warning restore CA1416
						.Where(ci => ci.Type == CommunicationType.Email)
						.Select(ci => ci.Value))
						.Distinct()
						.Concat(request.Emails)
						.JoinToString(NumberSeparator);

					// The creator is always added as a moderator, and the list is de-duplicated
					// when it is joined.
					IEnumerable<string?> mods = request.Moderators.Append(myInfo.Number);
					CalendarType calendarType = request.CalendarType;

					MyPhone.Notifications.RequestUpsertScheduledConference createConfRequest = new()
					{
						ConferencePIN = request.Pin.Value,
						StartAtUTC = DateTimeUtils.ToMyPhoneTimestamp(request.StartTime),
						EndAtUTC = DateTimeUtils.ToMyPhoneTimestamp(request.EndTime),
						Name = request.Name,
						Description = request.Description,
						Moderators = mods.Distinct().JoinToString(NumberSeparator),
						InternalParticipants = internPart,
						CallToExternalNumbers = externPart,
						ExternalNumberOfConference = request.ExternalConfNumber,
						Emails = emails,
						DisableUserInteractions = request.DisableUserInteractions,
						CalendarType = calendarType.Convert()
					};

					return session.PerformRequest(createConfRequest.ToGm()).SwitchMap(a =>
					{
						// The upsert response is not used; the new conference is found instead by
						// matching pin in the live list. If it does not appear within 10 seconds
						// on the main scheduler, the stream errors with a timeout, and otherwise
						// the full schedule is fetched.
						IObservable<Conference> createdConf = GetConferencesStream(profileGuid)
							.SelectNotNull(conferences => conferences.FirstOrDefault(conf => conf.Pin == request.Pin))
							.Take(1)
							.Timeout(TimeSpan.FromSeconds(10), _schedulerProvider.Main);
						return createdConf
							.SwitchMap(conf => RequestSchedule(profileGuid, conf.ScheduleId, conf.Pin));
					});
				});
			});
	}

	private static bool IsLocalExtension(SelectedParticipant selectedCi)
	{
		return selectedCi.Contact?.Type == ContactType.LocalExtension;
	}

	/// <summary>
	/// Builds a web meeting from the selected items: emails become non-moderator guests, and Other
	/// items become extensions that are moderators when they are the user or appear in
	/// request.Moderators. Items of any other type are dropped.
	/// </summary>
	private IObservable<ConfSchedule> CreateVideoConference(string profileGuid, CreateConfRequest request)
	{
		return _myPhoneManager.ConnectedSessionOrErrorStream(profileGuid).SwitchMap(session =>
		{
			return session.State.MyInfoStream.Take(1).SwitchMap(myInfo =>
			{
				string myNumber = myInfo.Number;
				// The lambda below clears this flag when the user's own extension is among the
				// selected items, so the user is not added a second time.
				bool addSelfExt = true;
				IEnumerable<WebMeetingParticipant> participants = request.Participants.SelectMany(selectedCi =>
					{
						return selectedCi.Items.Select(ci => (Contact: selectedCi.Contact, NumberOrEmail: ci));
					}).SelectNotNull(x =>
					{
						if (x.NumberOrEmail.Type == CommunicationType.Email)
							return new WebMeetingParticipant
							{
								Action = ActionType.AddOrUpdate,
								Name = x.Contact?.GetDisplayName(false) ?? Empty,
								Email = x.NumberOrEmail.Value,
								Moderator = false
							};
						if (x.NumberOrEmail.Type == CommunicationType.Other)
						{
							bool isMe = x.Contact?.ExtensionInfo?.IsMe ?? false;
							if (isMe) addSelfExt = false;
							return new WebMeetingParticipant
							{
								Action = ActionType.AddOrUpdate,
								ExtensionNumber = x.NumberOrEmail.Value,
								Moderator = isMe || request.Moderators.Contains(x.NumberOrEmail.Value)
							};
						}
						return null;
					}).ToList();

				if (addSelfExt)
				{
					WebMeetingParticipant extension = new()
					{
						Action = ActionType.AddOrUpdate,
						ExtensionNumber = myNumber,
						Moderator = true
					};
					participants = participants.Append(extension);
				}

				WebMeetingParticipants participantsGm = new WebMeetingParticipants
				{
					Action = ActionType.AddOrUpdate
				};
				participantsGm.Items.AddRange(participants);
				CalendarType calendarType = request.CalendarType;
				// Truncated to whole minutes: a span of 90.5 minutes sends 90.
				int duration = (int)(request.EndTime - request.StartTime).TotalMinutes;
				WebMeetingState state = new WebMeetingState
				{
					Action = ActionType.AddOrUpdate,
					Participants = participantsGm,
					MeetingProfile = WebMeetingProfile.Webmeeting,
					CalendarType = calendarType.Convert(),
					StartAtUTC = DateTimeUtils.ToMyPhoneTimestamp(request.StartTime),
					Duration = duration,
					Name = request.Name,
					Description = request.Description,
					DisableUserInteractions = request.DisableUserInteractions,
					ForceModerator = false,
					HideParticipants = false,
					NeedOrganizer = true,
					CanChangeMedia = true,
					ParticipantsProperties = WebMeetingParticipantProps
				};
				return session.PerformRequest(state.ToGm()).SwitchMap(response =>
				{
					// A reply without UpsertWebMeeting errors the stream. Otherwise the schedule
					// is fetched with the returned id and pin, and only its first value is used,
					// with the email body copied from this response.
					if (response.UpsertWebMeeting == null)
						throw new Exception("No video conference created");
					return RequestSchedule(profileGuid,
							new ScheduleId(response.UpsertWebMeeting.Id),
							new ConferencePin(response.UpsertWebMeeting.Pin))
						.Take(1).Select(schedule => schedule with
						{
							EmailBody = response.UpsertWebMeeting.EmailBody
						});
				});
			});
		});
	}

	/// <summary>
	/// Resolves the internal and external numbers first, so that contacts whose email is already
	/// listed claim that email. Only the remaining emails are then resolved, and both results are
	/// merged into one participant per contact.
	/// </summary>
	public IObservable<ResolvedConfSchedule> ResolveSchedule(string profileGuid, ConfSchedule schedule)
	{
		IEnumerable<string> participants = Enumerable.Concat(schedule.InternalParticipants, schedule.ExternalParticipants);
		return _contactResolver.ResolveNumbers(profileGuid, participants)
			.SwitchMap(resolutionResult =>
			{
				Dictionary<string, SpZygote> numbers = AggregateNumbers(resolutionResult, schedule.Emails, out IEnumerable<string> emailsToResolve);
				return _contactResolver.ResolveEmails(profileGuid, emailsToResolve)
					.Select(emailsResolutionResult =>
					{
						IReadOnlyCollection<SpZygote> items = AggregateEmails(numbers, emailsResolutionResult).Values;
						ReadOnlyList<SelectedParticipant> resolvedParticipants = AggregateSelectedParticipants(items);
						return new ResolvedConfSchedule(schedule, resolvedParticipants);
					});
			});
	}

	/// <summary>
	/// An accumulator per number or email key: the resolved contact, if any, and the items selected
	/// for it, where items that compare equal are kept once.
	/// </summary>
	private sealed record SpZygote(Contact? Contact, HashSet<CommunicationItem> SelectedCi)
	{
		public SpZygote(Contact? contact) : this(contact, new HashSet<CommunicationItem>())
		{
		}
	}

	/// <summary>
	/// Creates one entry per resolved number. An unresolved number gets an Other item holding the
	/// raw number, and a resolved one gets the contact item that matches it, if any. For example,
	/// with schedule emails {a@x, b@y} and number 101 resolving to a contact whose first email is
	/// a@x, entry 101 gets a@x and its number item, and emailsToResolve becomes {b@y}.
	/// </summary>
	private Dictionary<string, SpZygote> AggregateNumbers(IReadOnlyDictionary<string, Contact?> resolvedNumbers,
	                                                      IEnumerable<string> emails, out IEnumerable<string> emailsToResolve)
	{
		HashSet<string> emailsTransform = emails.ToHashSet();
		Dictionary<string, SpZygote> numbers = new Dictionary<string, SpZygote>();
		foreach ((string number, Contact? contact) in resolvedNumbers)
		{
			Contact? kContact = null;
			CommunicationItem? ciContactNumber = null;
			if (contact != null)
			{
				kContact = contact;
				ciContactNumber = GetContactNumber(contact, number);
			}

			if (!numbers.TryGetValue(number, out SpZygote? numberValue))
			{
				numberValue = new SpZygote(kContact);
				numbers.Add(number, numberValue);
				if (kContact != null)
				{
					// Only the contact's first email is compared against the schedule's emails.
					CommunicationItem? ciContactEmail = kContact.CommunicationItems.FirstOrDefault(ci => ci.Type == CommunicationType.Email);
					if (ciContactEmail != null && emailsTransform.Contains(ciContactEmail.Value))
					{
						//note:existing email added to the list auto
						numberValue.SelectedCi.Add(ciContactEmail);
						emailsTransform.Remove(ciContactEmail.Value);
					}
				}
			}

			if (kContact == null) numberValue.SelectedCi.Add(new CommunicationItem(CommunicationType.Other, number));
			else if (ciContactNumber != null) numberValue.SelectedCi.Add(ciContactNumber);
		}
		emailsToResolve = emailsTransform;
		return numbers;
	}

	/// <summary>
	/// Adds entries keyed by email to the same dictionary and returns it. An unresolved address
	/// gets an Email item with the raw value, and a resolved one gets the contact's matching email
	/// item.
	/// </summary>
	private static Dictionary<string, SpZygote> AggregateEmails(Dictionary<string, SpZygote> items,
		IReadOnlyDictionary<string, Contact?> ciToContact)
	{
		foreach ((string email, Contact? contact) in ciToContact)
		{
			if (!items.TryGetValue(email, out SpZygote? emailValue))
			{
				emailValue = new SpZygote(contact);
				items.Add(email, emailValue);
			}

			if (contact == null) emailValue.SelectedCi.Add(new CommunicationItem(CommunicationType.Email, email));
			else
			{
				CommunicationItem? ciContactEmail = contact.CommunicationItems.FirstOrDefault(ci => ci.Type == CommunicationType.Email && ci.Value == email);
				if (ciContactEmail != null) emailValue.SelectedCi.Add(ciContactEmail);
			}
		}
		return items;
	}

	/// <summary>
	/// Entries sharing a contact UniqueId are merged into one participant whose items are the union
	/// of theirs, using the first entry's contact object. For example, a contact found by both
	/// number 101 and email a@x becomes one participant with both items. Entries without a contact
	/// each stay separate, and these come after the contact participants.
	/// </summary>
	private static ReadOnlyList<SelectedParticipant> AggregateSelectedParticipants(IReadOnlyCollection<SpZygote> items)
	{
		IEnumerable<SelectedParticipant> contactPart = items.Where(contactAndCiList => contactAndCiList.Contact != null)
			.GroupBy(contactAndCiList => contactAndCiList.Contact!.UniqueId).Select(groupedByContact =>
			{
				ReadOnlyList<CommunicationItem> ciList = groupedByContact.SelectMany(x => x.SelectedCi).ToReadOnlyList();
				return new SelectedParticipant(groupedByContact.First().Contact!, ciList);
			});

		IEnumerable<SelectedParticipant> numberPart =
			items.Where(x => x.Contact == null).Select(x => new SelectedParticipant(x.Contact!,
				x.SelectedCi.ToReadOnlyList()));
		return contactPart.Concat(numberPart).ToReadOnlyList();
	}

	private IObservable<Unit> DeleteScheduledConference(string profileGuid, ConfType type, ScheduleId scheduleId, ConferencePin pin)
	{
		// An unknown type throws when this method is called, before anything is sent. Web meetings
		// and mixed meetings are deleted by the schedule id.
		GenericMessage gm = type switch
		{
			ConfType.Audio => new RequestUpsertScheduledConference
			{
				Id = scheduleId.Value,
				ConferencePIN = pin.Value,
				DeleteSchedule = true
			}.ToGm(),
			ConfType.WebMeeting or ConfType.Mixed => new WebMeetingState
			{
				Action = ActionType.Delete,
				Id = scheduleId.Value
			}.ToGm(),
			_ => throw new ArgumentException(@"Unknown conference type")
		};
		return _myPhoneManager.Request(profileGuid, gm).SelectUnit();
	}

	/// <summary>
	/// The server's start time is replaced by a recommended start, and the end is derived from that
	/// new start.
	/// </summary>
	private IObservable<ConfSchedule> RequestScheduleTemplate(string profileGuid)
	{
		return _myPhoneManager.Request(profileGuid, new RequestCreateConferenceScheduleTemplate().ToGm())
			.Select(response =>
			{
				ConfSchedule schedule = ConvertToConfSchedule(profileGuid, response);
				var start = ConferenceHelpers.GetRecommendedStartTime(schedule.StartTime);
				var end = ConferenceHelpers.GetRecommendedEndTime(start);
				return schedule with { StartTime = start, EndTime = end };
			});
	}

	private IObservable<ConfSchedule> RequestSchedule(string profileGuid, ScheduleId scheduleId, ConferencePin pin)
	{
		RequestGetConferenceSchedule request = new()
		{
			Id = scheduleId.Value,
			PinCode = pin.Value
		};
		return _myPhoneManager.Request(profileGuid, request.ToGm())
			.Select(response => ConvertToConfSchedule(profileGuid, response));
	}

	/// <summary>
	/// A reply without a schedule raises the server's acknowledge message when there is one, or a
	/// generic error otherwise.
	/// </summary>
	private static ConfSchedule ConvertToConfSchedule(string profileGuid, GenericMessage gm)
	{
		if (gm.ScheduleConferenceRequest == null)
		{
			if (!IsNullOrEmpty(gm.Acknowledge?.Message)) throw new Exception(gm.Acknowledge.Message);
			throw new Exception("Invalid response");
		}

		RequestUpsertScheduledConference request = gm.ScheduleConferenceRequest;

		WebMeetingId? wmId = null;
		ImmutableArray<string> emails;
		Uri? joinUri = null;

		if (request.webMeetingScheduleState != null)
		{
			// Extract and sanitize email
			emails = request.webMeetingScheduleState.Participants?.Items?.Select(p => p.Email.Trim())
				      .Where(email => !IsNullOrEmpty(email)).Distinct().ToImmutableArray()
			         ?? ImmutableArray<string>.Empty;

			joinUri = request.webMeetingScheduleState.JoinLink.ToUri();
			wmId = new WebMeetingId(request.webMeetingScheduleState.Id);
		}
		else
		{
			// An audio schedule keeps its emails as a comma list, which is split in the same way
			// as the other lists.
			emails = CreateParticipants(request.Emails);
		}

		return new ConfSchedule(
			profileGuid,
			new ScheduleId(request.Id),
			new ConferencePin(request.ConferencePIN),
			wmId,
			DateTimeUtils.ToDateTimeOffset(request.StartAtUTC),
			DateTimeUtils.ToDateTimeOffset(request.EndAtUTC),
			request.Name,
			request.Description,
			request.ExternalNumberOfConference,
			CreateParticipants(request.Moderators),
			CreateParticipants(request.InternalParticipants),
			CreateParticipants(request.CallToExternalNumbers),
			emails,
			request.DisableUserInteractions,
			request.CalendarType.Convert() ?? CalendarType.Google,
			request.EmailBody,
			joinUri
		);
	}

	private Conference ConvertConf(string profileGuid, ConferenceState conf, string myNumber)
	{
		var schedId = new ScheduleId(conf.ScheduleID);
		var pin = new ConferencePin(conf.PinCode);
		string confName = GetConfName(pin, myNumber, schedId, conf.OwnedBy, conf.Name);
		var isPrivate = ConferenceHelpers.IsMyPrivateConf(pin, myNumber);
		var participants = MergeParticipants(myNumber,
			conf.Participants?.Items?.AsEnumerable() ?? ReadOnlyList<ConferenceParticipant>.Empty,
			conf.webMeetingParticipants?.Items?.AsEnumerable() ?? ReadOnlyList<ConferenceParticipant>.Empty);
		// Counts merged participants using the status IsActive rule, so an entry kept only as the
		// highest Id of an inactive group is listed but not counted.
		int activeParticipantsCount = participants.Count(participant => participant.Status.IsActive());

		var result = new Conference(
			profileGuid,
			new ConferenceId(conf.Id),
			confName,
			conf.Description,
			activeParticipantsCount,
			participants,
			ParseTime(conf.StartAt),
			ParseTime(conf.EndAt),
			pin,
			schedId,
			conf.IsActive,
			conf.Cancelled,
			conf.DisableUserInteractions,
			conf.Type.Convert(),
			conf.OwnedBy,
			isPrivate
		);
		return result;
	}

	/// <summary>
	/// Any other status (Muted, Silent, Held, Joining, ...) takes the server's rule, ConfExtensions.IsActive.
	/// </summary>
	private static bool IsActiveParticipant(ConferenceParticipantStatus status) => status switch
	{
		ConferenceParticipantStatus.Connected
			or ConferenceParticipantStatus.Connecting
			or ConferenceParticipantStatus.Ringing
			or ConferenceParticipantStatus.AdHocModerator
			or ConferenceParticipantStatus.PegasusCompleted => true,
		ConferenceParticipantStatus.PegasusIncompleted
			or ConferenceParticipantStatus.Planning => false,
		_ => status.IsActive()
	};

	/// <summary>
	/// Fetches the schedule once immediately, then again each time the session reports an update
	/// for this id. SwitchMap drops an in-flight fetch when a newer update arrives. A missing-pin
	/// server error becomes null, and any other error ends the stream. While disconnected, nothing
	/// is emitted.
	/// </summary>
	public IObservable<ConfSchedule> GetScheduleStream(string profileGuid, ScheduleId scheduleId, ConferencePin pin)
	{
		return _myPhoneManager.ConnectedSessionOrNullStream(profileGuid).SwitchMap(session =>
		{
			if (session == null) return Observable.Empty<ConfSchedule>();

			return session.State.ConfScheduleUpdateStream
				.Where(id => scheduleId == id)
				.StartWith([scheduleId])
				.SwitchMap(_ => RequestSchedule(profileGuid, scheduleId, pin)
					.Catch((Exception e) =>
					{
						if (e is ServerException { ErrorType: ErrorCodes.ConferenceWithPinDoesNotExist })
							return Observable.Return((ConfSchedule?)null);
						throw e;
					}));
		}).DistinctUntilChanged();
	}

	/// <summary>
	/// A null schedule passes through as null without contact resolution.
	/// </summary>
	public IObservable<ResolvedConfSchedule?> GetResolvedScheduleStream(string profileGuid, ScheduleId scheduleId, ConferencePin pin)
	{
		return GetScheduleStream(profileGuid, scheduleId, pin)
			.SwitchMap(schedule => schedule != null ? ResolveSchedule(profileGuid, schedule) : Observable.Return((ResolvedConfSchedule?)null));
	}

	/// <summary>
	/// The system conference number, a star, then the pin: for example, 700 and pin 1234 give
	/// "700*1234".
	/// </summary>
	public IObservable<string> GetNumberToJoin(string profileGuid, ConferencePin pin)
	{
		return _systemExtensionRepository.GetConferenceNumber(profileGuid)
			.Select(confNumber => confNumber + "*" + pin.Value);
	}

	/// <summary>
	/// The conference number, two stars, then the user's own number: for example, 700 and extension
	/// 101 give "700**101".
	/// </summary>
	public IObservable<string> GetNumberToJoinPrivateConf(string profileGuid)
	{
		return _systemExtensionRepository.GetConferenceNumber(profileGuid)
			.SwitchMap(confNumber => _myPhoneManager.MyInfoOrError(profileGuid)
				.Select(myInfo => confNumber + "**" + myInfo.Number));
	}

	/// <summary>
	/// Reads the raw schedule, adds the participants to it, and sends the whole schedule back as an
	/// upsert. If nothing new is found, it emits Unit without sending anything.
	/// </summary>
	public IObservable<Unit> AddParticipantsToSchedule(string profileGuid, ScheduleId scheduleId, ConferencePin pin, WebMeetingId? wmId, IEnumerable<SelectedParticipant> participants)
	{
		return _myPhoneManager.Request(profileGuid, new RequestGetConferenceSchedule
		{
			Id = scheduleId.Value,
			PinCode = pin.Value
		}.ToGm()).SwitchMap(gm =>
		{
			RequestUpsertScheduledConference rawSchedule = gm.ScheduleConferenceRequest ?? throw new Exception(@"Invalid response");
			if (wmId == null)
			{
				List<string>? internalParticipants = null;
				List<string>? emails = null;
				List<string>? externalParticipants = null;
				// Other items go to internal participants, Email items to emails, and every
				// remaining type to external numbers. A list stays null when it receives no items,
				// so UpdateParticipants leaves that field untouched.
				foreach (CommunicationItem ci in participants.SelectMany(p => p.Items))
				{
					switch (ci.Type)
					{
						case CommunicationType.Other:
							(internalParticipants ??= []).Add(ci.Value);
							break;
						case CommunicationType.Email:
							(emails ??= []).Add(ci.Value);
							break;
						default:
							(externalParticipants ??= []).Add(ci.Value);
							break;
					}
				}
				if (externalParticipants is null && emails is null && internalParticipants is null)
					return Observable.Return(Unit.Default);// Nothing has been changed
				rawSchedule.InternalParticipants = UpdateParticipants(rawSchedule.InternalParticipants, internalParticipants);
				rawSchedule.Emails = UpdateParticipants(rawSchedule.Emails, emails);
				rawSchedule.CallToExternalNumbers = UpdateParticipants(rawSchedule.CallToExternalNumbers, externalParticipants);
			}
			else
			{
				if (rawSchedule.webMeetingScheduleState == null)
					throw new Exception("Attempt to add participants to a non-existing WebMeeting");
				WebMeetingParticipants wmParticipants = new WebMeetingParticipants
				{
					Action = ActionType.AddOrUpdate
				};
				// For a web meeting, only each participant's first email is used, and it is
				// skipped when empty or already present among the meeting's participants.
				IEnumerable<WebMeetingParticipant> addedParticipants = participants.SelectNotNull(p =>
				{
					string? email = p.Items.FirstOrDefault(ci => ci.Type == CommunicationType.Email)?.Value;
					if (IsNullOrEmpty(email)) return null;
					if (rawSchedule.webMeetingScheduleState.Participants.Items.Any(wmp => wmp.Email == email)) return null;
					return new WebMeetingParticipant
					{
						Action = ActionType.AddOrUpdate,
						Email = email,
						Moderator = false,
						Name = p.Contact?.GetDisplayName(false) ?? Empty
					};
				});
				wmParticipants.Items.AddRange(addedParticipants);
				if (wmParticipants.Items.IsEmpty()) return Observable.Return(Unit.Default);// Nothing has been changed
				// The web meeting state is replaced by an Update that carries only the newly added
				// participants.
				rawSchedule.webMeetingScheduleState = new WebMeetingState
				{
					Action = ActionType.Update,
					Id = wmId.Value.Value,
					Participants = wmParticipants,
				};
			}
			return _myPhoneManager.Request(profileGuid, rawSchedule.ToGm()).SelectUnit();
		});
	}

	/// <summary>
	/// Both the given number and each contact item pass through the same sanitizer before
	/// comparison, and the first non-email match is returned.
	/// </summary>
	private CommunicationItem? GetContactNumber(Contact contact, string number)
	{
		string sanitizedNumber = _numberSanitizer.SanitizeNumber(number);
		return contact.CommunicationItems.FirstOrDefault(ci => ci.Type != CommunicationType.Email
		                                                       && _numberSanitizer.SanitizeNumber(ci.Value) == sanitizedNumber);
	}

	/// <summary>
	/// Splits a comma list, trimming entries and dropping empty ones: " 101, ,102 " gives [101,
	/// 102].
	/// </summary>
	internal static ImmutableArray<string> CreateParticipants(string participants)
	{
		return ImmutableArray.Create(participants.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));
	}

	/// <summary>
	/// A null list leaves the original string exactly as it was. Otherwise the items are merged,
	/// de-duplicated and rejoined: "101, 102" plus [102, 103] gives "101,102,103".
	/// </summary>
	internal static string UpdateParticipants(string originalList, List<string>? itemsToAdd)
	{
		if (itemsToAdd is not null) return originalList.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Concat(itemsToAdd).Distinct().JoinToString(NumberSeparator);
		return originalList;
	}
}
