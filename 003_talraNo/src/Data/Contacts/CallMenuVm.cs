/*
 * Turns a stream of call context sources into bindable call menu state: the menu items, whether
 * there is one or more than one number to call, voicemail availability and number, and the first
 * email. Every output is wired up only while the view model is activated, and each subscription is
 * disposed when that activation ends. The number of callable numbers is worked out once and shared
 * by the two number flags.
 */
using System.Collections.Immutable;
using System.Linq.Expressions;
using System.Reactive.Disposables;
using System.Reactive.Linq;

using _talraNo.Behaviors;
using _talraNo.Convertors;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;

using DynamicData;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.Contacts;

public sealed class CallMenuVm : ReactiveObject, IActivatableViewModel
{
  public ViewModelActivator Activator { get; } = new();

  public CallMenuVm(ILocalizationService localizationService, IObservable<CallContextCommunicationSource> callContextCommunicationStream)
  {
    this.WhenActivated(subscriptions =>
    {
      this._counter.DisposeWith(subscriptions);
      callContextCommunicationStream
        .Select(ctx => CreateCallMenuItem(localizationService, ctx.CommunicationItems, ctx.Name ?? string.Empty, ctx.BridgePrefix)).ToPropertyEx(this,
        vm => vm.CallMenuItems)
          .DisposeWith(subscriptions);

      // Replay(1).RefCount lets both number flags share one upstream subscription, and
      // DistinctUntilChanged keeps an unchanged count from being pushed again.
      var numberOfNonMeNumbersStream = callContextCommunicationStream
        .Select(ctx =>
        {
          // The current user counts as zero numbers, so both flags end up false.
          if (ctx.IsMe)
          {
            return 0;
          }

          return ctx.CommunicationItems.Count(ci => ci.Type.IsRegularNumber());
        })
        .DistinctUntilChanged()
        .Replay(1)
        .RefCount();

      numberOfNonMeNumbersStream.Select(ciCount => ciCount == 1).ToPropertyEx(this, vm => vm.HasSingleNumberToCall)
        .DisposeWith(subscriptions);

      numberOfNonMeNumbersStream.Select(ciCount => ciCount > 1).ToPropertyEx(this, vm => vm.HasMultipleNumbersToCall)
        .DisposeWith(subscriptions);

      // Voicemail is hidden for the current user even when the source reports CanLeaveVoicemail as
      // true.
      callContextCommunicationStream.Select(source => source.IsMe ? false : source.CanLeaveVoicemail).ToPropertyEx(this,
        vm => vm.CanLeaveVoicemail)
          .DisposeWith(subscriptions);

      callContextCommunicationStream.Select(source => source.VoiceMailNumber).ToPropertyEx(this,
        vm => vm.VoiceMailNumber)
          .DisposeWith(subscriptions);

      // This is an empty string when the source has no email item.
      callContextCommunicationStream.Select(source => source.CommunicationItems.FirstOrDefault(x => x.Type == CommunicationType.Email)?.Value ?? string.Empty).ToPropertyEx(this,
        vm => vm.Email)
          .DisposeWith(subscriptions);
    });
  }

  [ObservableAsProperty]
  public ImmutableList<DynamicMenuFlyoutItem> CallMenuItems { get; }

  [ObservableAsProperty]
  public bool HasSingleNumberToCall { get; }

  [ObservableAsProperty]
  public bool HasMultipleNumbersToCall { get; }

  /// <summary>
  /// Determined by the following rule:
  /// 1. <see cref="CallContextCommunicationSource.IsMe"/> must be <see langword="false"/>.
  /// 2. Ext must not be null and associated with this contact.
  /// 3. Number must correspond to voice mail number.
  /// 4. Extension must have voice mail enabled.
  /// </summary>
  [ObservableAsProperty]
  public bool CanLeaveVoicemail { get; }

  [ObservableAsProperty]
  public string VoiceMailNumber { get; }

  [ObservableAsProperty]
  public string Email { get; }

  public static ImmutableList<DynamicMenuFlyoutItem> CreateCallMenuItem(ILocalizationService localizationService,
    IEnumerable<CommunicationItem> communicationItems, string name, string bridgePrefix)
  => (from ci in communicationItems
      where ci.Type.IsRegularNumber()
      let header = localizationService.GetString(TranslatorConvertor.GetId(ci.Type))
      let number = ci.Type switch
      {
        // Extension and email values are used as they are, and every other regular number gets the
        // bridge prefix in front. For example, a mobile value "555" with the prefix "9" becomes
        // "9555".
        CommunicationType.Extension or CommunicationType.Email => ci.Value,
        _ => bridgePrefix + ci.Value,
      }
      select new DynamicMenuFlyoutItem
      {
        // The number and the contact name are put in DataContext as a tuple for whoever handles
        // the menu item.
        Text = header + ": " + number,
        DataContext = (ToCall: number, ContactName: name),
      }).ToImmutableList();

  /// <summary>
  /// This counter is disposed with the activation's subscriptions, not when the instance is
  /// created.
  /// </summary>
  private readonly InstanceCounter<CallMenuVm> _counter = new();
}
