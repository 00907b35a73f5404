/*
 * Turns a profile's connected session into a live, sorted list of the user's registered phones,
 * and asks the server to place calls from one of them. The list is built from the session's active
 * registrations, with excluded user agents filtered out. It is combined with the comma-separated
 * CSTA agent list from the system parameters. Each registration has its version text stripped and
 * gets a display name and device type.
 */
using System.Collections.Immutable;
using System.Reactive.Linq;
using System.Text.RegularExpressions;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Util;
using _talraNo.Telephony.Phones;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;

namespace _talraNo.Telephony;

public partial class PhoneControlServiceImpl : IPhoneControlService
{
	private const string AgentPushService = "BRIVOLIA Push Service";
	private const string AgentMobileClient = "BRIVOLIA Mobile Client";
	private const string AgentWebclient = "BRIVOLIA WebRTC proxy";

	private readonly IMyPhoneManager _myPhoneMgr;
	private readonly IConstantProvider _constantProvider;
	private readonly ILocalizationService _localizationService;

	/// <summary>
	/// These are lowercase prefixes. ShouldBeShown compares them case-insensitively against each
	/// registration's user agent, and any device that matches is left out of the list.
	/// </summary>
	private readonly ImmutableList<string> ExcludedUserAgents = ImmutableList.Create(
		"brivolia teams agent",
		"brivolia dialer",
		"3cxphone for android",
		"3cxphone for iphone"
	);

	public PhoneControlServiceImpl(IMyPhoneManager _myPhoneMgr, IConstantProvider _constantProvider, ILocalizationService _localizationService)
	{
		this._myPhoneMgr = _myPhoneMgr;
		this._constantProvider = _constantProvider;
		this._localizationService = _localizationService;
	}

	/// <summary>
	/// A null session yields one empty list, and SwitchMap drops the previous session's streams
	/// whenever the session changes.
	/// </summary>
	public IObservable<ReadOnlyList<PhoneDevice>> CreatePhonesStream(string profileGuid) =>
		_myPhoneMgr.ConnectedSessionOrNullStream(profileGuid)
			.SwitchMap(session =>
			{
				if (session == null)
					return Observable.Return(ReadOnlyList<PhoneDevice>.Empty);

				IObservable<IEnumerable<string>> cstaDevsStream = session.State.SystemParametersStream
					.Select(sysParams => sysParams.CstaUserAgents)
					.DistinctUntilChanged()
					.Select(cstaUserAgents => cstaUserAgents.Split(",").Select(agent => agent.Trim()).Where(agent => agent.Length > 0));

				return session.State.MyInfoStream
					.Select(myInfo => myInfo.ActiveDevices)
					.DistinctUntilChanged()
					.CombineLatest(cstaDevsStream, (devices, cstaDevs) =>
						devices.Items.Where(ShouldBeShown).Select(device => Convert(profileGuid, device, cstaDevs)).OrderBy(d => (!d.IsSelf, d.Name)).ToReadOnlyList());
			})
			.DistinctUntilChanged();

	/// <summary>
	/// Requests a call to number from the device whose contact is given, with call control enabled.
	/// It emits the response's LocalConnectionId, or -1 when the response carries no call control
	/// part.
	/// </summary>
	public IObservable<int> CreateRemoteCall(string profileGuid, string number, string contact)
	{
		IObservable<GenericMessage> request = _myPhoneMgr.Request(profileGuid, new RequestMakeCall
		{
			Destination = number,
			DeviceID = contact,
			EnableCallControl = true
		}.ToGm());
		return request.Select(gm => gm.CallControlResponse?.LocalConnectionId ?? -1);
	}

	private PhoneDevice Convert(string profileGuid, Registration device, IEnumerable<string> cstaDevs)
	{
		// Both flags are case-sensitive substring checks on the raw user agent, while the name and
		// type come from the version-stripped text.
		bool isSelf = device.UserAgent.Contains(_constantProvider.AppName);
		bool isSideBySide = cstaDevs.Any(device.UserAgent.Contains);

		string version = RemoveVersion(device.UserAgent);
		var (name, type) = GetNameAndType(version);
		return new PhoneDevice(profileGuid, device.Id, version, device.Contact, device.SourceAddress, isSideBySide, isSelf, name, type);
	}

	/// <summary>
	/// Receives text already cut by RemoveVersion, so cutting at '/' again changes nothing.
	/// Prefixes are tested case-insensitively in order and the first match wins. An empty agent
	/// becomes a nameless hard phone.
	/// </summary>
	private (string, PhoneDeviceType) GetNameAndType(string userAgent)
	{
		if (string.IsNullOrEmpty(userAgent))
			return (string.Empty, PhoneDeviceType.HardPhone);

		int sp = userAgent.IndexOf('/');
		userAgent = sp >= 0 ? userAgent.Substring(0, sp) : userAgent;

		const StringComparison Cmp = StringComparison.InvariantCultureIgnoreCase;
		if (userAgent.StartsWith(_constantProvider.AppName, Cmp))
			return (_localizationService.GetString("t_BRIVOLIAPhoneForWindows/Text"), PhoneDeviceType.Softphone);
		if (userAgent.StartsWith(AgentPushService, Cmp))
			return (_localizationService.GetString("t_Enable3CXSmartphone/Text"), PhoneDeviceType.Mobile);
		if (userAgent.StartsWith(AgentMobileClient, Cmp))
			return (_localizationService.GetString("t_Enable3CXSmartphone/Text"), PhoneDeviceType.Mobile);
		if (userAgent.StartsWith(AgentWebclient, Cmp))
			return (_localizationService.GetString("t_Browser/Text"), PhoneDeviceType.HardPhone);
		// Unrecognised agents show their own name, with "BRIVOLIAPhone " renamed to "BRIVOLIA
		// Client ".
		return (userAgent.Replace("BRIVOLIAPhone ", "BRIVOLIA Client "), PhoneDeviceType.HardPhone);
	}

	private static string RemoveVersion(string userAgent)
	{
		if (string.IsNullOrEmpty(userAgent))
			return string.Empty;

		int sp = userAgent.IndexOf('/');
		userAgent = sp >= 0 ? userAgent.Substring(0, sp) : userAgent;

		return VersionRegex().Replace(userAgent, string.Empty);
	}

	private bool ShouldBeShown(Registration device) =>
		ExcludedUserAgents.None(reg => device.UserAgent.StartsWith(reg, StringComparison.InvariantCultureIgnoreCase));

	/// <summary>
	/// Matches optional leading whitespace followed by a four-part dotted number whose last part is
	/// a single digit.
	/// </summary>
	[GeneratedRegex(@"(\s*\d+\.\d+\.\d+\.\d)")]
	private static partial Regex VersionRegex();
}
