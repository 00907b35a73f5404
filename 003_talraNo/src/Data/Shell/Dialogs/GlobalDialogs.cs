/*
 * Gives the UI two dialog interactions to handle and checks whether an SMS can be sent to a
 * number. It reads the active profile once and asks the chat service about the number for that
 * profile. If the number passes, it is emitted directly. If not, the E.164 dialog is raised on the
 * main scheduler and its value is emitted only when the user confirms.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Microsoft.UI.Xaml;
using ReactiveUI;
using _talraNo.Data.Chats;
using _talraNo.Data.Dialer;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using _talraNo.Data.Util.ReactiveUI;
using _talraNo.Util;
using _BRIVOLIA.Vce.Bindings;

namespace _talraNo.Data.Shell.Dialogs;

public class GlobalDialogsVm : BaseReactiveVm, IGlobalDialogsVm {
  private readonly IProfileRegistry _profileRegistry;
  private readonly IChatService _chatService;
  public IInteraction<string, ComplexContentDialogResult<string>> ToE164NumberDialog { get; } = new Interaction<string, ComplexContentDialogResult<string>>();
  public IInteraction<IErrorDialogSource, SimpleDialogResult> ErrorDialog { get; } = new Interaction<IErrorDialogSource, SimpleDialogResult>();

  public GlobalDialogsVm(
      IProfileRegistry profileRegistry,
      IMyPhoneManager myPhoneManager,
      IChatService chatService,
      ISchedulerProvider _schedulerProvider,
      ILoggerFactory loggerFactory,
      IAsserts asserts,
      INumberSanitizer numberSanitizer

  ) : base(_schedulerProvider, loggerFactory.Get<GlobalDialogsVm>(), asserts) {
    _profileRegistry = profileRegistry;
    _chatService = chatService;
  }

  public IObservable<string> ShowSmsConfirmationDialogAndSanitizeInputNumber(string number) {
    ArgumentNullException.ThrowIfNull(number);

    // Take(1) uses only the current profile. If there is no active profile, the result is an empty
    // string and no check is made.
    return _profileRegistry.GetActiveProfileGuidStream()
        .Take(1)
        .SwitchMap(profileGuid =>
            profileGuid != null ? ShowSmsConfirmationDialogOnInvalidNumber(profileGuid, number) : Observable.Return(string.Empty));
  }

  /// <summary>
  /// Item1 is the pass flag. Item2 is the number that gets emitted or shown in the dialog.
  /// </summary>
  private IObservable<string> ShowSmsConfirmationDialogOnInvalidNumber(string profileGuid, string number) =>
      _chatService.CanSendSmsToNumber(profileGuid, number).SwitchMap(validationResult =>
          !validationResult.Item1
              ? ShowConfirmationDialog(validationResult.Item2)
              : Observable.Return(validationResult.Item2));


  /// <summary>
  /// Any result other than Ok completes the stream without emitting, so callers receive no number.
  /// </summary>
  private IObservable<string> ShowConfirmationDialog(string number) =>
      ToE164NumberDialog.HandleOn(number, SchedulerProvider.Main)
          .Take(1)
          .Where(x => x.Result == DialogResult.Ok)
          .Select(x => x.Value);
}
