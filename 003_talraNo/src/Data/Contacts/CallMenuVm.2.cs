/*
 * View model that turns a stream of call sources into bindable menu state. Each source is reduced
 * to its regular-number items, or to an empty list when it is the user. That list is shared, and
 * it drives both the menu items and the single or multiple number flags. The voicemail and email
 * properties read straight from the source stream.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using ReactiveUI;
using System.Reactive.Linq;
using _talraNo.Data.Util;
using _talraNo.Behaviors;
using _talraNo.Convertors;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.Contacts;

public class CallMenuVm : ReactiveObject, IActivatableViewModel
{
    public ViewModelActivator Activator { get; } = new();

    readonly ImmutableList<DynamicMenuFlyoutItem> callMenuItems = ImmutableList<DynamicMenuFlyoutItem>.Empty;
    readonly bool hasSingleNumberToCall;
    readonly bool hasMultipleNumbersToCall;
    readonly bool canLeaveVMail;
    readonly string voiceMailNumber = string.Empty;
    readonly string email = string.Empty;

    /// <summary>
    /// Dynamic context menu for BRIVOLIA calls, builds the menu based on contact's items
    /// </summary>
    /// <param name="localizationService">Provides current translated strings</param>
    /// <param name="callContextCommunicationStream">Stream with source for calls</param>
    public CallMenuVm(ILocalizationService localizationService, IObservable<CallContextCommunicationSource> callContextCommunicationStream)
    {
        // Replay(1).RefCount shares one upstream subscription among the three subscribers below
        // and hands the latest list to any that subscribe late.
        var colleanStream = callContextCommunicationStream
            .Select(a =>
            {
                // The user's own entry offers no call targets, so the menu is empty and both
                // number flags are false.
                if (a.IsMe)
                    return ImmutableList<CommunicationItem>.Empty;

                return a.CommunicationItems
                    .Where(ci => ci.Type.IsRegularNumber())
                    .ToImmutableList();
            })
            .Replay(1)
            .RefCount();

        colleanStream
            .Select(callCommunicationItems =>
            {
                // The name is always empty here, so every menu item's DataContext carries an empty
                // name.
                var name = string.Empty;
                return CreateCallMenuItem(localizationService, callCommunicationItems, name);
            })
            .ToPropertyEx(this, vm => vm.CallMenuItems);

        var ciCountStream = colleanStream
            .Select(ciList => ciList.Count());

        // Count 1 sets only HasSingleNumberToCall, count 3 sets only HasMultipleNumbersToCall, and
        // count 0 leaves both false.
        ciCountStream
            .Select(ciCount => ciCount == 1)
            .ToPropertyEx(this, vm => vm.HasSingleNumberToCall);

        ciCountStream
            .Select(ciCount => ciCount > 1)
            .ToPropertyEx(this, vm => vm.HasMultipleNumbersToCall);

        // Repeats the IsMe check so that a source built directly with IsMe and CanLeaveVoicemail
        // both true still hides voicemail.
        callContextCommunicationStream
            .Select(source => source.IsMe == false && source.CanLeaveVoicemail)
            .ToPropertyEx(this, vm => vm.CanLeaveVoicemail);

        callContextCommunicationStream
            .Select(source => source.VoiceMailNumber)
            .ToPropertyEx(this, vm => vm.VoiceMailNumber);

        // Takes the value of the first Email item, or an empty string when there is none.
        callContextCommunicationStream
            .Select(source => source.CommunicationItems.FirstOrDefault(x => x.Type == CommunicationType.Email)?.Value ?? string.Empty)
            .ToPropertyEx(this, vm => vm.Email);
    }

    [ObservableAsProperty]
    public ImmutableList<DynamicMenuFlyoutItem> CallMenuItems { get; }

    [ObservableAsProperty]
    public bool HasSingleNumberToCall { get; }

    [ObservableAsProperty]
    public bool HasMultipleNumbersToCall { get; }

    [ObservableAsProperty]
    public bool CanLeaveVoicemail { get; }

    [ObservableAsProperty]
    public string? VoiceMailNumber { get; }

    [ObservableAsProperty]
    public string? Email { get; }

    /// <summary>
    /// Filters again, so callers passing unfiltered items get the same result. Each item shows a
    /// translated type label and the number, and its DataContext carries a tuple of the number and
    /// the given name.
    /// </summary>
    public static ImmutableList<DynamicMenuFlyoutItem> CreateCallMenuItem(ILocalizationService localizationService, IEnumerable<CommunicationItem> communicationItems, string name)
    {
        return communicationItems
            .Where(ci => ci.Type.IsRegularNumber())
            .Select(ci =>
            {
                // The type is mapped to a resource id and looked up, so this variable holds the
                // translated label; a label of Mobile with value 555 yields the text "Mobile:
                // 555".
                var translationKey = localizationService.GetString(TranslatorConvertor.GetId(ci.Type));
                return new DynamicMenuFlyoutItem
                {
                    Text = $"{translationKey}: {ci.Value}",
                    DataContext = (ci.Value, name)
                };
            })
            .ToImmutableList();
    }
}
