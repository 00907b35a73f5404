/*
 * Combines two GenericMessage objects into a new, third one, with the second argument (msg) laid
 * over the first (source). Both arguments are checked for null, an empty result is created, and
 * then each property is settled in turn by one fixed rule: a value present on msg wins, and
 * otherwise source's value is carried over. For most properties, when both sides hold a value, the
 * pair goes to the Merge overload chosen for that property's type, and its return value is stored.
 * A few properties instead take msg's value whole. The method writes only to the new result, which
 * it returns at the end.
 */
using System;
namespace MyPhone.Notifications.Extensions
{
    /// <summary>
    /// Partial class that adds merge functionality.
    /// </summary>
    public static partial class GenericMessageMergeExtensions
    {
        /// <summary>
        /// The extension form lets callers write source.Merge(msg). Argument order decides
        /// precedence, so a.Merge(b) and b.Merge(a) differ whenever both set the same property to
        /// different values. Example: with source.LogoutRequest = A and msg.LogoutRequest = B, the
        /// result holds B; with the arguments swapped, it holds A. Repeated calls can fold a chain
        /// of updates onto one base, with the last message applied winning where values clash.
        /// </summary>
        public static GenericMessage Merge(this GenericMessage source, GenericMessage msg)
        {
            // Both checks run before any other work, so a null argument throws
            // ArgumentNullException naming that parameter, and no partial result is built. A msg
            // that is non-null but has no properties set is allowed. It yields source's value for
            // every property that is tested against null below.
            ArgumentNullException.ThrowIfNull(source);
            // msg is checked second, so when both arguments are null the exception names source
            // rather than msg.
            ArgumentNullException.ThrowIfNull(msg);

            // The result starts as a new object and is filled by the blocks below, each of which
            // assigns its property on both branches of its test. No property handled here is
            // skipped, whatever the inputs hold. A property with no block in this method is not
            // copied from either side and keeps whatever the new object starts with.
            GenericMessage tmp = new GenericMessage();

            // MessageId is the one property whose presence is judged by ShouldSerializeMessageId()
            // instead of a null test. Whatever that method reports on msg decides the side, so a
            // value on msg that it reports as not to be serialized is ignored in favour of
            // source's.
            if (msg.ShouldSerializeMessageId())
            {
                // Example: if msg.ShouldSerializeMessageId() returns true, msg.MessageId is 7 and
                // source.MessageId is 3, the result carries 7. Unlike the properties below, a
                // MessageId is never combined; one side's value is taken as a whole.
                tmp.MessageId = msg.MessageId;
            }
            else
            {
                // The fallback copies source.MessageId without asking source's own
                // ShouldSerializeMessageId, so the result takes whatever source holds, set or not.
                tmp.MessageId = source.MessageId;
            }

            // From here on each property follows a three-way rule. If msg has no value, source's
            // is kept. If msg has one and source does not, msg's is taken as it stands. If both
            // have one, the pair goes to the matching Merge overload. Writing pairs as (source,
            // msg): (null, M) gives M, (S, null) gives S, and (S, M) gives Merge(S, M).
            if (msg.LoginRequest != null)
            {
                // Combining is needed only when both sides hold a LoginRequest. This inner test is
                // what keeps a null from reaching the overload, so the overload is only called
                // with two non-null values.
                if (source.LoginRequest != null)
                {
                    // Overload resolution on the static type of LoginRequest picks which Merge
                    // runs. Its return value, not either input, becomes the result's LoginRequest.
                    tmp.LoginRequest = Merge(source.LoginRequest, msg.LoginRequest);
                }
                else
                {
                    // With source empty there is nothing to combine, so msg's LoginRequest is
                    // assigned directly. For a reference type, the result and msg then share that
                    // one object, and a later change to it through msg is visible through the
                    // result.
                    tmp.LoginRequest = msg.LoginRequest;
                }
            }
            else
            {
                // Reached when msg has no LoginRequest. Source's value carries over, or null if
                // source has none either. Example: (null, null) gives null, and (S, null) gives S.
                tmp.LoginRequest = source.LoginRequest;
            }

            // LogoutRequest is one of the properties that is never combined. A non-null value on
            // msg replaces source's outright, even when source also has one, and no overload is
            // consulted.
            if (msg.LogoutRequest != null)
            {
                // Example: with source.LogoutRequest = A and msg.LogoutRequest = B, the result
                // holds B and nothing from A survives, even if A had fields that B lacks.
                tmp.LogoutRequest = msg.LogoutRequest;
            }
            else
            {
                // Source's LogoutRequest survives only when msg leaves it null.
                tmp.LogoutRequest = source.LogoutRequest;
            }

            // GetMyInfo returns to the combining rule. Anyone adding a property must choose
            // between this shape and the whole-replacement shape used for LogoutRequest, because
            // the two give different results exactly when both sides are set.
            if (msg.GetMyInfo != null)
            {
                if (source.GetMyInfo != null)
                {
                    // Example: with source.GetMyInfo = S and msg.GetMyInfo = M, neither S nor M is
                    // stored as it is. The value returned by Merge(S, M) is stored instead.
                    tmp.GetMyInfo = Merge(source.GetMyInfo, msg.GetMyInfo);
                }
                else
                {
                    tmp.GetMyInfo = msg.GetMyInfo;
                }
            }
            else
            {
                // (S, null) keeps S. Source is read here without a test, so a null on both sides
                // simply stays null.
                tmp.GetMyInfo = source.GetMyInfo;
            }

            // ChangeStatus follows the combining rule: (null, C) gives C, (C, null) gives C, and
            // (A, B) gives whatever Merge(A, B) returns.
            if (msg.ChangeStatus != null)
            {
                if (source.ChangeStatus != null)
                {
                    tmp.ChangeStatus = Merge(source.ChangeStatus, msg.ChangeStatus);
                }
                else
                {
                    tmp.ChangeStatus = msg.ChangeStatus;
                }
            }
            else
            {
                tmp.ChangeStatus = source.ChangeStatus;
            }

            // Source's LookupContact is tested only when msg supplies one. When msg has none,
            // source's value is copied as it is, without being examined.
            if (msg.LookupContact != null)
            {
                if (source.LookupContact != null)
                {
                    tmp.LookupContact = Merge(source.LookupContact, msg.LookupContact);
                }
                else
                {
                    tmp.LookupContact = msg.LookupContact;
                }
            }
            else
            {
                tmp.LookupContact = source.LookupContact;
            }

            // For GetFile, the pair goes to the overload even when both sides hold the very same
            // object. No reference-equality shortcut is taken here.
            if (msg.GetFile != null)
            {
                if (source.GetFile != null)
                {
                    tmp.GetFile = Merge(source.GetFile, msg.GetFile);
                }
                else
                {
                    tmp.GetFile = msg.GetFile;
                }
            }
            else
            {
                tmp.GetFile = source.GetFile;
            }

            // Each block reads only its own property on both sides, so as far as this method's own
            // logic goes, the block for GetCallHistory gives the same outcome wherever it sits in
            // the sequence.
            if (msg.GetCallHistory != null)
            {
                if (source.GetCallHistory != null)
                {
                    tmp.GetCallHistory = Merge(source.GetCallHistory, msg.GetCallHistory);
                }
                else
                {
                    tmp.GetCallHistory = msg.GetCallHistory;
                }
            }
            else
            {
                tmp.GetCallHistory = source.GetCallHistory;
            }

            // GetCallHistoryCount is combined, not replaced. A msg that carries it on top of a
            // source that also does yields the overload's result rather than msg's value alone.
            if (msg.GetCallHistoryCount != null)
            {
                if (source.GetCallHistoryCount != null)
                {
                    tmp.GetCallHistoryCount = Merge(source.GetCallHistoryCount, msg.GetCallHistoryCount);
                }
                else
                {
                    tmp.GetCallHistoryCount = msg.GetCallHistoryCount;
                }
            }
            else
            {
                tmp.GetCallHistoryCount = source.GetCallHistoryCount;
            }

            // If the overload for UpdateFwdProfiles throws, the exception leaves this method and
            // the partly filled result is dropped. tmp is only handed out by the return at the
            // end, so a caller never sees a half-merged object.
            if (msg.UpdateFwdProfiles != null)
            {
                if (source.UpdateFwdProfiles != null)
                {
                    tmp.UpdateFwdProfiles = Merge(source.UpdateFwdProfiles, msg.UpdateFwdProfiles);
                }
                else
                {
                    tmp.UpdateFwdProfiles = msg.UpdateFwdProfiles;
                }
            }
            else
            {
                tmp.UpdateFwdProfiles = source.UpdateFwdProfiles;
            }

            // The else branch assigns source.GetExtensions even when it is null, so for this
            // property the result mirrors source whenever msg has nothing.
            if (msg.GetExtensions != null)
            {
                if (source.GetExtensions != null)
                {
                    tmp.GetExtensions = Merge(source.GetExtensions, msg.GetExtensions);
                }
                else
                {
                    tmp.GetExtensions = msg.GetExtensions;
                }
            }
            else
            {
                tmp.GetExtensions = source.GetExtensions;
            }

            // Example with SendChatMessage: source holds none and msg holds M. The inner test
            // fails, M itself lands in the result, and no overload call happens for this property.
            if (msg.SendChatMessage != null)
            {
                if (source.SendChatMessage != null)
                {
                    tmp.SendChatMessage = Merge(source.SendChatMessage, msg.SendChatMessage);
                }
                else
                {
                    tmp.SendChatMessage = msg.SendChatMessage;
                }
            }
            else
            {
                tmp.SendChatMessage = source.SendChatMessage;
            }

            // Only msg's GetMyMessages opens the combining branch. A value on source alone never
            // triggers a Merge call; it is just carried over in the else branch.
            if (msg.GetMyMessages != null)
            {
                if (source.GetMyMessages != null)
                {
                    tmp.GetMyMessages = Merge(source.GetMyMessages, msg.GetMyMessages);
                }
                else
                {
                    tmp.GetMyMessages = msg.GetMyMessages;
                }
            }
            else
            {
                tmp.GetMyMessages = source.GetMyMessages;
            }

            // Presence here rests on a null test alone, unlike MessageId. An object on msg with no
            // fields of its own set still counts as present: it either goes to the overload with
            // source's value or replaces source's null.
            if (msg.MessagesReceived != null)
            {
                if (source.MessagesReceived != null)
                {
                    tmp.MessagesReceived = Merge(source.MessagesReceived, msg.MessagesReceived);
                }
                else
                {
                    tmp.MessagesReceived = msg.MessagesReceived;
                }
            }
            else
            {
                tmp.MessagesReceived = source.MessagesReceived;
            }

            // PutFile is passed to the overload with source's value first and msg's second, the
            // same order as this method's own parameters.
            if (msg.PutFile != null)
            {
                if (source.PutFile != null)
                {
                    tmp.PutFile = Merge(source.PutFile, msg.PutFile);
                }
                else
                {
                    tmp.PutFile = msg.PutFile;
                }
            }
            else
            {
                tmp.PutFile = source.PutFile;
            }

            // Trace for SetVMRead: (S, null) leaves the outer test false, and the last branch
            // stores S.
            if (msg.SetVMRead != null)
            {
                if (source.SetVMRead != null)
                {
                    tmp.SetVMRead = Merge(source.SetVMRead, msg.SetVMRead);
                }
                else
                {
                    tmp.SetVMRead = msg.SetVMRead;
                }
            }
            else
            {
                tmp.SetVMRead = source.SetVMRead;
            }

            // Trace for DropCall: (null, M) passes the outer test and fails the inner one, so M is
            // stored without any call.
            if (msg.DropCall != null)
            {
                if (source.DropCall != null)
                {
                    tmp.DropCall = Merge(source.DropCall, msg.DropCall);
                }
                else
                {
                    tmp.DropCall = msg.DropCall;
                }
            }
            else
            {
                tmp.DropCall = source.DropCall;
            }

            // Trace for DivertCall: (S, M) passes both tests, and the overload's return value is
            // stored. Whether that value shares parts with S or M depends on the overload, not on
            // this method.
            if (msg.DivertCall != null)
            {
                if (source.DivertCall != null)
                {
                    tmp.DivertCall = Merge(source.DivertCall, msg.DivertCall);
                }
                else
                {
                    tmp.DivertCall = msg.DivertCall;
                }
            }
            else
            {
                tmp.DivertCall = source.DivertCall;
            }

            // PickupCall uses the same three-way rule. (null, null) produces null, since both
            // tests read null and the final branch copies source's null.
            if (msg.PickupCall != null)
            {
                if (source.PickupCall != null)
                {
                    tmp.PickupCall = Merge(source.PickupCall, msg.PickupCall);
                }
                else
                {
                    tmp.PickupCall = msg.PickupCall;
                }
            }
            else
            {
                tmp.PickupCall = source.PickupCall;
            }

            // TransferCall is combined when both sides have it. A msg holding one where source
            // does not simply brings it in unchanged.
            if (msg.TransferCall != null)
            {
                if (source.TransferCall != null)
                {
                    tmp.TransferCall = Merge(source.TransferCall, msg.TransferCall);
                }
                else
                {
                    tmp.TransferCall = msg.TransferCall;
                }
            }
            else
            {
                tmp.TransferCall = source.TransferCall;
            }

            // MakeCall: the nested test order (msg first, then source) means three reads at most
            // per property and exactly one assignment to the result.
            if (msg.MakeCall != null)
            {
                if (source.MakeCall != null)
                {
                    tmp.MakeCall = Merge(source.MakeCall, msg.MakeCall);
                }
                else
                {
                    tmp.MakeCall = msg.MakeCall;
                }
            }
            else
            {
                tmp.MakeCall = source.MakeCall;
            }

            // UpdateContact: when msg lacks it, this method does not read or compare source's
            // value beyond copying it, whatever that value is.
            if (msg.UpdateContact != null)
            {
                if (source.UpdateContact != null)
                {
                    tmp.UpdateContact = Merge(source.UpdateContact, msg.UpdateContact);
                }
                else
                {
                    tmp.UpdateContact = msg.UpdateContact;
                }
            }
            else
            {
                tmp.UpdateContact = source.UpdateContact;
            }

            // ChangeConference is handled by the combining rule. Once this block runs, the
            // result's ChangeConference is final for this call; no later block touches it.
            if (msg.ChangeConference != null)
            {
                if (source.ChangeConference != null)
                {
                    tmp.ChangeConference = Merge(source.ChangeConference, msg.ChangeConference);
                }
                else
                {
                    tmp.ChangeConference = msg.ChangeConference;
                }
            }
            else
            {
                tmp.ChangeConference = source.ChangeConference;
            }

            // GetSystemParameters is replaced whole rather than combined. With (A, B) the result
            // holds B. This differs from SystemParameters further down, which goes through the
            // overload when both sides have a value.
            if (msg.GetSystemParameters != null)
            {
                tmp.GetSystemParameters = msg.GetSystemParameters;
            }
            else
            {
                tmp.GetSystemParameters = source.GetSystemParameters;
            }

            // BargeInCall returns to the combining rule after the whole-replacement block above
            // it.
            if (msg.BargeInCall != null)
            {
                if (source.BargeInCall != null)
                {
                    tmp.BargeInCall = Merge(source.BargeInCall, msg.BargeInCall);
                }
                else
                {
                    tmp.BargeInCall = msg.BargeInCall;
                }
            }
            else
            {
                tmp.BargeInCall = source.BargeInCall;
            }

            // GetAccessRights is combined. Example: (S, M) gives Merge(S, M), and (S, null) keeps
            // S as the same object, not a fresh one.
            if (msg.GetAccessRights != null)
            {
                if (source.GetAccessRights != null)
                {
                    tmp.GetAccessRights = Merge(source.GetAccessRights, msg.GetAccessRights);
                }
                else
                {
                    tmp.GetAccessRights = msg.GetAccessRights;
                }
            }
            else
            {
                tmp.GetAccessRights = source.GetAccessRights;
            }

            // ResetMyMissedCalls is taken whole from msg when present. Any value on source is
            // dropped, with no overload call.
            if (msg.ResetMyMissedCalls != null)
            {
                tmp.ResetMyMissedCalls = msg.ResetMyMissedCalls;
            }
            else
            {
                tmp.ResetMyMissedCalls = source.ResetMyMissedCalls;
            }

            // DeleteVM: the three cases are (null, D) giving D, (D, null) giving D, and (A, B)
            // giving Merge(A, B).
            if (msg.DeleteVM != null)
            {
                if (source.DeleteVM != null)
                {
                    tmp.DeleteVM = Merge(source.DeleteVM, msg.DeleteVM);
                }
                else
                {
                    tmp.DeleteVM = msg.DeleteVM;
                }
            }
            else
            {
                tmp.DeleteVM = source.DeleteVM;
            }

            // PlayVM is combined. Its overload receives two non-null values, because the inner
            // test filters out the source-null case first.
            if (msg.PlayVM != null)
            {
                if (source.PlayVM != null)
                {
                    tmp.PlayVM = Merge(source.PlayVM, msg.PlayVM);
                }
                else
                {
                    tmp.PlayVM = msg.PlayVM;
                }
            }
            else
            {
                tmp.PlayVM = source.PlayVM;
            }

            // For GetFolderRequest, a non-null but empty value on msg still takes the combining
            // path whenever source has one too.
            if (msg.GetFolderRequest != null)
            {
                if (source.GetFolderRequest != null)
                {
                    tmp.GetFolderRequest = Merge(source.GetFolderRequest, msg.GetFolderRequest);
                }
                else
                {
                    tmp.GetFolderRequest = msg.GetFolderRequest;
                }
            }
            else
            {
                tmp.GetFolderRequest = source.GetFolderRequest;
            }

            // DeleteFile is combined. An exception from its overload stops the whole merge;
            // properties later in the sequence are never reached.
            if (msg.DeleteFile != null)
            {
                if (source.DeleteFile != null)
                {
                    tmp.DeleteFile = Merge(source.DeleteFile, msg.DeleteFile);
                }
                else
                {
                    tmp.DeleteFile = msg.DeleteFile;
                }
            }
            else
            {
                tmp.DeleteFile = source.DeleteFile;
            }

            // PlayRec follows the combining rule. (null, P) stores msg's P directly in the result.
            if (msg.PlayRec != null)
            {
                if (source.PlayRec != null)
                {
                    tmp.PlayRec = Merge(source.PlayRec, msg.PlayRec);
                }
                else
                {
                    tmp.PlayRec = msg.PlayRec;
                }
            }
            else
            {
                tmp.PlayRec = source.PlayRec;
            }

            // ServerTimeRequest is replaced whole. This contrasts with ServerTimeResponse further
            // down, which is combined when both sides carry one.
            if (msg.ServerTimeRequest != null)
            {
                tmp.ServerTimeRequest = msg.ServerTimeRequest;
            }
            else
            {
                tmp.ServerTimeRequest = source.ServerTimeRequest;
            }

            // SetQueueStatus is combined; (S, null) keeps source's SetQueueStatus.
            if (msg.SetQueueStatus != null)
            {
                if (source.SetQueueStatus != null)
                {
                    tmp.SetQueueStatus = Merge(source.SetQueueStatus, msg.SetQueueStatus);
                }
                else
                {
                    tmp.SetQueueStatus = msg.SetQueueStatus;
                }
            }
            else
            {
                tmp.SetQueueStatus = source.SetQueueStatus;
            }

            // ScheduleConferenceRequest uses the combining rule. Only the (S, M) case calls the
            // overload.
            if (msg.ScheduleConferenceRequest != null)
            {
                if (source.ScheduleConferenceRequest != null)
                {
                    tmp.ScheduleConferenceRequest = Merge(source.ScheduleConferenceRequest, msg.ScheduleConferenceRequest);
                }
                else
                {
                    tmp.ScheduleConferenceRequest = msg.ScheduleConferenceRequest;
                }
            }
            else
            {
                tmp.ScheduleConferenceRequest = source.ScheduleConferenceRequest;
            }

            // GetSchedule is combined. (null, null) stays null in the result.
            if (msg.GetSchedule != null)
            {
                if (source.GetSchedule != null)
                {
                    tmp.GetSchedule = Merge(source.GetSchedule, msg.GetSchedule);
                }
                else
                {
                    tmp.GetSchedule = msg.GetSchedule;
                }
            }
            else
            {
                tmp.GetSchedule = source.GetSchedule;
            }

            // CreateConferenceScheduleTemplate is taken whole: (A, B) gives B, and (A, null) gives
            // A.
            if (msg.CreateConferenceScheduleTemplate != null)
            {
                tmp.CreateConferenceScheduleTemplate = msg.CreateConferenceScheduleTemplate;
            }
            else
            {
                tmp.CreateConferenceScheduleTemplate = source.CreateConferenceScheduleTemplate;
            }

            // JoinCallParticipantsToConference is combined when both sides hold one, and copied
            // from whichever side has it otherwise.
            if (msg.JoinCallParticipantsToConference != null)
            {
                if (source.JoinCallParticipantsToConference != null)
                {
                    tmp.JoinCallParticipantsToConference = Merge(source.JoinCallParticipantsToConference, msg.JoinCallParticipantsToConference);
                }
                else
                {
                    tmp.JoinCallParticipantsToConference = msg.JoinCallParticipantsToConference;
                }
            }
            else
            {
                tmp.JoinCallParticipantsToConference = source.JoinCallParticipantsToConference;
            }

            // RecordCall follows the three-way rule. The result does not record which case
            // applied; only the chosen value is kept.
            if (msg.RecordCall != null)
            {
                if (source.RecordCall != null)
                {
                    tmp.RecordCall = Merge(source.RecordCall, msg.RecordCall);
                }
                else
                {
                    tmp.RecordCall = msg.RecordCall;
                }
            }
            else
            {
                tmp.RecordCall = source.RecordCall;
            }

            // GetMyChatParties is combined. The MyChatParties property further down is also
            // combined, so both of these names take the same path.
            if (msg.GetMyChatParties != null)
            {
                if (source.GetMyChatParties != null)
                {
                    tmp.GetMyChatParties = Merge(source.GetMyChatParties, msg.GetMyChatParties);
                }
                else
                {
                    tmp.GetMyChatParties = msg.GetMyChatParties;
                }
            }
            else
            {
                tmp.GetMyChatParties = source.GetMyChatParties;
            }

            // DeleteChat uses the combining rule. msg's value is consulted first, and source's
            // only when msg has one or as the fallback copy.
            if (msg.DeleteChat != null)
            {
                if (source.DeleteChat != null)
                {
                    tmp.DeleteChat = Merge(source.DeleteChat, msg.DeleteChat);
                }
                else
                {
                    tmp.DeleteChat = msg.DeleteChat;
                }
            }
            else
            {
                tmp.DeleteChat = source.DeleteChat;
            }

            // GetMyRights is replaced whole, while MyRights, later in the sequence, is combined.
            // With (A, B), GetMyRights becomes B with no call.
            if (msg.GetMyRights != null)
            {
                tmp.GetMyRights = msg.GetMyRights;
            }
            else
            {
                tmp.GetMyRights = source.GetMyRights;
            }

            // GetGreetings is replaced whole, unlike Greetings, which is combined further down.
            // Example: (A, B) stores B.
            if (msg.GetGreetings != null)
            {
                tmp.GetGreetings = msg.GetGreetings;
            }
            else
            {
                tmp.GetGreetings = source.GetGreetings;
            }

            // SetGreetings returns to the combining rule.
            if (msg.SetGreetings != null)
            {
                if (source.SetGreetings != null)
                {
                    tmp.SetGreetings = Merge(source.SetGreetings, msg.SetGreetings);
                }
                else
                {
                    tmp.SetGreetings = msg.SetGreetings;
                }
            }
            else
            {
                tmp.SetGreetings = source.SetGreetings;
            }

            // PlayVMGreetingOnPhone is combined. The overload's return value is stored even if it
            // is one of the two inputs.
            if (msg.PlayVMGreetingOnPhone != null)
            {
                if (source.PlayVMGreetingOnPhone != null)
                {
                    tmp.PlayVMGreetingOnPhone = Merge(source.PlayVMGreetingOnPhone, msg.PlayVMGreetingOnPhone);
                }
                else
                {
                    tmp.PlayVMGreetingOnPhone = msg.PlayVMGreetingOnPhone;
                }
            }
            else
            {
                tmp.PlayVMGreetingOnPhone = source.PlayVMGreetingOnPhone;
            }

            // RecordVMGreetingFromPhone: (null, R) takes R, and (R, null) keeps R.
            if (msg.RecordVMGreetingFromPhone != null)
            {
                if (source.RecordVMGreetingFromPhone != null)
                {
                    tmp.RecordVMGreetingFromPhone = Merge(source.RecordVMGreetingFromPhone, msg.RecordVMGreetingFromPhone);
                }
                else
                {
                    tmp.RecordVMGreetingFromPhone = msg.RecordVMGreetingFromPhone;
                }
            }
            else
            {
                tmp.RecordVMGreetingFromPhone = source.RecordVMGreetingFromPhone;
            }

            // GetQueueCalls is combined. QueueCalls, further down, follows the same rule.
            if (msg.GetQueueCalls != null)
            {
                if (source.GetQueueCalls != null)
                {
                    tmp.GetQueueCalls = Merge(source.GetQueueCalls, msg.GetQueueCalls);
                }
                else
                {
                    tmp.GetQueueCalls = msg.GetQueueCalls;
                }
            }
            else
            {
                tmp.GetQueueCalls = source.GetQueueCalls;
            }

            // GetQueueCallsCount uses the combining rule; (S, M) gives Merge(S, M).
            if (msg.GetQueueCallsCount != null)
            {
                if (source.GetQueueCallsCount != null)
                {
                    tmp.GetQueueCallsCount = Merge(source.GetQueueCallsCount, msg.GetQueueCallsCount);
                }
                else
                {
                    tmp.GetQueueCallsCount = msg.GetQueueCallsCount;
                }
            }
            else
            {
                tmp.GetQueueCallsCount = source.GetQueueCallsCount;
            }

            // SetQueueCallData is combined. Its neighbour SetQueueCallDataBulk gets its own
            // separate block, so the two are settled independently.
            if (msg.SetQueueCallData != null)
            {
                if (source.SetQueueCallData != null)
                {
                    tmp.SetQueueCallData = Merge(source.SetQueueCallData, msg.SetQueueCallData);
                }
                else
                {
                    tmp.SetQueueCallData = msg.SetQueueCallData;
                }
            }
            else
            {
                tmp.SetQueueCallData = source.SetQueueCallData;
            }

            // DeleteCallHistory follows the three-way rule. (S, null) keeps S.
            if (msg.DeleteCallHistory != null)
            {
                if (source.DeleteCallHistory != null)
                {
                    tmp.DeleteCallHistory = Merge(source.DeleteCallHistory, msg.DeleteCallHistory);
                }
                else
                {
                    tmp.DeleteCallHistory = msg.DeleteCallHistory;
                }
            }
            else
            {
                tmp.DeleteCallHistory = source.DeleteCallHistory;
            }

            // SetQueueCallDataBulk is combined independently of SetQueueCallData. A value on one
            // of them has no effect on the other's outcome in this method.
            if (msg.SetQueueCallDataBulk != null)
            {
                if (source.SetQueueCallDataBulk != null)
                {
                    tmp.SetQueueCallDataBulk = Merge(source.SetQueueCallDataBulk, msg.SetQueueCallDataBulk);
                }
                else
                {
                    tmp.SetQueueCallDataBulk = msg.SetQueueCallDataBulk;
                }
            }
            else
            {
                tmp.SetQueueCallDataBulk = source.SetQueueCallDataBulk;
            }

            // UpdateWebRtcInboundRules uses the combining rule when both sides hold a value.
            if (msg.UpdateWebRtcInboundRules != null)
            {
                if (source.UpdateWebRtcInboundRules != null)
                {
                    tmp.UpdateWebRtcInboundRules = Merge(source.UpdateWebRtcInboundRules, msg.UpdateWebRtcInboundRules);
                }
                else
                {
                    tmp.UpdateWebRtcInboundRules = msg.UpdateWebRtcInboundRules;
                }
            }
            else
            {
                tmp.UpdateWebRtcInboundRules = source.UpdateWebRtcInboundRules;
            }

            // SendWelcomeEmail is replaced whole: msg's value, when present, is stored as it
            // stands and source's is dropped.
            if (msg.SendWelcomeEmail != null)
            {
                tmp.SendWelcomeEmail = msg.SendWelcomeEmail;
            }
            else
            {
                tmp.SendWelcomeEmail = source.SendWelcomeEmail;
            }

            // ConvertToAutoAnswer returns to the combining rule.
            if (msg.ConvertToAutoAnswer != null)
            {
                if (source.ConvertToAutoAnswer != null)
                {
                    tmp.ConvertToAutoAnswer = Merge(source.ConvertToAutoAnswer, msg.ConvertToAutoAnswer);
                }
                else
                {
                    tmp.ConvertToAutoAnswer = msg.ConvertToAutoAnswer;
                }
            }
            else
            {
                tmp.ConvertToAutoAnswer = source.ConvertToAutoAnswer;
            }

            // UpsertWebMeeting is combined. (null, U) stores U directly, sharing it with msg if it
            // is a reference type.
            if (msg.UpsertWebMeeting != null)
            {
                if (source.UpsertWebMeeting != null)
                {
                    tmp.UpsertWebMeeting = Merge(source.UpsertWebMeeting, msg.UpsertWebMeeting);
                }
                else
                {
                    tmp.UpsertWebMeeting = msg.UpsertWebMeeting;
                }
            }
            else
            {
                tmp.UpsertWebMeeting = source.UpsertWebMeeting;
            }

            // GetWebMeetings is replaced whole. ActiveWebMeetings, later on, is combined instead.
            if (msg.GetWebMeetings != null)
            {
                tmp.GetWebMeetings = msg.GetWebMeetings;
            }
            else
            {
                tmp.GetWebMeetings = source.GetWebMeetings;
            }

            // PutWebMeetingReports is combined. PutWebMeetingReports2 has its own block and is
            // settled separately.
            if (msg.PutWebMeetingReports != null)
            {
                if (source.PutWebMeetingReports != null)
                {
                    tmp.PutWebMeetingReports = Merge(source.PutWebMeetingReports, msg.PutWebMeetingReports);
                }
                else
                {
                    tmp.PutWebMeetingReports = msg.PutWebMeetingReports;
                }
            }
            else
            {
                tmp.PutWebMeetingReports = source.PutWebMeetingReports;
            }

            // CreatePrivateRoom follows the combining rule. PrivateRoom, further down, does too.
            if (msg.CreatePrivateRoom != null)
            {
                if (source.CreatePrivateRoom != null)
                {
                    tmp.CreatePrivateRoom = Merge(source.CreatePrivateRoom, msg.CreatePrivateRoom);
                }
                else
                {
                    tmp.CreatePrivateRoom = msg.CreatePrivateRoom;
                }
            }
            else
            {
                tmp.CreatePrivateRoom = source.CreatePrivateRoom;
            }

            // SendError is combined when both sides carry it. Otherwise the side that has one
            // supplies it.
            if (msg.SendError != null)
            {
                if (source.SendError != null)
                {
                    tmp.SendError = Merge(source.SendError, msg.SendError);
                }
                else
                {
                    tmp.SendError = msg.SendError;
                }
            }
            else
            {
                tmp.SendError = source.SendError;
            }

            // ReinviteOrganizer uses the three-way rule. (null, null) yields null.
            if (msg.ReinviteOrganizer != null)
            {
                if (source.ReinviteOrganizer != null)
                {
                    tmp.ReinviteOrganizer = Merge(source.ReinviteOrganizer, msg.ReinviteOrganizer);
                }
                else
                {
                    tmp.ReinviteOrganizer = msg.ReinviteOrganizer;
                }
            }
            else
            {
                tmp.ReinviteOrganizer = source.ReinviteOrganizer;
            }

            // SetSharedBlfs is combined. Only the case where both sides are non-null reaches the
            // overload.
            if (msg.SetSharedBlfs != null)
            {
                if (source.SetSharedBlfs != null)
                {
                    tmp.SetSharedBlfs = Merge(source.SetSharedBlfs, msg.SetSharedBlfs);
                }
                else
                {
                    tmp.SetSharedBlfs = msg.SetSharedBlfs;
                }
            }
            else
            {
                tmp.SetSharedBlfs = source.SetSharedBlfs;
            }

            // GetMyLastMessages is combined. It is a separate property from GetMyMessages and is
            // settled independently.
            if (msg.GetMyLastMessages != null)
            {
                if (source.GetMyLastMessages != null)
                {
                    tmp.GetMyLastMessages = Merge(source.GetMyLastMessages, msg.GetMyLastMessages);
                }
                else
                {
                    tmp.GetMyLastMessages = msg.GetMyLastMessages;
                }
            }
            else
            {
                tmp.GetMyLastMessages = source.GetMyLastMessages;
            }

            // registerWebRTC is used with its lowercase name as declared and follows the combining
            // rule.
            if (msg.registerWebRTC != null)
            {
                if (source.registerWebRTC != null)
                {
                    tmp.registerWebRTC = Merge(source.registerWebRTC, msg.registerWebRTC);
                }
                else
                {
                    tmp.registerWebRTC = msg.registerWebRTC;
                }
            }
            else
            {
                tmp.registerWebRTC = source.registerWebRTC;
            }

            // ChangeSDPState is combined. ChangeSDPStateResponse gets its own block further down.
            if (msg.ChangeSDPState != null)
            {
                if (source.ChangeSDPState != null)
                {
                    tmp.ChangeSDPState = Merge(source.ChangeSDPState, msg.ChangeSDPState);
                }
                else
                {
                    tmp.ChangeSDPState = msg.ChangeSDPState;
                }
            }
            else
            {
                tmp.ChangeSDPState = source.ChangeSDPState;
            }

            // GetUnreadMessagesCount is replaced whole, while UnreadMessagesCount, later in the
            // sequence, is combined. Example: (A, B) stores B here.
            if (msg.GetUnreadMessagesCount != null)
            {
                tmp.GetUnreadMessagesCount = msg.GetUnreadMessagesCount;
            }
            else
            {
                tmp.GetUnreadMessagesCount = source.GetUnreadMessagesCount;
            }

            // JoinCalls returns to the combining rule.
            if (msg.JoinCalls != null)
            {
                if (source.JoinCalls != null)
                {
                    tmp.JoinCalls = Merge(source.JoinCalls, msg.JoinCalls);
                }
                else
                {
                    tmp.JoinCalls = msg.JoinCalls;
                }
            }
            else
            {
                tmp.JoinCalls = source.JoinCalls;
            }

            // RecordingControl is combined. An exception in its overload propagates out of Merge
            // unchanged.
            if (msg.RecordingControl != null)
            {
                if (source.RecordingControl != null)
                {
                    tmp.RecordingControl = Merge(source.RecordingControl, msg.RecordingControl);
                }
                else
                {
                    tmp.RecordingControl = msg.RecordingControl;
                }
            }
            else
            {
                tmp.RecordingControl = source.RecordingControl;
            }

            // ChangeWCPassword follows the three-way rule. The value is only moved or handed to
            // the overload; this method does not inspect it.
            if (msg.ChangeWCPassword != null)
            {
                if (source.ChangeWCPassword != null)
                {
                    tmp.ChangeWCPassword = Merge(source.ChangeWCPassword, msg.ChangeWCPassword);
                }
                else
                {
                    tmp.ChangeWCPassword = msg.ChangeWCPassword;
                }
            }
            else
            {
                tmp.ChangeWCPassword = source.ChangeWCPassword;
            }

            // UpdateFavorites is combined. (S, null) keeps source's value as it stands.
            if (msg.UpdateFavorites != null)
            {
                if (source.UpdateFavorites != null)
                {
                    tmp.UpdateFavorites = Merge(source.UpdateFavorites, msg.UpdateFavorites);
                }
                else
                {
                    tmp.UpdateFavorites = msg.UpdateFavorites;
                }
            }
            else
            {
                tmp.UpdateFavorites = source.UpdateFavorites;
            }

            // GetContactsByRef is combined. GetContactById, further down, is a separate property
            // with its own block.
            if (msg.GetContactsByRef != null)
            {
                if (source.GetContactsByRef != null)
                {
                    tmp.GetContactsByRef = Merge(source.GetContactsByRef, msg.GetContactsByRef);
                }
                else
                {
                    tmp.GetContactsByRef = msg.GetContactsByRef;
                }
            }
            else
            {
                tmp.GetContactsByRef = source.GetContactsByRef;
            }

            // CleanExtension uses the combining rule when both sides have a value.
            if (msg.CleanExtension != null)
            {
                if (source.CleanExtension != null)
                {
                    tmp.CleanExtension = Merge(source.CleanExtension, msg.CleanExtension);
                }
                else
                {
                    tmp.CleanExtension = msg.CleanExtension;
                }
            }
            else
            {
                tmp.CleanExtension = source.CleanExtension;
            }

            // AssignExtension is combined. (null, A) stores msg's A without a call.
            if (msg.AssignExtension != null)
            {
                if (source.AssignExtension != null)
                {
                    tmp.AssignExtension = Merge(source.AssignExtension, msg.AssignExtension);
                }
                else
                {
                    tmp.AssignExtension = msg.AssignExtension;
                }
            }
            else
            {
                tmp.AssignExtension = source.AssignExtension;
            }

            // SetWakeupCall is combined, and DeleteWakeupCall is handled by the next block with
            // the same rule.
            if (msg.SetWakeupCall != null)
            {
                if (source.SetWakeupCall != null)
                {
                    tmp.SetWakeupCall = Merge(source.SetWakeupCall, msg.SetWakeupCall);
                }
                else
                {
                    tmp.SetWakeupCall = msg.SetWakeupCall;
                }
            }
            else
            {
                tmp.SetWakeupCall = source.SetWakeupCall;
            }

            // DeleteWakeupCall follows the three-way rule, independently of SetWakeupCall.
            if (msg.DeleteWakeupCall != null)
            {
                if (source.DeleteWakeupCall != null)
                {
                    tmp.DeleteWakeupCall = Merge(source.DeleteWakeupCall, msg.DeleteWakeupCall);
                }
                else
                {
                    tmp.DeleteWakeupCall = msg.DeleteWakeupCall;
                }
            }
            else
            {
                tmp.DeleteWakeupCall = source.DeleteWakeupCall;
            }

            // GetWakeupCalls is replaced whole, unlike WakeupCalls further down. (A, B) gives B.
            if (msg.GetWakeupCalls != null)
            {
                tmp.GetWakeupCalls = msg.GetWakeupCalls;
            }
            else
            {
                tmp.GetWakeupCalls = source.GetWakeupCalls;
            }

            // GetOneTimeLogin is replaced whole. OneTimeLogin, later, is combined.
            if (msg.GetOneTimeLogin != null)
            {
                tmp.GetOneTimeLogin = msg.GetOneTimeLogin;
            }
            else
            {
                tmp.GetOneTimeLogin = source.GetOneTimeLogin;
            }

            // UpdatePushSubscriptions returns to the combining rule.
            if (msg.UpdatePushSubscriptions != null)
            {
                if (source.UpdatePushSubscriptions != null)
                {
                    tmp.UpdatePushSubscriptions = Merge(source.UpdatePushSubscriptions, msg.UpdatePushSubscriptions);
                }
                else
                {
                    tmp.UpdatePushSubscriptions = msg.UpdatePushSubscriptions;
                }
            }
            else
            {
                tmp.UpdatePushSubscriptions = source.UpdatePushSubscriptions;
            }

            // RefreshSubscription is combined. (S, M) gives Merge(S, M).
            if (msg.RefreshSubscription != null)
            {
                if (source.RefreshSubscription != null)
                {
                    tmp.RefreshSubscription = Merge(source.RefreshSubscription, msg.RefreshSubscription);
                }
                else
                {
                    tmp.RefreshSubscription = msg.RefreshSubscription;
                }
            }
            else
            {
                tmp.RefreshSubscription = source.RefreshSubscription;
            }

            // SendChatFile is combined. ChatFileProgress, further down, has its own block.
            if (msg.SendChatFile != null)
            {
                if (source.SendChatFile != null)
                {
                    tmp.SendChatFile = Merge(source.SendChatFile, msg.SendChatFile);
                }
                else
                {
                    tmp.SendChatFile = msg.SendChatFile;
                }
            }
            else
            {
                tmp.SendChatFile = source.SendChatFile;
            }

            // UserTypingChat follows the three-way rule; (null, null) stays null.
            if (msg.UserTypingChat != null)
            {
                if (source.UserTypingChat != null)
                {
                    tmp.UserTypingChat = Merge(source.UserTypingChat, msg.UserTypingChat);
                }
                else
                {
                    tmp.UserTypingChat = msg.UserTypingChat;
                }
            }
            else
            {
                tmp.UserTypingChat = source.UserTypingChat;
            }

            // UpdateWebMeetingParticipants is combined when both sides hold one.
            if (msg.UpdateWebMeetingParticipants != null)
            {
                if (source.UpdateWebMeetingParticipants != null)
                {
                    tmp.UpdateWebMeetingParticipants = Merge(source.UpdateWebMeetingParticipants, msg.UpdateWebMeetingParticipants);
                }
                else
                {
                    tmp.UpdateWebMeetingParticipants = msg.UpdateWebMeetingParticipants;
                }
            }
            else
            {
                tmp.UpdateWebMeetingParticipants = source.UpdateWebMeetingParticipants;
            }

            // BlockAnonymous is combined. DisconnectAnonymous, next, is settled separately.
            if (msg.BlockAnonymous != null)
            {
                if (source.BlockAnonymous != null)
                {
                    tmp.BlockAnonymous = Merge(source.BlockAnonymous, msg.BlockAnonymous);
                }
                else
                {
                    tmp.BlockAnonymous = msg.BlockAnonymous;
                }
            }
            else
            {
                tmp.BlockAnonymous = source.BlockAnonymous;
            }

            // DisconnectAnonymous uses the combining rule, independently of BlockAnonymous.
            if (msg.DisconnectAnonymous != null)
            {
                if (source.DisconnectAnonymous != null)
                {
                    tmp.DisconnectAnonymous = Merge(source.DisconnectAnonymous, msg.DisconnectAnonymous);
                }
                else
                {
                    tmp.DisconnectAnonymous = msg.DisconnectAnonymous;
                }
            }
            else
            {
                tmp.DisconnectAnonymous = source.DisconnectAnonymous;
            }

            // GetRecordings is combined. (S, null) keeps S.
            if (msg.GetRecordings != null)
            {
                if (source.GetRecordings != null)
                {
                    tmp.GetRecordings = Merge(source.GetRecordings, msg.GetRecordings);
                }
                else
                {
                    tmp.GetRecordings = msg.GetRecordings;
                }
            }
            else
            {
                tmp.GetRecordings = source.GetRecordings;
            }

            // DeleteRecording follows the three-way rule.
            if (msg.DeleteRecording != null)
            {
                if (source.DeleteRecording != null)
                {
                    tmp.DeleteRecording = Merge(source.DeleteRecording, msg.DeleteRecording);
                }
                else
                {
                    tmp.DeleteRecording = msg.DeleteRecording;
                }
            }
            else
            {
                tmp.DeleteRecording = source.DeleteRecording;
            }

            // UpdateConversation is combined. CreateConversation and CloseConversation each have
            // their own block below.
            if (msg.UpdateConversation != null)
            {
                if (source.UpdateConversation != null)
                {
                    tmp.UpdateConversation = Merge(source.UpdateConversation, msg.UpdateConversation);
                }
                else
                {
                    tmp.UpdateConversation = msg.UpdateConversation;
                }
            }
            else
            {
                tmp.UpdateConversation = source.UpdateConversation;
            }

            // TransferChatTo is combined; (null, T) stores T directly.
            if (msg.TransferChatTo != null)
            {
                if (source.TransferChatTo != null)
                {
                    tmp.TransferChatTo = Merge(source.TransferChatTo, msg.TransferChatTo);
                }
                else
                {
                    tmp.TransferChatTo = msg.TransferChatTo;
                }
            }
            else
            {
                tmp.TransferChatTo = source.TransferChatTo;
            }

            // AgentTakesOverChat uses the combining rule.
            if (msg.AgentTakesOverChat != null)
            {
                if (source.AgentTakesOverChat != null)
                {
                    tmp.AgentTakesOverChat = Merge(source.AgentTakesOverChat, msg.AgentTakesOverChat);
                }
                else
                {
                    tmp.AgentTakesOverChat = msg.AgentTakesOverChat;
                }
            }
            else
            {
                tmp.AgentTakesOverChat = source.AgentTakesOverChat;
            }

            // CreateConversation is combined when both sides carry one.
            if (msg.CreateConversation != null)
            {
                if (source.CreateConversation != null)
                {
                    tmp.CreateConversation = Merge(source.CreateConversation, msg.CreateConversation);
                }
                else
                {
                    tmp.CreateConversation = msg.CreateConversation;
                }
            }
            else
            {
                tmp.CreateConversation = source.CreateConversation;
            }

            // SendMessageToConversation follows the three-way rule.
            if (msg.SendMessageToConversation != null)
            {
                if (source.SendMessageToConversation != null)
                {
                    tmp.SendMessageToConversation = Merge(source.SendMessageToConversation, msg.SendMessageToConversation);
                }
                else
                {
                    tmp.SendMessageToConversation = msg.SendMessageToConversation;
                }
            }
            else
            {
                tmp.SendMessageToConversation = source.SendMessageToConversation;
            }

            // SendChatRating is combined. ChatRating, further down, is a separate property.
            if (msg.SendChatRating != null)
            {
                if (source.SendChatRating != null)
                {
                    tmp.SendChatRating = Merge(source.SendChatRating, msg.SendChatRating);
                }
                else
                {
                    tmp.SendChatRating = msg.SendChatRating;
                }
            }
            else
            {
                tmp.SendChatRating = source.SendChatRating;
            }

            // UpdateUserSettings is combined. An empty object on msg still counts as present, so
            // it reaches the overload if source has one.
            if (msg.UpdateUserSettings != null)
            {
                if (source.UpdateUserSettings != null)
                {
                    tmp.UpdateUserSettings = Merge(source.UpdateUserSettings, msg.UpdateUserSettings);
                }
                else
                {
                    tmp.UpdateUserSettings = msg.UpdateUserSettings;
                }
            }
            else
            {
                tmp.UpdateUserSettings = source.UpdateUserSettings;
            }

            // ExactMatchRequest is combined. ExactMatchResponse and BatchExactMatch are settled in
            // their own blocks.
            if (msg.ExactMatchRequest != null)
            {
                if (source.ExactMatchRequest != null)
                {
                    tmp.ExactMatchRequest = Merge(source.ExactMatchRequest, msg.ExactMatchRequest);
                }
                else
                {
                    tmp.ExactMatchRequest = msg.ExactMatchRequest;
                }
            }
            else
            {
                tmp.ExactMatchRequest = source.ExactMatchRequest;
            }

            // GetContactById follows the combining rule.
            if (msg.GetContactById != null)
            {
                if (source.GetContactById != null)
                {
                    tmp.GetContactById = Merge(source.GetContactById, msg.GetContactById);
                }
                else
                {
                    tmp.GetContactById = msg.GetContactById;
                }
            }
            else
            {
                tmp.GetContactById = source.GetContactById;
            }

            // StartChatMonitoring is combined, while StopChatMonitoring, next, is replaced whole.
            // Both sides' values decide differently for the two.
            if (msg.StartChatMonitoring != null)
            {
                if (source.StartChatMonitoring != null)
                {
                    tmp.StartChatMonitoring = Merge(source.StartChatMonitoring, msg.StartChatMonitoring);
                }
                else
                {
                    tmp.StartChatMonitoring = msg.StartChatMonitoring;
                }
            }
            else
            {
                tmp.StartChatMonitoring = source.StartChatMonitoring;
            }

            // StopChatMonitoring is replaced whole. With (A, B) the result holds B, and no
            // overload is called.
            if (msg.StopChatMonitoring != null)
            {
                tmp.StopChatMonitoring = msg.StopChatMonitoring;
            }
            else
            {
                tmp.StopChatMonitoring = source.StopChatMonitoring;
            }

            // WhisperMessage returns to the combining rule.
            if (msg.WhisperMessage != null)
            {
                if (source.WhisperMessage != null)
                {
                    tmp.WhisperMessage = Merge(source.WhisperMessage, msg.WhisperMessage);
                }
                else
                {
                    tmp.WhisperMessage = msg.WhisperMessage;
                }
            }
            else
            {
                tmp.WhisperMessage = source.WhisperMessage;
            }

            // CloseConversation is combined. (S, null) keeps S.
            if (msg.CloseConversation != null)
            {
                if (source.CloseConversation != null)
                {
                    tmp.CloseConversation = Merge(source.CloseConversation, msg.CloseConversation);
                }
                else
                {
                    tmp.CloseConversation = msg.CloseConversation;
                }
            }
            else
            {
                tmp.CloseConversation = source.CloseConversation;
            }

            // ProviderMapping is combined when both sides hold a value.
            if (msg.ProviderMapping != null)
            {
                if (source.ProviderMapping != null)
                {
                    tmp.ProviderMapping = Merge(source.ProviderMapping, msg.ProviderMapping);
                }
                else
                {
                    tmp.ProviderMapping = msg.ProviderMapping;
                }
            }
            else
            {
                tmp.ProviderMapping = source.ProviderMapping;
            }

            // GetMyProviders is replaced whole. MyProviders, later on, is combined.
            if (msg.GetMyProviders != null)
            {
                tmp.GetMyProviders = msg.GetMyProviders;
            }
            else
            {
                tmp.GetMyProviders = source.GetMyProviders;
            }

            // GetMyQueues is replaced whole, unlike MyQueues further down. (A, null) keeps A.
            if (msg.GetMyQueues != null)
            {
                tmp.GetMyQueues = msg.GetMyQueues;
            }
            else
            {
                tmp.GetMyQueues = source.GetMyQueues;
            }

            // GetQmLastMessages returns to the combining rule.
            if (msg.GetQmLastMessages != null)
            {
                if (source.GetQmLastMessages != null)
                {
                    tmp.GetQmLastMessages = Merge(source.GetQmLastMessages, msg.GetQmLastMessages);
                }
                else
                {
                    tmp.GetQmLastMessages = msg.GetQmLastMessages;
                }
            }
            else
            {
                tmp.GetQmLastMessages = source.GetQmLastMessages;
            }

            // GetConversationEvents is combined. GetQMConversationEvents, next, is a distinct
            // property with its own block.
            if (msg.GetConversationEvents != null)
            {
                if (source.GetConversationEvents != null)
                {
                    tmp.GetConversationEvents = Merge(source.GetConversationEvents, msg.GetConversationEvents);
                }
                else
                {
                    tmp.GetConversationEvents = msg.GetConversationEvents;
                }
            }
            else
            {
                tmp.GetConversationEvents = source.GetConversationEvents;
            }

            // GetQMConversationEvents follows the combining rule, separately from
            // GetConversationEvents.
            if (msg.GetQMConversationEvents != null)
            {
                if (source.GetQMConversationEvents != null)
                {
                    tmp.GetQMConversationEvents = Merge(source.GetQMConversationEvents, msg.GetQMConversationEvents);
                }
                else
                {
                    tmp.GetQMConversationEvents = msg.GetQMConversationEvents;
                }
            }
            else
            {
                tmp.GetQMConversationEvents = source.GetQMConversationEvents;
            }

            // RefreshConversation is combined. (null, R) stores R.
            if (msg.RefreshConversation != null)
            {
                if (source.RefreshConversation != null)
                {
                    tmp.RefreshConversation = Merge(source.RefreshConversation, msg.RefreshConversation);
                }
                else
                {
                    tmp.RefreshConversation = msg.RefreshConversation;
                }
            }
            else
            {
                tmp.RefreshConversation = source.RefreshConversation;
            }

            // UpdateMeetingDocuments uses the three-way rule.
            if (msg.UpdateMeetingDocuments != null)
            {
                if (source.UpdateMeetingDocuments != null)
                {
                    tmp.UpdateMeetingDocuments = Merge(source.UpdateMeetingDocuments, msg.UpdateMeetingDocuments);
                }
                else
                {
                    tmp.UpdateMeetingDocuments = msg.UpdateMeetingDocuments;
                }
            }
            else
            {
                tmp.UpdateMeetingDocuments = source.UpdateMeetingDocuments;
            }

            // WebMeetingPollings is combined when both sides carry it.
            if (msg.WebMeetingPollings != null)
            {
                if (source.WebMeetingPollings != null)
                {
                    tmp.WebMeetingPollings = Merge(source.WebMeetingPollings, msg.WebMeetingPollings);
                }
                else
                {
                    tmp.WebMeetingPollings = msg.WebMeetingPollings;
                }
            }
            else
            {
                tmp.WebMeetingPollings = source.WebMeetingPollings;
            }

            // ForwardMessage is combined. (S, M) gives Merge(S, M).
            if (msg.ForwardMessage != null)
            {
                if (source.ForwardMessage != null)
                {
                    tmp.ForwardMessage = Merge(source.ForwardMessage, msg.ForwardMessage);
                }
                else
                {
                    tmp.ForwardMessage = msg.ForwardMessage;
                }
            }
            else
            {
                tmp.ForwardMessage = source.ForwardMessage;
            }

            // PutWebMeetingReports2 is settled on its own, with no reference to
            // PutWebMeetingReports.
            if (msg.PutWebMeetingReports2 != null)
            {
                if (source.PutWebMeetingReports2 != null)
                {
                    tmp.PutWebMeetingReports2 = Merge(source.PutWebMeetingReports2, msg.PutWebMeetingReports2);
                }
                else
                {
                    tmp.PutWebMeetingReports2 = msg.PutWebMeetingReports2;
                }
            }
            else
            {
                tmp.PutWebMeetingReports2 = source.PutWebMeetingReports2;
            }

            // GetConversations is combined. ResponseConversations, further down, has its own
            // block.
            if (msg.GetConversations != null)
            {
                if (source.GetConversations != null)
                {
                    tmp.GetConversations = Merge(source.GetConversations, msg.GetConversations);
                }
                else
                {
                    tmp.GetConversations = msg.GetConversations;
                }
            }
            else
            {
                tmp.GetConversations = source.GetConversations;
            }

            // CloseMeeting follows the combining rule.
            if (msg.CloseMeeting != null)
            {
                if (source.CloseMeeting != null)
                {
                    tmp.CloseMeeting = Merge(source.CloseMeeting, msg.CloseMeeting);
                }
                else
                {
                    tmp.CloseMeeting = msg.CloseMeeting;
                }
            }
            else
            {
                tmp.CloseMeeting = source.CloseMeeting;
            }

            // SetOfficeHoursMode is combined; (S, null) keeps S.
            if (msg.SetOfficeHoursMode != null)
            {
                if (source.SetOfficeHoursMode != null)
                {
                    tmp.SetOfficeHoursMode = Merge(source.SetOfficeHoursMode, msg.SetOfficeHoursMode);
                }
                else
                {
                    tmp.SetOfficeHoursMode = msg.SetOfficeHoursMode;
                }
            }
            else
            {
                tmp.SetOfficeHoursMode = source.SetOfficeHoursMode;
            }

            // RqCheckIpBlocked is combined. RespCheckIpBlocked, later, is handled separately by
            // the same rule.
            if (msg.RqCheckIpBlocked != null)
            {
                if (source.RqCheckIpBlocked != null)
                {
                    tmp.RqCheckIpBlocked = Merge(source.RqCheckIpBlocked, msg.RqCheckIpBlocked);
                }
                else
                {
                    tmp.RqCheckIpBlocked = msg.RqCheckIpBlocked;
                }
            }
            else
            {
                tmp.RqCheckIpBlocked = source.RqCheckIpBlocked;
            }

            // SetLanguage uses the three-way rule.
            if (msg.SetLanguage != null)
            {
                if (source.SetLanguage != null)
                {
                    tmp.SetLanguage = Merge(source.SetLanguage, msg.SetLanguage);
                }
                else
                {
                    tmp.SetLanguage = msg.SetLanguage;
                }
            }
            else
            {
                tmp.SetLanguage = source.SetLanguage;
            }

            // GetPreviousInteractions is combined. PreviousInteractions, further down, follows the
            // same rule.
            if (msg.GetPreviousInteractions != null)
            {
                if (source.GetPreviousInteractions != null)
                {
                    tmp.GetPreviousInteractions = Merge(source.GetPreviousInteractions, msg.GetPreviousInteractions);
                }
                else
                {
                    tmp.GetPreviousInteractions = msg.GetPreviousInteractions;
                }
            }
            else
            {
                tmp.GetPreviousInteractions = source.GetPreviousInteractions;
            }

            // UpdateGroup is combined when both sides hold one.
            if (msg.UpdateGroup != null)
            {
                if (source.UpdateGroup != null)
                {
                    tmp.UpdateGroup = Merge(source.UpdateGroup, msg.UpdateGroup);
                }
                else
                {
                    tmp.UpdateGroup = msg.UpdateGroup;
                }
            }
            else
            {
                tmp.UpdateGroup = source.UpdateGroup;
            }

            // GetChatTemplateCategories is combined. GetChatTemplateLanguages, next, is replaced
            // whole.
            if (msg.GetChatTemplateCategories != null)
            {
                if (source.GetChatTemplateCategories != null)
                {
                    tmp.GetChatTemplateCategories = Merge(source.GetChatTemplateCategories, msg.GetChatTemplateCategories);
                }
                else
                {
                    tmp.GetChatTemplateCategories = msg.GetChatTemplateCategories;
                }
            }
            else
            {
                tmp.GetChatTemplateCategories = source.GetChatTemplateCategories;
            }

            // GetChatTemplateLanguages is replaced whole, while ChatTemplateLanguages, further
            // down, is combined. Example: (A, B) stores B here.
            if (msg.GetChatTemplateLanguages != null)
            {
                tmp.GetChatTemplateLanguages = msg.GetChatTemplateLanguages;
            }
            else
            {
                tmp.GetChatTemplateLanguages = source.GetChatTemplateLanguages;
            }

            // GetChatTemplates returns to the combining rule.
            if (msg.GetChatTemplates != null)
            {
                if (source.GetChatTemplates != null)
                {
                    tmp.GetChatTemplates = Merge(source.GetChatTemplates, msg.GetChatTemplates);
                }
                else
                {
                    tmp.GetChatTemplates = msg.GetChatTemplates;
                }
            }
            else
            {
                tmp.GetChatTemplates = source.GetChatTemplates;
            }

            // UpdateCategory is combined. BulkUpdateCategory is settled in its own block.
            if (msg.UpdateCategory != null)
            {
                if (source.UpdateCategory != null)
                {
                    tmp.UpdateCategory = Merge(source.UpdateCategory, msg.UpdateCategory);
                }
                else
                {
                    tmp.UpdateCategory = msg.UpdateCategory;
                }
            }
            else
            {
                tmp.UpdateCategory = source.UpdateCategory;
            }

            // UpdateTemplate follows the three-way rule.
            if (msg.UpdateTemplate != null)
            {
                if (source.UpdateTemplate != null)
                {
                    tmp.UpdateTemplate = Merge(source.UpdateTemplate, msg.UpdateTemplate);
                }
                else
                {
                    tmp.UpdateTemplate = msg.UpdateTemplate;
                }
            }
            else
            {
                tmp.UpdateTemplate = source.UpdateTemplate;
            }

            // BulkUpdateCategory is combined, independently of UpdateCategory.
            if (msg.BulkUpdateCategory != null)
            {
                if (source.BulkUpdateCategory != null)
                {
                    tmp.BulkUpdateCategory = Merge(source.BulkUpdateCategory, msg.BulkUpdateCategory);
                }
                else
                {
                    tmp.BulkUpdateCategory = msg.BulkUpdateCategory;
                }
            }
            else
            {
                tmp.BulkUpdateCategory = source.BulkUpdateCategory;
            }

            // GetMeetingDetails is combined. MeetingDetails, later, is too.
            if (msg.GetMeetingDetails != null)
            {
                if (source.GetMeetingDetails != null)
                {
                    tmp.GetMeetingDetails = Merge(source.GetMeetingDetails, msg.GetMeetingDetails);
                }
                else
                {
                    tmp.GetMeetingDetails = msg.GetMeetingDetails;
                }
            }
            else
            {
                tmp.GetMeetingDetails = source.GetMeetingDetails;
            }

            // SetMessageEmoji uses the combining rule.
            if (msg.SetMessageEmoji != null)
            {
                if (source.SetMessageEmoji != null)
                {
                    tmp.SetMessageEmoji = Merge(source.SetMessageEmoji, msg.SetMessageEmoji);
                }
                else
                {
                    tmp.SetMessageEmoji = msg.SetMessageEmoji;
                }
            }
            else
            {
                tmp.SetMessageEmoji = source.SetMessageEmoji;
            }

            // EditChatMessage is combined. (null, E) stores E directly.
            if (msg.EditChatMessage != null)
            {
                if (source.EditChatMessage != null)
                {
                    tmp.EditChatMessage = Merge(source.EditChatMessage, msg.EditChatMessage);
                }
                else
                {
                    tmp.EditChatMessage = msg.EditChatMessage;
                }
            }
            else
            {
                tmp.EditChatMessage = source.EditChatMessage;
            }

            // GetMessagesByIds follows the three-way rule.
            if (msg.GetMessagesByIds != null)
            {
                if (source.GetMessagesByIds != null)
                {
                    tmp.GetMessagesByIds = Merge(source.GetMessagesByIds, msg.GetMessagesByIds);
                }
                else
                {
                    tmp.GetMessagesByIds = msg.GetMessagesByIds;
                }
            }
            else
            {
                tmp.GetMessagesByIds = source.GetMessagesByIds;
            }

            // GetCrmContacts is combined. SearchCrmContacts, next, is separate.
            if (msg.GetCrmContacts != null)
            {
                if (source.GetCrmContacts != null)
                {
                    tmp.GetCrmContacts = Merge(source.GetCrmContacts, msg.GetCrmContacts);
                }
                else
                {
                    tmp.GetCrmContacts = msg.GetCrmContacts;
                }
            }
            else
            {
                tmp.GetCrmContacts = source.GetCrmContacts;
            }

            // SearchCrmContacts is combined when both sides carry one.
            if (msg.SearchCrmContacts != null)
            {
                if (source.SearchCrmContacts != null)
                {
                    tmp.SearchCrmContacts = Merge(source.SearchCrmContacts, msg.SearchCrmContacts);
                }
                else
                {
                    tmp.SearchCrmContacts = msg.SearchCrmContacts;
                }
            }
            else
            {
                tmp.SearchCrmContacts = source.SearchCrmContacts;
            }

            // BatchExactMatch is combined. BatchExactMatchResult, further down, has its own block.
            if (msg.BatchExactMatch != null)
            {
                if (source.BatchExactMatch != null)
                {
                    tmp.BatchExactMatch = Merge(source.BatchExactMatch, msg.BatchExactMatch);
                }
                else
                {
                    tmp.BatchExactMatch = msg.BatchExactMatch;
                }
            }
            else
            {
                tmp.BatchExactMatch = source.BatchExactMatch;
            }

            // CallReport follows the combining rule.
            if (msg.CallReport != null)
            {
                if (source.CallReport != null)
                {
                    tmp.CallReport = Merge(source.CallReport, msg.CallReport);
                }
                else
                {
                    tmp.CallReport = msg.CallReport;
                }
            }
            else
            {
                tmp.CallReport = source.CallReport;
            }

            // Monitor is combined; (S, null) keeps S.
            if (msg.Monitor != null)
            {
                if (source.Monitor != null)
                {
                    tmp.Monitor = Merge(source.Monitor, msg.Monitor);
                }
                else
                {
                    tmp.Monitor = msg.Monitor;
                }
            }
            else
            {
                tmp.Monitor = source.Monitor;
            }

            // SendAudioFiles is combined. AudioTranscodeResults, later, is settled separately.
            if (msg.SendAudioFiles != null)
            {
                if (source.SendAudioFiles != null)
                {
                    tmp.SendAudioFiles = Merge(source.SendAudioFiles, msg.SendAudioFiles);
                }
                else
                {
                    tmp.SendAudioFiles = msg.SendAudioFiles;
                }
            }
            else
            {
                tmp.SendAudioFiles = source.SendAudioFiles;
            }

            // GetCallQualityReport uses the three-way rule.
            if (msg.GetCallQualityReport != null)
            {
                if (source.GetCallQualityReport != null)
                {
                    tmp.GetCallQualityReport = Merge(source.GetCallQualityReport, msg.GetCallQualityReport);
                }
                else
                {
                    tmp.GetCallQualityReport = msg.GetCallQualityReport;
                }
            }
            else
            {
                tmp.GetCallQualityReport = source.GetCallQualityReport;
            }

            // GetRights is combined, unlike GetMyRights, which is replaced whole. Rights, further
            // down, is combined as well.
            if (msg.GetRights != null)
            {
                if (source.GetRights != null)
                {
                    tmp.GetRights = Merge(source.GetRights, msg.GetRights);
                }
                else
                {
                    tmp.GetRights = msg.GetRights;
                }
            }
            else
            {
                tmp.GetRights = source.GetRights;
            }

            // LookupContactNew is settled independently of LookupContact. Each gets its own result
            // value.
            if (msg.LookupContactNew != null)
            {
                if (source.LookupContactNew != null)
                {
                    tmp.LookupContactNew = Merge(source.LookupContactNew, msg.LookupContactNew);
                }
                else
                {
                    tmp.LookupContactNew = msg.LookupContactNew;
                }
            }
            else
            {
                tmp.LookupContactNew = source.LookupContactNew;
            }

            // GetFwdProfiles is combined. FwdProfiles and UpdateFwdProfiles each have their own
            // blocks.
            if (msg.GetFwdProfiles != null)
            {
                if (source.GetFwdProfiles != null)
                {
                    tmp.GetFwdProfiles = Merge(source.GetFwdProfiles, msg.GetFwdProfiles);
                }
                else
                {
                    tmp.GetFwdProfiles = msg.GetFwdProfiles;
                }
            }
            else
            {
                tmp.GetFwdProfiles = source.GetFwdProfiles;
            }

            // BlockPhoneNumber is combined. UnblockPhoneNumber, next, is settled separately, so a
            // message could carry both.
            if (msg.BlockPhoneNumber != null)
            {
                if (source.BlockPhoneNumber != null)
                {
                    tmp.BlockPhoneNumber = Merge(source.BlockPhoneNumber, msg.BlockPhoneNumber);
                }
                else
                {
                    tmp.BlockPhoneNumber = msg.BlockPhoneNumber;
                }
            }
            else
            {
                tmp.BlockPhoneNumber = source.BlockPhoneNumber;
            }

            // UnblockPhoneNumber follows the combining rule, independently of BlockPhoneNumber.
            if (msg.UnblockPhoneNumber != null)
            {
                if (source.UnblockPhoneNumber != null)
                {
                    tmp.UnblockPhoneNumber = Merge(source.UnblockPhoneNumber, msg.UnblockPhoneNumber);
                }
                else
                {
                    tmp.UnblockPhoneNumber = msg.UnblockPhoneNumber;
                }
            }
            else
            {
                tmp.UnblockPhoneNumber = source.UnblockPhoneNumber;
            }

            // GetTranscription is combined. TranscriptionResponse, later, has its own block.
            if (msg.GetTranscription != null)
            {
                if (source.GetTranscription != null)
                {
                    tmp.GetTranscription = Merge(source.GetTranscription, msg.GetTranscription);
                }
                else
                {
                    tmp.GetTranscription = msg.GetTranscription;
                }
            }
            else
            {
                tmp.GetTranscription = source.GetTranscription;
            }

            // GetVoiceMails is combined. ResponseVoiceMails, further down, is separate.
            if (msg.GetVoiceMails != null)
            {
                if (source.GetVoiceMails != null)
                {
                    tmp.GetVoiceMails = Merge(source.GetVoiceMails, msg.GetVoiceMails);
                }
                else
                {
                    tmp.GetVoiceMails = msg.GetVoiceMails;
                }
            }
            else
            {
                tmp.GetVoiceMails = source.GetVoiceMails;
            }

            // GetGroupInfos is the last property replaced whole; (A, B) gives B. Every block after
            // it uses the combining rule.
            if (msg.GetGroupInfos != null)
            {
                tmp.GetGroupInfos = msg.GetGroupInfos;
            }
            else
            {
                tmp.GetGroupInfos = source.GetGroupInfos;
            }

            // From LoginResponse to the end, every property uses the combining rule; none is
            // replaced whole. LoginResponse itself: (null, L) gives L, (L, null) gives L, and (A,
            // B) gives Merge(A, B).
            if (msg.LoginResponse != null)
            {
                if (source.LoginResponse != null)
                {
                    tmp.LoginResponse = Merge(source.LoginResponse, msg.LoginResponse);
                }
                else
                {
                    tmp.LoginResponse = msg.LoginResponse;
                }
            }
            else
            {
                tmp.LoginResponse = source.LoginResponse;
            }

            // MyInfo is combined, like GetMyInfo earlier. The two are separate properties and do
            // not affect each other here.
            if (msg.MyInfo != null)
            {
                if (source.MyInfo != null)
                {
                    tmp.MyInfo = Merge(source.MyInfo, msg.MyInfo);
                }
                else
                {
                    tmp.MyInfo = msg.MyInfo;
                }
            }
            else
            {
                tmp.MyInfo = source.MyInfo;
            }

            // LookupResult is combined. (S, null) keeps S as the same object.
            if (msg.LookupResult != null)
            {
                if (source.LookupResult != null)
                {
                    tmp.LookupResult = Merge(source.LookupResult, msg.LookupResult);
                }
                else
                {
                    tmp.LookupResult = msg.LookupResult;
                }
            }
            else
            {
                tmp.LookupResult = source.LookupResult;
            }

            // FileResult follows the three-way rule.
            if (msg.FileResult != null)
            {
                if (source.FileResult != null)
                {
                    tmp.FileResult = Merge(source.FileResult, msg.FileResult);
                }
                else
                {
                    tmp.FileResult = msg.FileResult;
                }
            }
            else
            {
                tmp.FileResult = source.FileResult;
            }

            // CallHistory is combined. CallHistoryCount is settled in the next block.
            if (msg.CallHistory != null)
            {
                if (source.CallHistory != null)
                {
                    tmp.CallHistory = Merge(source.CallHistory, msg.CallHistory);
                }
                else
                {
                    tmp.CallHistory = msg.CallHistory;
                }
            }
            else
            {
                tmp.CallHistory = source.CallHistory;
            }

            // CallHistoryCount is combined, independently of CallHistory.
            if (msg.CallHistoryCount != null)
            {
                if (source.CallHistoryCount != null)
                {
                    tmp.CallHistoryCount = Merge(source.CallHistoryCount, msg.CallHistoryCount);
                }
                else
                {
                    tmp.CallHistoryCount = msg.CallHistoryCount;
                }
            }
            else
            {
                tmp.CallHistoryCount = source.CallHistoryCount;
            }

            // Extensions is combined. ExtensionsChangedEvent, later, has its own block.
            if (msg.Extensions != null)
            {
                if (source.Extensions != null)
                {
                    tmp.Extensions = Merge(source.Extensions, msg.Extensions);
                }
                else
                {
                    tmp.Extensions = msg.Extensions;
                }
            }
            else
            {
                tmp.Extensions = source.Extensions;
            }

            // Acknowledge uses the combining rule. Only (S, M) calls the overload.
            if (msg.Acknowledge != null)
            {
                if (source.Acknowledge != null)
                {
                    tmp.Acknowledge = Merge(source.Acknowledge, msg.Acknowledge);
                }
                else
                {
                    tmp.Acknowledge = msg.Acknowledge;
                }
            }
            else
            {
                tmp.Acknowledge = source.Acknowledge;
            }

            // GroupsInfo is combined. GroupInfos, at the end, is a separate property with a
            // similar name, settled on its own.
            if (msg.GroupsInfo != null)
            {
                if (source.GroupsInfo != null)
                {
                    tmp.GroupsInfo = Merge(source.GroupsInfo, msg.GroupsInfo);
                }
                else
                {
                    tmp.GroupsInfo = msg.GroupsInfo;
                }
            }
            else
            {
                tmp.GroupsInfo = source.GroupsInfo;
            }

            // MyChatMessages follows the three-way rule.
            if (msg.MyChatMessages != null)
            {
                if (source.MyChatMessages != null)
                {
                    tmp.MyChatMessages = Merge(source.MyChatMessages, msg.MyChatMessages);
                }
                else
                {
                    tmp.MyChatMessages = msg.MyChatMessages;
                }
            }
            else
            {
                tmp.MyChatMessages = source.MyChatMessages;
            }

            // SystemParameters is combined, while GetSystemParameters earlier is replaced whole.
            // Example: (A, B) gives Merge(A, B) here.
            if (msg.SystemParameters != null)
            {
                if (source.SystemParameters != null)
                {
                    tmp.SystemParameters = Merge(source.SystemParameters, msg.SystemParameters);
                }
                else
                {
                    tmp.SystemParameters = msg.SystemParameters;
                }
            }
            else
            {
                tmp.SystemParameters = source.SystemParameters;
            }

            // QueuesInfo is combined. (null, Q) stores Q.
            if (msg.QueuesInfo != null)
            {
                if (source.QueuesInfo != null)
                {
                    tmp.QueuesInfo = Merge(source.QueuesInfo, msg.QueuesInfo);
                }
                else
                {
                    tmp.QueuesInfo = msg.QueuesInfo;
                }
            }
            else
            {
                tmp.QueuesInfo = source.QueuesInfo;
            }

            // ParkingsInfo uses the combining rule.
            if (msg.ParkingsInfo != null)
            {
                if (source.ParkingsInfo != null)
                {
                    tmp.ParkingsInfo = Merge(source.ParkingsInfo, msg.ParkingsInfo);
                }
                else
                {
                    tmp.ParkingsInfo = msg.ParkingsInfo;
                }
            }
            else
            {
                tmp.ParkingsInfo = source.ParkingsInfo;
            }

            // IVRsInfo is combined when both sides hold it.
            if (msg.IVRsInfo != null)
            {
                if (source.IVRsInfo != null)
                {
                    tmp.IVRsInfo = Merge(source.IVRsInfo, msg.IVRsInfo);
                }
                else
                {
                    tmp.IVRsInfo = msg.IVRsInfo;
                }
            }
            else
            {
                tmp.IVRsInfo = source.IVRsInfo;
            }

            // ConnectionCapabilityMask is combined, not replaced. Its overload gets both values
            // whenever each side has one.
            if (msg.ConnectionCapabilityMask != null)
            {
                if (source.ConnectionCapabilityMask != null)
                {
                    tmp.ConnectionCapabilityMask = Merge(source.ConnectionCapabilityMask, msg.ConnectionCapabilityMask);
                }
                else
                {
                    tmp.ConnectionCapabilityMask = msg.ConnectionCapabilityMask;
                }
            }
            else
            {
                tmp.ConnectionCapabilityMask = source.ConnectionCapabilityMask;
            }

            // ExtensionsChangedEvent follows the combining rule.
            if (msg.ExtensionsChangedEvent != null)
            {
                if (source.ExtensionsChangedEvent != null)
                {
                    tmp.ExtensionsChangedEvent = Merge(source.ExtensionsChangedEvent, msg.ExtensionsChangedEvent);
                }
                else
                {
                    tmp.ExtensionsChangedEvent = msg.ExtensionsChangedEvent;
                }
            }
            else
            {
                tmp.ExtensionsChangedEvent = source.ExtensionsChangedEvent;
            }

            // GetFolderResponse is combined. GetFolderRequest, earlier, was settled separately.
            if (msg.GetFolderResponse != null)
            {
                if (source.GetFolderResponse != null)
                {
                    tmp.GetFolderResponse = Merge(source.GetFolderResponse, msg.GetFolderResponse);
                }
                else
                {
                    tmp.GetFolderResponse = msg.GetFolderResponse;
                }
            }
            else
            {
                tmp.GetFolderResponse = source.GetFolderResponse;
            }

            // ContactChangedEvent is combined. (S, null) keeps S.
            if (msg.ContactChangedEvent != null)
            {
                if (source.ContactChangedEvent != null)
                {
                    tmp.ContactChangedEvent = Merge(source.ContactChangedEvent, msg.ContactChangedEvent);
                }
                else
                {
                    tmp.ContactChangedEvent = msg.ContactChangedEvent;
                }
            }
            else
            {
                tmp.ContactChangedEvent = source.ContactChangedEvent;
            }

            // ServerTimeResponse is combined, whereas ServerTimeRequest earlier is replaced whole.
            if (msg.ServerTimeResponse != null)
            {
                if (source.ServerTimeResponse != null)
                {
                    tmp.ServerTimeResponse = Merge(source.ServerTimeResponse, msg.ServerTimeResponse);
                }
                else
                {
                    tmp.ServerTimeResponse = msg.ServerTimeResponse;
                }
            }
            else
            {
                tmp.ServerTimeResponse = source.ServerTimeResponse;
            }

            // ActiveConferences follows the three-way rule.
            if (msg.ActiveConferences != null)
            {
                if (source.ActiveConferences != null)
                {
                    tmp.ActiveConferences = Merge(source.ActiveConferences, msg.ActiveConferences);
                }
                else
                {
                    tmp.ActiveConferences = msg.ActiveConferences;
                }
            }
            else
            {
                tmp.ActiveConferences = source.ActiveConferences;
            }

            // MyChatParties is combined, matching how GetMyChatParties is handled.
            if (msg.MyChatParties != null)
            {
                if (source.MyChatParties != null)
                {
                    tmp.MyChatParties = Merge(source.MyChatParties, msg.MyChatParties);
                }
                else
                {
                    tmp.MyChatParties = msg.MyChatParties;
                }
            }
            else
            {
                tmp.MyChatParties = source.MyChatParties;
            }

            // MyRights is combined, while GetMyRights earlier is replaced whole.
            if (msg.MyRights != null)
            {
                if (source.MyRights != null)
                {
                    tmp.MyRights = Merge(source.MyRights, msg.MyRights);
                }
                else
                {
                    tmp.MyRights = msg.MyRights;
                }
            }
            else
            {
                tmp.MyRights = source.MyRights;
            }

            // Greetings is combined; GetGreetings earlier takes msg's value whole instead.
            if (msg.Greetings != null)
            {
                if (source.Greetings != null)
                {
                    tmp.Greetings = Merge(source.Greetings, msg.Greetings);
                }
                else
                {
                    tmp.Greetings = msg.Greetings;
                }
            }
            else
            {
                tmp.Greetings = source.Greetings;
            }

            // QueueCalls follows the combining rule.
            if (msg.QueueCalls != null)
            {
                if (source.QueueCalls != null)
                {
                    tmp.QueueCalls = Merge(source.QueueCalls, msg.QueueCalls);
                }
                else
                {
                    tmp.QueueCalls = msg.QueueCalls;
                }
            }
            else
            {
                tmp.QueueCalls = source.QueueCalls;
            }

            // ActiveWebMeetings is combined, unlike GetWebMeetings, which is replaced whole.
            if (msg.ActiveWebMeetings != null)
            {
                if (source.ActiveWebMeetings != null)
                {
                    tmp.ActiveWebMeetings = Merge(source.ActiveWebMeetings, msg.ActiveWebMeetings);
                }
                else
                {
                    tmp.ActiveWebMeetings = msg.ActiveWebMeetings;
                }
            }
            else
            {
                tmp.ActiveWebMeetings = source.ActiveWebMeetings;
            }

            // PrivateRoom is combined when both sides hold one.
            if (msg.PrivateRoom != null)
            {
                if (source.PrivateRoom != null)
                {
                    tmp.PrivateRoom = Merge(source.PrivateRoom, msg.PrivateRoom);
                }
                else
                {
                    tmp.PrivateRoom = msg.PrivateRoom;
                }
            }
            else
            {
                tmp.PrivateRoom = source.PrivateRoom;
            }

            // webRTCEndpoint is used with its lowercase name as declared and follows the combining
            // rule.
            if (msg.webRTCEndpoint != null)
            {
                if (source.webRTCEndpoint != null)
                {
                    tmp.webRTCEndpoint = Merge(source.webRTCEndpoint, msg.webRTCEndpoint);
                }
                else
                {
                    tmp.webRTCEndpoint = msg.webRTCEndpoint;
                }
            }
            else
            {
                tmp.webRTCEndpoint = source.webRTCEndpoint;
            }

            // ChangeSDPStateResponse is combined, separately from ChangeSDPState.
            if (msg.ChangeSDPStateResponse != null)
            {
                if (source.ChangeSDPStateResponse != null)
                {
                    tmp.ChangeSDPStateResponse = Merge(source.ChangeSDPStateResponse, msg.ChangeSDPStateResponse);
                }
                else
                {
                    tmp.ChangeSDPStateResponse = msg.ChangeSDPStateResponse;
                }
            }
            else
            {
                tmp.ChangeSDPStateResponse = source.ChangeSDPStateResponse;
            }

            // UnreadMessagesCount is combined, while GetUnreadMessagesCount earlier is replaced
            // whole.
            if (msg.UnreadMessagesCount != null)
            {
                if (source.UnreadMessagesCount != null)
                {
                    tmp.UnreadMessagesCount = Merge(source.UnreadMessagesCount, msg.UnreadMessagesCount);
                }
                else
                {
                    tmp.UnreadMessagesCount = msg.UnreadMessagesCount;
                }
            }
            else
            {
                tmp.UnreadMessagesCount = source.UnreadMessagesCount;
            }

            // WakeupCalls is combined; GetWakeupCalls earlier is taken whole from msg.
            if (msg.WakeupCalls != null)
            {
                if (source.WakeupCalls != null)
                {
                    tmp.WakeupCalls = Merge(source.WakeupCalls, msg.WakeupCalls);
                }
                else
                {
                    tmp.WakeupCalls = msg.WakeupCalls;
                }
            }
            else
            {
                tmp.WakeupCalls = source.WakeupCalls;
            }

            // OneTimeLogin is combined; GetOneTimeLogin earlier is replaced whole.
            if (msg.OneTimeLogin != null)
            {
                if (source.OneTimeLogin != null)
                {
                    tmp.OneTimeLogin = Merge(source.OneTimeLogin, msg.OneTimeLogin);
                }
                else
                {
                    tmp.OneTimeLogin = msg.OneTimeLogin;
                }
            }
            else
            {
                tmp.OneTimeLogin = source.OneTimeLogin;
            }

            // ChatFileProgress follows the three-way rule.
            if (msg.ChatFileProgress != null)
            {
                if (source.ChatFileProgress != null)
                {
                    tmp.ChatFileProgress = Merge(source.ChatFileProgress, msg.ChatFileProgress);
                }
                else
                {
                    tmp.ChatFileProgress = msg.ChatFileProgress;
                }
            }
            else
            {
                tmp.ChatFileProgress = source.ChatFileProgress;
            }

            // C2cState is combined. (null, C) stores C directly.
            if (msg.C2cState != null)
            {
                if (source.C2cState != null)
                {
                    tmp.C2cState = Merge(source.C2cState, msg.C2cState);
                }
                else
                {
                    tmp.C2cState = msg.C2cState;
                }
            }
            else
            {
                tmp.C2cState = source.C2cState;
            }

            // ResponseRecordings is combined when both sides carry it.
            if (msg.ResponseRecordings != null)
            {
                if (source.ResponseRecordings != null)
                {
                    tmp.ResponseRecordings = Merge(source.ResponseRecordings, msg.ResponseRecordings);
                }
                else
                {
                    tmp.ResponseRecordings = msg.ResponseRecordings;
                }
            }
            else
            {
                tmp.ResponseRecordings = source.ResponseRecordings;
            }

            // ConversationRemoved uses the combining rule.
            if (msg.ConversationRemoved != null)
            {
                if (source.ConversationRemoved != null)
                {
                    tmp.ConversationRemoved = Merge(source.ConversationRemoved, msg.ConversationRemoved);
                }
                else
                {
                    tmp.ConversationRemoved = msg.ConversationRemoved;
                }
            }
            else
            {
                tmp.ConversationRemoved = source.ConversationRemoved;
            }

            // ConversationInfo is combined; (S, null) keeps S.
            if (msg.ConversationInfo != null)
            {
                if (source.ConversationInfo != null)
                {
                    tmp.ConversationInfo = Merge(source.ConversationInfo, msg.ConversationInfo);
                }
                else
                {
                    tmp.ConversationInfo = msg.ConversationInfo;
                }
            }
            else
            {
                tmp.ConversationInfo = source.ConversationInfo;
            }

            // ChatTransferred follows the three-way rule.
            if (msg.ChatTransferred != null)
            {
                if (source.ChatTransferred != null)
                {
                    tmp.ChatTransferred = Merge(source.ChatTransferred, msg.ChatTransferred);
                }
                else
                {
                    tmp.ChatTransferred = msg.ChatTransferred;
                }
            }
            else
            {
                tmp.ChatTransferred = source.ChatTransferred;
            }

            // ChatRating is combined, separately from SendChatRating.
            if (msg.ChatRating != null)
            {
                if (source.ChatRating != null)
                {
                    tmp.ChatRating = Merge(source.ChatRating, msg.ChatRating);
                }
                else
                {
                    tmp.ChatRating = msg.ChatRating;
                }
            }
            else
            {
                tmp.ChatRating = source.ChatRating;
            }

            // AnonymousClosed is combined.
            if (msg.AnonymousClosed != null)
            {
                if (source.AnonymousClosed != null)
                {
                    tmp.AnonymousClosed = Merge(source.AnonymousClosed, msg.AnonymousClosed);
                }
                else
                {
                    tmp.AnonymousClosed = msg.AnonymousClosed;
                }
            }
            else
            {
                tmp.AnonymousClosed = source.AnonymousClosed;
            }

            // ExactMatchResponse is combined, independently of ExactMatchRequest.
            if (msg.ExactMatchResponse != null)
            {
                if (source.ExactMatchResponse != null)
                {
                    tmp.ExactMatchResponse = Merge(source.ExactMatchResponse, msg.ExactMatchResponse);
                }
                else
                {
                    tmp.ExactMatchResponse = msg.ExactMatchResponse;
                }
            }
            else
            {
                tmp.ExactMatchResponse = source.ExactMatchResponse;
            }

            // DeliveryStatus follows the combining rule.
            if (msg.DeliveryStatus != null)
            {
                if (source.DeliveryStatus != null)
                {
                    tmp.DeliveryStatus = Merge(source.DeliveryStatus, msg.DeliveryStatus);
                }
                else
                {
                    tmp.DeliveryStatus = msg.DeliveryStatus;
                }
            }
            else
            {
                tmp.DeliveryStatus = source.DeliveryStatus;
            }

            // ChatMonitoringFullState is combined. ChatMonitoringNotification, next, is settled on
            // its own.
            if (msg.ChatMonitoringFullState != null)
            {
                if (source.ChatMonitoringFullState != null)
                {
                    tmp.ChatMonitoringFullState = Merge(source.ChatMonitoringFullState, msg.ChatMonitoringFullState);
                }
                else
                {
                    tmp.ChatMonitoringFullState = msg.ChatMonitoringFullState;
                }
            }
            else
            {
                tmp.ChatMonitoringFullState = source.ChatMonitoringFullState;
            }

            // ChatMonitoringNotification uses the combining rule.
            if (msg.ChatMonitoringNotification != null)
            {
                if (source.ChatMonitoringNotification != null)
                {
                    tmp.ChatMonitoringNotification = Merge(source.ChatMonitoringNotification, msg.ChatMonitoringNotification);
                }
                else
                {
                    tmp.ChatMonitoringNotification = msg.ChatMonitoringNotification;
                }
            }
            else
            {
                tmp.ChatMonitoringNotification = source.ChatMonitoringNotification;
            }

            // MyProviders is combined, while GetMyProviders earlier is replaced whole.
            if (msg.MyProviders != null)
            {
                if (source.MyProviders != null)
                {
                    tmp.MyProviders = Merge(source.MyProviders, msg.MyProviders);
                }
                else
                {
                    tmp.MyProviders = msg.MyProviders;
                }
            }
            else
            {
                tmp.MyProviders = source.MyProviders;
            }

            // MyQueues is combined; GetMyQueues earlier takes msg's value whole.
            if (msg.MyQueues != null)
            {
                if (source.MyQueues != null)
                {
                    tmp.MyQueues = Merge(source.MyQueues, msg.MyQueues);
                }
                else
                {
                    tmp.MyQueues = msg.MyQueues;
                }
            }
            else
            {
                tmp.MyQueues = source.MyQueues;
            }

            // ConversationEvents follows the three-way rule.
            if (msg.ConversationEvents != null)
            {
                if (source.ConversationEvents != null)
                {
                    tmp.ConversationEvents = Merge(source.ConversationEvents, msg.ConversationEvents);
                }
                else
                {
                    tmp.ConversationEvents = msg.ConversationEvents;
                }
            }
            else
            {
                tmp.ConversationEvents = source.ConversationEvents;
            }

            // WmParams is combined when both sides hold one.
            if (msg.WmParams != null)
            {
                if (source.WmParams != null)
                {
                    tmp.WmParams = Merge(source.WmParams, msg.WmParams);
                }
                else
                {
                    tmp.WmParams = msg.WmParams;
                }
            }
            else
            {
                tmp.WmParams = source.WmParams;
            }

            // NotificationMeetingRows is combined. (null, N) stores N.
            if (msg.NotificationMeetingRows != null)
            {
                if (source.NotificationMeetingRows != null)
                {
                    tmp.NotificationMeetingRows = Merge(source.NotificationMeetingRows, msg.NotificationMeetingRows);
                }
                else
                {
                    tmp.NotificationMeetingRows = msg.NotificationMeetingRows;
                }
            }
            else
            {
                tmp.NotificationMeetingRows = source.NotificationMeetingRows;
            }

            // ResponseConversations uses the combining rule.
            if (msg.ResponseConversations != null)
            {
                if (source.ResponseConversations != null)
                {
                    tmp.ResponseConversations = Merge(source.ResponseConversations, msg.ResponseConversations);
                }
                else
                {
                    tmp.ResponseConversations = msg.ResponseConversations;
                }
            }
            else
            {
                tmp.ResponseConversations = source.ResponseConversations;
            }

            // MeetingState is combined. MeetingStates, next, is a different property with its own
            // block.
            if (msg.MeetingState != null)
            {
                if (source.MeetingState != null)
                {
                    tmp.MeetingState = Merge(source.MeetingState, msg.MeetingState);
                }
                else
                {
                    tmp.MeetingState = msg.MeetingState;
                }
            }
            else
            {
                tmp.MeetingState = source.MeetingState;
            }

            // MeetingStates is settled independently of MeetingState.
            if (msg.MeetingStates != null)
            {
                if (source.MeetingStates != null)
                {
                    tmp.MeetingStates = Merge(source.MeetingStates, msg.MeetingStates);
                }
                else
                {
                    tmp.MeetingStates = msg.MeetingStates;
                }
            }
            else
            {
                tmp.MeetingStates = source.MeetingStates;
            }

            // RespCheckIpBlocked is combined, separately from RqCheckIpBlocked.
            if (msg.RespCheckIpBlocked != null)
            {
                if (source.RespCheckIpBlocked != null)
                {
                    tmp.RespCheckIpBlocked = Merge(source.RespCheckIpBlocked, msg.RespCheckIpBlocked);
                }
                else
                {
                    tmp.RespCheckIpBlocked = msg.RespCheckIpBlocked;
                }
            }
            else
            {
                tmp.RespCheckIpBlocked = source.RespCheckIpBlocked;
            }

            // PreviousInteractions follows the three-way rule.
            if (msg.PreviousInteractions != null)
            {
                if (source.PreviousInteractions != null)
                {
                    tmp.PreviousInteractions = Merge(source.PreviousInteractions, msg.PreviousInteractions);
                }
                else
                {
                    tmp.PreviousInteractions = msg.PreviousInteractions;
                }
            }
            else
            {
                tmp.PreviousInteractions = source.PreviousInteractions;
            }

            // ChatTemplateCategories is combined.
            if (msg.ChatTemplateCategories != null)
            {
                if (source.ChatTemplateCategories != null)
                {
                    tmp.ChatTemplateCategories = Merge(source.ChatTemplateCategories, msg.ChatTemplateCategories);
                }
                else
                {
                    tmp.ChatTemplateCategories = msg.ChatTemplateCategories;
                }
            }
            else
            {
                tmp.ChatTemplateCategories = source.ChatTemplateCategories;
            }

            // ChatTemplateLanguages is combined, whereas GetChatTemplateLanguages earlier is
            // replaced whole. Example: (A, B) gives Merge(A, B) here but B there.
            if (msg.ChatTemplateLanguages != null)
            {
                if (source.ChatTemplateLanguages != null)
                {
                    tmp.ChatTemplateLanguages = Merge(source.ChatTemplateLanguages, msg.ChatTemplateLanguages);
                }
                else
                {
                    tmp.ChatTemplateLanguages = msg.ChatTemplateLanguages;
                }
            }
            else
            {
                tmp.ChatTemplateLanguages = source.ChatTemplateLanguages;
            }

            // ChatTemplates uses the combining rule.
            if (msg.ChatTemplates != null)
            {
                if (source.ChatTemplates != null)
                {
                    tmp.ChatTemplates = Merge(source.ChatTemplates, msg.ChatTemplates);
                }
                else
                {
                    tmp.ChatTemplates = msg.ChatTemplates;
                }
            }
            else
            {
                tmp.ChatTemplates = source.ChatTemplates;
            }

            // MeetingDetails is combined; (S, null) keeps S.
            if (msg.MeetingDetails != null)
            {
                if (source.MeetingDetails != null)
                {
                    tmp.MeetingDetails = Merge(source.MeetingDetails, msg.MeetingDetails);
                }
                else
                {
                    tmp.MeetingDetails = msg.MeetingDetails;
                }
            }
            else
            {
                tmp.MeetingDetails = source.MeetingDetails;
            }

            // ChatMessageChanged follows the three-way rule.
            if (msg.ChatMessageChanged != null)
            {
                if (source.ChatMessageChanged != null)
                {
                    tmp.ChatMessageChanged = Merge(source.ChatMessageChanged, msg.ChatMessageChanged);
                }
                else
                {
                    tmp.ChatMessageChanged = msg.ChatMessageChanged;
                }
            }
            else
            {
                tmp.ChatMessageChanged = source.ChatMessageChanged;
            }

            // CrmContactList is combined.
            if (msg.CrmContactList != null)
            {
                if (source.CrmContactList != null)
                {
                    tmp.CrmContactList = Merge(source.CrmContactList, msg.CrmContactList);
                }
                else
                {
                    tmp.CrmContactList = msg.CrmContactList;
                }
            }
            else
            {
                tmp.CrmContactList = source.CrmContactList;
            }

            // FoundCrmContacts is combined when both sides carry one.
            if (msg.FoundCrmContacts != null)
            {
                if (source.FoundCrmContacts != null)
                {
                    tmp.FoundCrmContacts = Merge(source.FoundCrmContacts, msg.FoundCrmContacts);
                }
                else
                {
                    tmp.FoundCrmContacts = msg.FoundCrmContacts;
                }
            }
            else
            {
                tmp.FoundCrmContacts = source.FoundCrmContacts;
            }

            // CallControlResponse uses the combining rule.
            if (msg.CallControlResponse != null)
            {
                if (source.CallControlResponse != null)
                {
                    tmp.CallControlResponse = Merge(source.CallControlResponse, msg.CallControlResponse);
                }
                else
                {
                    tmp.CallControlResponse = msg.CallControlResponse;
                }
            }
            else
            {
                tmp.CallControlResponse = source.CallControlResponse;
            }

            // CallQualityReport is combined, independently of GetCallQualityReport.
            if (msg.CallQualityReport != null)
            {
                if (source.CallQualityReport != null)
                {
                    tmp.CallQualityReport = Merge(source.CallQualityReport, msg.CallQualityReport);
                }
                else
                {
                    tmp.CallQualityReport = msg.CallQualityReport;
                }
            }
            else
            {
                tmp.CallQualityReport = source.CallQualityReport;
            }

            // BatchExactMatchResult is combined.
            if (msg.BatchExactMatchResult != null)
            {
                if (source.BatchExactMatchResult != null)
                {
                    tmp.BatchExactMatchResult = Merge(source.BatchExactMatchResult, msg.BatchExactMatchResult);
                }
                else
                {
                    tmp.BatchExactMatchResult = msg.BatchExactMatchResult;
                }
            }
            else
            {
                tmp.BatchExactMatchResult = source.BatchExactMatchResult;
            }

            // AudioTranscodeResults follows the three-way rule.
            if (msg.AudioTranscodeResults != null)
            {
                if (source.AudioTranscodeResults != null)
                {
                    tmp.AudioTranscodeResults = Merge(source.AudioTranscodeResults, msg.AudioTranscodeResults);
                }
                else
                {
                    tmp.AudioTranscodeResults = msg.AudioTranscodeResults;
                }
            }
            else
            {
                tmp.AudioTranscodeResults = source.AudioTranscodeResults;
            }

            // Rights is combined. GetRights and GetMyRights earlier are separate properties.
            if (msg.Rights != null)
            {
                if (source.Rights != null)
                {
                    tmp.Rights = Merge(source.Rights, msg.Rights);
                }
                else
                {
                    tmp.Rights = msg.Rights;
                }
            }
            else
            {
                tmp.Rights = source.Rights;
            }

            // FwdProfiles is combined, separately from GetFwdProfiles and UpdateFwdProfiles.
            if (msg.FwdProfiles != null)
            {
                if (source.FwdProfiles != null)
                {
                    tmp.FwdProfiles = Merge(source.FwdProfiles, msg.FwdProfiles);
                }
                else
                {
                    tmp.FwdProfiles = msg.FwdProfiles;
                }
            }
            else
            {
                tmp.FwdProfiles = source.FwdProfiles;
            }

            // TranscriptionResponse uses the combining rule.
            if (msg.TranscriptionResponse != null)
            {
                if (source.TranscriptionResponse != null)
                {
                    tmp.TranscriptionResponse = Merge(source.TranscriptionResponse, msg.TranscriptionResponse);
                }
                else
                {
                    tmp.TranscriptionResponse = msg.TranscriptionResponse;
                }
            }
            else
            {
                tmp.TranscriptionResponse = source.TranscriptionResponse;
            }

            // ResponseVoiceMails is combined; (null, R) stores R.
            if (msg.ResponseVoiceMails != null)
            {
                if (source.ResponseVoiceMails != null)
                {
                    tmp.ResponseVoiceMails = Merge(source.ResponseVoiceMails, msg.ResponseVoiceMails);
                }
                else
                {
                    tmp.ResponseVoiceMails = msg.ResponseVoiceMails;
                }
            }
            else
            {
                tmp.ResponseVoiceMails = source.ResponseVoiceMails;
            }

            // GroupInfos is the last property settled. It is combined, unlike GetGroupInfos, which
            // is replaced whole.
            if (msg.GroupInfos != null)
            {
                if (source.GroupInfos != null)
                {
                    tmp.GroupInfos = Merge(source.GroupInfos, msg.GroupInfos);
                }
                else
                {
                    tmp.GroupInfos = msg.GroupInfos;
                }
            }
            else
            {
                tmp.GroupInfos = source.GroupInfos;
            }

            // The result is a fresh object even when msg has no values at all. Callers get a new
            // GenericMessage whose properties may still refer to objects held by source or msg.
            return tmp;
        }
    }
}
