/*
 * Turns a call party into a display string as an observable. A non-empty name on the party is used
 * as it is. Otherwise the extension is looked up in the groups registry of the connected session
 * for the profile, and the first and last names are formatted in the user's name order. Special
 * menu parties get a localized label instead. Each result then passes through GetName, which joins
 * the name and number, so an empty result from a failed lookup still shows the number or the
 * unknown label.
 */
using _talraNo.Data.Contacts;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Network.MyPhone.State;
using _talraNo.Data.Util;
using static _talraNo.Telephony.LocConnection;
using Serilog;
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;

namespace _talraNo.Data.Panel;

public class LcResolveService
{
  private INameFormatService _nameFormatService;
  private ILocalizationService _localizationService;
  private IMyPhoneManager _myPhoneManager;

  public LcResolveService(
    INameFormatService _nameFormatService,
    ILocalizationService _localizationService,
    IMyPhoneManager _myPhoneManager)
  {
    this._nameFormatService = _nameFormatService;
    this._localizationService = _localizationService;
    this._myPhoneManager = _myPhoneManager;
  }

  public IObservable<string> ResolveParty(
    string profileGuid,
    Party party,
    ILogger? logger)
  {
    IObservable<string> resolved;

    // For a special menu, a Dn equal to Number gives a fixed label with no lookup. When they
    // differ, the looked-up name goes into the voicemail text.
    if (party.Type == NumberType.SpecialMenu)
    {
      resolved = party.Dn != party.Number
        ? LookupExtName(
          profileGuid,
          party.Number,
          party.Name,
          party.Type,
          party.Dn,
          logger)
          .Select(resolvedName => _localizationService.GetString(
            "t_VoicemailCallTo/Text",
            resolvedName))
        : Observable.Return(_localizationService.GetString(
          "t_SpecialMenu/Text"));
    }
    else
    {
      resolved = LookupExtName(
        profileGuid,
        party.Number,
        party.Name,
        party.Type,
        party.Dn,
        logger);
    }

    // GetName runs on every branch, so a localized label also gets the number appended when the
    // two strings differ.
    return resolved
      .Select(name => GetName(name, party.Number));
  }

  /// <summary>
  /// Examples: ("", "") gives the unknown label, ("", "101") gives "101", ("Ann", "") gives "Ann",
  /// ("Ann", "101") gives "Ann 101", and ("101", "101") gives "101".
  /// </summary>
  private string GetName(string name, string number)
  {
    if (name.IsEmpty() && number.IsEmpty())
    {
      name = _localizationService.GetString("t_Unknown/Text");
    }
    else if (name.IsEmpty())
    {
      name = number;
    }
    else if (number.IsEmpty())
    {
      return name;
    }
    else if (number != name)
    {
      name = $"{name} {number}";
    }
    else
    {
      name = number;
    }

    return name;
  }

  private IObservable<string> LookupExtName(
    string profileGuid,
    string num,
    string defaultName,
    NumberType dnType,
    string dn,
    ILogger? logger)
  {
    // A name already on the party skips the session and the registry entirely.
    if (!string.IsNullOrEmpty(defaultName))
    {
      return Observable.Return(defaultName);
    }

    // Take(1) reads the name order once per lookup, so a later change to the setting does not
    // reformat a name already emitted. SwitchMap drops the lookup for a session that has been
    // replaced.
    return _nameFormatService.IsFamilyNameFirstStream
      .Take(1)
      .SwitchMap(
        isLastFirst =>
          _myPhoneManager.ConnectedSessionOrErrorStream(profileGuid)
            .SwitchMap(session =>
            {
              var groupsRegistry = session.State.GroupsRegistry;

              // Extension and ExternalLine resolve through the registry's streams, and
              // ExternalLine pairs dn with num. Any other type uses the one-off Lookup wrapped in
              // Return.
              return dnType switch
              {
                NumberType.Extension => groupsRegistry.Resolve(num),

                NumberType.ExternalLine =>
                  groupsRegistry.Resolve(new ExtensionBridgeNumber(dn, num)),

                _ => Observable.Return(groupsRegistry.Lookup(num))
              };
            })
            .Select(
              extension =>
              {
                if (extension == null)
                {
                  logger?.Warning(
                    "Lookup - extension not found. Ext={ExtensionNumber}, " +
                    "Dn={Dn}, DnType={DnType}",
                    num,
                    dn,
                    dnType);
                }

                // A missing extension yields an empty string, which GetName then replaces with the
                // number.
                return extension == null
                  ? string.Empty
                  : Name.FormatName(
                    isLastFirst,
                    firstName: extension.FirstName,
                    lastName: extension.LastName);
              }))
      .OnErrorReturnItem(
        string.Empty,
        ex => logger?.Error(
          ex,
          "Failed to lookup extension `{ExtensionNumber}` name",
          num));
  }
}
