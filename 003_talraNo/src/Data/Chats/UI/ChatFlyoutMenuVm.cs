/*
 * Backs the context menu for a chat with one command per action. Each ChatId-based command calls a
 * chat service action, and its failures go to a shared error subject and the logger. Deletion
 * first asks the view for confirmation through an interaction on the main scheduler. Blocking
 * first looks up the user's own number from the connected session, while transfer and
 * add-participants only navigate to another page.
 */
using System;
using System.Collections.Immutable;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Input;
using _talraNo.Data.Contacts;
using _talraNo.Data.Extensions;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Shared;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using _talraNo.Data.Util.ReactiveUI;
using DynamicData;
using MyPhone.Notifications;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Contact = _talraNo.Data.Contacts.Contact;

namespace _talraNo.Data.Chats.UI
{
    public class ChatFlyoutMenuVm : BaseReactiveActivatableVm
    {
        /// <summary>
        /// Carries only the Message text of each exception that a command's error handler pushes
        /// into _errorSubject. A Subject does not replay, so a view sees only the errors raised
        /// after it subscribes.
        /// </summary>
        public IObservable<string> ErrorMessageStream;
        /// <summary>
        /// The view answers this interaction with an InteractionResult, and its IsConfirmed value
        /// decides whether DeleteChat goes ahead.
        /// </summary>
        readonly Interaction<Unit, InteractionResult> _itemDeletionInteraction;
        readonly Subject<Exception> _errorSubject;

        public IInteraction<Unit, InteractionResult> ItemDeletionInteraction => _itemDeletionInteraction;
        public ICommand DeleteChat { get; }
        public ICommand ArchiveChat { get; }
        public ICommand UnarchiveChat { get; }
        public ICommand DealtWith { get; }
        public ICommand EndChat { get; }
        public ICommand TakeOwnership { get; }
        public ICommand BlockChat { get; }
        public ICommand TransferChat { get; }
        public ICommand AddParticipants { get; }

        public ChatFlyoutMenuVm(ISchedulerProvider schedulerProvider, IChatServiceActions chatServiceActions, Profiles.IProfileRegistry profileRegistry, IMyPhoneManager myPhoneManager, INavigationService navigationService, ILoggerFactory loggerFactory, IAsserts asserts)
            : base(schedulerProvider, loggerFactory.Get<ChatFlyoutMenuVm>(), asserts)
        {
            // The command lambdas below capture these locals, which are copied into the readonly
            // fields at the end of the constructor.
            var itemDeletionInteraction = new Interaction<Unit, InteractionResult>();
            var errorSubject = new Subject<Exception>();

            DeleteChat = ReactiveCommand.CreateFromObservable<ChatId, Unit>(ResetSelectedItemObservable);

            // Shows the confirmation on the main scheduler and calls DelteChat only when the
            // result IsConfirmed. A declined dialog yields a single Unit.Default, so the command
            // finishes without deleting anything.
            IObservable<Unit> ResetSelectedItemObservable(ChatId chatId) =>
                itemDeletionInteraction
                    .HandleOn(Unit.Default, schedulerProvider.Main)
                    .SwitchMap(interactionResult => interactionResult.IsConfirmed ? chatServiceActions.DelteChat(chatId).SelectUnit() : Observable.Return(Unit.Default))
                    .OnErrorComplete(e =>
                                     {
                                         // Pushing the failure into errorSubject makes it appear
                                         // in ErrorMessageStream, and the logger records it
                                         // together with the chat id.
                                         errorSubject.OnNext(e);
                                         Logger.Error(e, "Failed to delete {ChatId}", chatId);
                                     });

            // Archive and unarchive share chatServiceActions.ArchiveChat, passing true here and
            // false in UnarchiveChatInternal.
            ArchiveChat = ReactiveCommand.CreateFromObservable<ChatId, Unit>(ArchiveChatInternal);

            IObservable<Unit> ArchiveChatInternal(ChatId chatId) =>
                chatServiceActions.ArchiveChat(chatId, true)
                                  .OnErrorComplete(e =>
                                                   {
                                                       errorSubject.OnNext(e);
                                                       Logger.Error(e, "Failed to Archive {ChatId}", chatId);
                                                   });

            UnarchiveChat = ReactiveCommand.CreateFromObservable<ChatId, Unit>(UnarchiveChatInternal);

            IObservable<Unit> UnarchiveChatInternal(ChatId chatId) =>
                chatServiceActions.ArchiveChat(chatId, false)
                                  .OnErrorComplete(e =>
                                                   {
                                                       errorSubject.OnNext(e);
                                                       Logger.Error(e, "Failed to Archive {ChatId}", chatId);
                                                   });

            // DealtWith and EndChat both call chatServiceActions.EndChat and differ only in the
            // flag, which is true here and false for EndChat.
            DealtWith = ReactiveCommand.CreateFromObservable<ChatId, Unit>(EndChatInternal);

            IObservable<Unit> EndChatInternal(ChatId chatId) =>
                chatServiceActions.EndChat(chatId, true)
                                  .OnErrorComplete(e =>
                                                   {
                                                       errorSubject.OnNext(e);
                                                       Logger.Error(e, "Failed to close {ChatId}", chatId);
                                                   });

            EndChat = ReactiveCommand.CreateFromObservable<ChatId, Unit>(EndCahtInternal);

            IObservable<Unit> EndCahtInternal(ChatId chatId) =>
                chatServiceActions.EndChat(chatId, false)
                                  .OnErrorComplete(e =>
                                                   {
                                                       errorSubject.OnNext(e);
                                                       Logger.Error(e, "Failed to take end chat {ChatId}", chatId);
                                                   });


            TakeOwnership = ReactiveCommand.CreateFromObservable<ChatId, Unit>(TakeOwnershipInternal);

            IObservable<Unit> TakeOwnershipInternal(ChatId chatId) =>
                chatServiceActions.TakeOwnership(chatId)
                                  .OnErrorComplete(e =>
                                                   {
                                                       errorSubject.OnNext(e);
                                                       Logger.Error(e, "Failed to take ownership {ChatId}", chatId);
                                                   });

            // Unlike the other commands, this one takes a member GUID string instead of a ChatId,
            // and its can-execute stream is a constant true.
            BlockChat = ReactiveCommand.CreateFromObservable<string, Unit>(Execute, Observable.Return(true));

            // The user's own number comes from the session's MyInfoStream. Only the first number
            // is used, so the command completes after a single BlockChat call.
            IObservable<Unit> Execute(string memberGuid) =>
                profileRegistry.ConnectedSessionOrError(myPhoneManager)
                               .SwitchMap(session => session.State.MyInfoStream)
                               .Select(myInfo => myInfo.Number)
                               .Take(1)
                               .SwitchMap(number => chatServiceActions.BlockChat(memberGuid, number, "", 10))
                               .OnErrorComplete(e =>
                                                {
                                                    errorSubject.OnNext(e);
                                                    Logger.Error(e, "Failed to block chat member {MemberGuid}", memberGuid);
                                                });

            // The transfer page picks the colleague and sends the transfer.
            TransferChat = ReactiveCommand.Create((ChatInfo chatInfo) => navigationService.NavigateToChatTransferPage(chatInfo));

            // Builds the contact list from the chat's active participants and skips any
            // participant whose Contact is null. For example, three active participants where one
            // has no contact pass two contacts. The chat's Guid and Id are passed alongside the
            // list.
            AddParticipants = ReactiveCommand.Create((ChatInfo chatInfo) =>
                                                     {
                                                         ImmutableArray<Contact> contacts = chatInfo.ActiveParticipants.SelectNotNull(p => p.Contact).ToImmutableArray();
                                                         navigationService.NavigateToChatSelectParticipantsPage(chatInfo.Guid, chatInfo.Id, contacts);
                                                     });

            _itemDeletionInteraction = itemDeletionInteraction;
            _errorSubject = errorSubject;
            // Assigned last so that the stream is built over the same subject the command handlers
            // push into.
            ErrorMessageStream = _errorSubject.Select(e => e.Message);
        }
    }
}
