/*
 * Turns sorted DynamicData change sets of chat messages into Telerik chat messages on a RadChatExt
 * control. Batches made only of adds at the end and in-place updates are applied one by one. Any
 * other batch clears the control and rebuilds it from the full sorted list. Created messages are
 * kept by id as weak references so later updates can find them, and authors are cached per
 * participant. Every batch must arrive on the main thread, which Adapt asserts before touching the
 * control.
 */
using DynamicData;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using Telerik.UI.Xaml.Controls;
using Telerik.UI.Xaml.Controls.ConversationalUI;
using _talraNo.Data.Chats.Messages;
using _talraNo.Data.Util;
using FileInfo = _talraNo.Data.Chats.Messages.FileInfo;

namespace _talraNo.Data.Chats.UI;

internal sealed class ChatAdapter : ISortedChangeSetAdaptor<IChatMessage, ChatMsgId>
{
    /// <summary>
    /// Shared image shown when a file has a preview but its local path is empty or cannot be parsed
    /// as a URI.
    /// </summary>
    private static readonly BitmapImage _placeholderImage = new(new Uri("ms-appx:///Assets/Images/placeholder.png"));
    /// <summary>
    /// Cache key used when a sender id is null, so all such senders share one Author object.
    /// </summary>
    private static readonly ParticipantId _unknownParticipant = new(-1);
    private RadChatExt _chat;
    private ILocalizationService _localizationService;
    private IAsserts _asserts;
    
    private readonly ILogger _logger; 
    /// <summary>
    /// Maps message id to the created view message; a missing or dead entry during an update forces
    /// a full reset.
    /// </summary>
    private readonly Dictionary<ChatMsgId, WeakReference<MessageBase>> _msgs;
    /// <summary>
    /// One Author per participant, shared by all that participant's messages, so renaming it in
    /// UpdateMsg renames every one of them.
    /// </summary>
    private readonly Dictionary<ParticipantId, Author> _authors;

    public ChatAdapter(
        RadChatExt _chat,
        ILocalizationService _localizationService,
        IAsserts asserts,
        ILoggerFactory loggerFactory)
    {
        this._chat = _chat;
        this._localizationService = _localizationService;
        _asserts = asserts;
        _logger = loggerFactory.Get<ChatAdapter>();
        _msgs = new Dictionary<ChatMsgId, WeakReference<MessageBase>>();
        _authors = new Dictionary<ParticipantId, Author>();
    }

    public void Adapt(ISortedChangeSet<IChatMessage, ChatMsgId> changes)
    {
        _asserts.AssertMainThread();
        _logger.Verbose("Changes: {ChatAdapterChanges}", changes.JoinToString((c) => $"[{c.Reason}|{c.Current.Id.Value}]", ", "));

        // One Remove, Move or Refresh anywhere in the batch sends the whole batch to a reset.
        if (changes.All(change => change.Reason is ChangeReason.Add or ChangeReason.Update))
        {
            foreach (var change in changes)
            {
                switch (change.Reason)
                {
                    case ChangeReason.Add:
                    {
                        // Counts the messages already shown across all groups. The add goes
                        // incremental only if its sorted index equals that count: with 5 shown
                        // messages, CurrentIndex 5 appends, while CurrentIndex 3 is an insertion
                        // and triggers a reset.
                        var isAppendedToTheEnd = _chat.MessageListItems
                                                     .Where(x => x is MessageGroupViewModel)
                                                     .Sum(msgVm => ((MessageGroupViewModel)msgVm).Messages.Count) ==
                                                 change.CurrentIndex;

                        if (isAppendedToTheEnd == false)
                        {
                            // The reset rebuilds from the batch's full sorted list, which covers
                            // every later change in this batch, so the loop must stop here.
                            ResetChat(changes);
                            return;
                        }

                        var msg = CreateMessage(change.Current);
                        _chat.AddMessage(msg);
                        // A repeated id replaces the earlier weak reference.
                        _msgs.AddOrReplace(change.Current.Id, new WeakReference<MessageBase>(msg));
                        break;
                    }
                    case ChangeReason.Update:
                    {
                        // WeakReference allows us to get garbage collected
                        // when stored somewhere because many different AddMessage do this
                        var msgRef = _msgs.GetValueOrDefault(change.Current.Id);
                        if (msgRef is null)
                        {
                            ResetChat(changes);
                            return;
                        }

                        if (msgRef.TryGetTarget(out var msg))
                        {
                            if (msg is not null)
                            {
                                UpdateMsg(msg, change.Current);
                            }
                            else
                            {
                                ResetChat(changes);
                                return;
                            }
                        }
                        else // Weak Reference died. 
                        {
                            // The dead entry is removed before the reset, which clears the whole
                            // map anyway.
                            _msgs.Remove(change.Current.Id);
                            ResetChat(changes);
                            return;
                        }

                        break;
                    }
                }
            }
        }
        else
        {
            ResetChat(changes);
        }
    }

    /// <summary>
    /// Empties the messages of every group, detaches the DataContext of realized MessageGroup
    /// elements, and clears the groups, list items, weak map and author cache. It then re-adds
    /// every sorted item in order, so authors are rebuilt as new objects.
    /// </summary>
    private void ResetChat(ISortedChangeSet<IChatMessage, ChatMsgId> changes)
    {
        _logger.Debug("Reset");
        
        // Not sure if necessary but part of suggested best practice:
        // https://docs.telerik.com/devtools/wpf/controls/radchat/best-practices#state-observation
        foreach (var messageGroup in _chat.MessageGroups)
        {
            messageGroup.Messages.Clear();
        }

        foreach (var messageGroup in _chat.ChildrenOfType<MessageGroup>())
        {
            messageGroup.DataContext = null;
        }

        _chat.MessageGroups.Clear();
        
        _chat.MessageListItems.Clear();
        _msgs.Clear();
        _authors.Clear();
        
        // *Hack* Because telerik chat supports only date grouping at the moment, we will order messages by time.
        foreach (var msg in changes.SortedItems)
        {
            var msgVm = CreateMessage(msg.Value);
            _chat.AddMessage(msgVm);
            _msgs.AddOrReplace(msg.Key, new WeakReference<MessageBase>(msgVm));
        }
    }

    /// <summary>
    /// The name is used only when the author is first created; later name changes reach it through
    /// UpdateMsg.
    /// </summary>
    private Author GetAuthor(ParticipantId participantId, string name)
    {
        if (_authors.TryGetValue(participantId, out var existingAuthor) && existingAuthor is not null)
        {
            return existingAuthor;
        }

        var author = new Author(name);
        _authors[participantId] = author;

        return author;
    }

    /// <summary>
    /// Changes an existing message in place. Only other people's sender names are synced, because
    /// the user's own messages use the default author. Status is refreshed, then the body: text
    /// messages get new text, and file cards get a new action, subtitle, text and possibly a new
    /// image.
    /// </summary>
    private void UpdateMsg(MessageBase msg, IChatMessage current)
    {
        if (!current.Info.IsMine && msg.Author.Name != current.Info.SenderName)
        {
            msg.Author.Name = current.Info.SenderName;
        }

        if (msg is IInlineMessage inlineMsg)
        {
            SetMessageStatus(inlineMsg, current.Info);
        }

        // Message Body

        if (msg is SollavexRadTextMessage textMessage)
        {
            textMessage.Text = current.Info.MessageText;
        }
        else if (msg is SollavexRadImageCardMessage imagecard)
        {
            if (current is IChatMessage.File fileMessage)
            {
                // Actions are rebuilt each update, so the card holds at most one action matching
                // the current file status.
                var actions = imagecard.ReportActions!;
                actions.Clear();

                var action = GetAction(fileMessage, imagecard);
                if (action is not null) actions.Add(action);

                // Update subtitle and text based on new file message
                // Description and Name shouldn't change
                imagecard.SubTitle = fileMessage.FileInfo.Name + ", " + fileMessage.FileInfo.Size.FormatFileSize();
                imagecard.Text = fileMessage.Info.MessageText;


                // Update the image if needed
                var si = imagecard.ImageSource as BitmapImage;

                // Reloads only when there is no bitmap or its source differs from the current
                // preview path, so an unchanged preview keeps its existing bitmap.
                if (si is null || si.UriSource.ToString() != fileMessage.FileInfo.LocalPreviewPath)
                {
                    imagecard.ImageSource =
                        GetImage(fileMessage.FileInfo);
                }
            }
        }
    }

    /// <summary>
    /// Builds a text message or an image card from the chat message and stamps it with the local
    /// time. Own messages use the default author, and others use a cached author by sender id. Any
    /// other message subtype throws ArgumentException. Inline messages also get their status text
    /// and a visible creation date.
    /// </summary>
    private MessageBase CreateMessage(IChatMessage msg)
    {
        var author = msg.Info.IsMine
            ? Author.DefaultAuthor
            : GetAuthor(msg.Info.SenderId ?? _unknownParticipant, msg.Info.SenderName);

        MessageBase message;
        if (msg is IChatMessage.Text textMsg)
        {
            message = new SollavexRadTextMessage(msg.Id,
                textMsg.Info.IsForwardAllowed,
                author,
                textMsg.Info.MessageText,
                msg.Info.Time.ToLocalTime());
        }
        else if (msg is IChatMessage.File fileMsg)
        {
            var cardMessage = new SollavexRadImageCardMessage(
                msg.Id,
                msg.Info.IsForwardAllowed,
                author,
                msg.Info.Time.ToLocalTime());

            cardMessage.SubTitle = fileMsg.FileInfo.Name + ", " + fileMsg.FileInfo.Size.FormatFileSize();
            cardMessage.Text = fileMsg.Info.MessageText;
            cardMessage.ImageSource = GetImage(fileMsg.FileInfo);

            var action = GetAction(fileMsg, cardMessage);

            if (action is not null)
                cardMessage.ReportActions.Add(action);

            message = cardMessage;
        }
        else
        {
            throw new ArgumentException("Unknown subtype of IChatMessage");
        }

        if (message is IInlineMessage inlineMessage)
        {
            SetMessageStatus(inlineMessage, msg.Info);
            inlineMessage.InlineViewModel.CreationDateVisibility = Microsoft.UI.Xaml.Visibility.Visible;
        }

        return message;
    }

    /// <summary>
    /// Returns null when the file has no preview, so the card shows no image. It returns the
    /// placeholder when the path is empty or yields no URI. Otherwise it builds a new bitmap on
    /// each call.
    /// </summary>
    private static BitmapImage? GetImage(FileInfo fileInfo)
    {
        if (!fileInfo.HasPreview) return null;
        if (fileInfo.LocalPreviewPath.IsEmpty()) return _placeholderImage;

        var uri = fileInfo.LocalPreviewPath.ToUri(UriKind.RelativeOrAbsolute);
        if (uri is null) return _placeholderImage;

        return new BitmapImage(uri);
    }

    /// <summary>
    /// Maps file status to one button: Remote gives download, Downloading gives cancel, and Local
    /// gives open. Any other status gives no action. The button label comes from localized
    /// resources, and the MessageAction value carries the file message and the chosen type.
    /// </summary>
    private ValueResponseAction? GetAction(IChatMessage.File fileMsg, MessageBase card)
    {
        MessageActionType? type = null;
        if (fileMsg.FileInfo.Status is ChatFileStatus.Remote)
            type = MessageActionType.StartDownloading;
        else if (fileMsg.FileInfo.Status is ChatFileStatus.Downloading)
            type = MessageActionType.CancelDownloading;
        else if (fileMsg.FileInfo.Status is ChatFileStatus.Local)
            type = MessageActionType.Open;

        if (type is null)
        {
            return null;
        }

        var key = type.Value switch
        {
            MessageActionType.StartDownloading => "t_Download/Text",
            MessageActionType.CancelDownloading => "t_Cancel/Text",
            MessageActionType.Open => "t_OpenPreview/Text",
            _ => throw new ArgumentException(
                $"Unknown value of `{nameof(MessageActionType)}` enum - `{type.Value}`")
        };

        var buttonText = _localizationService.GetString(key);

        return new ValueResponseActionExt(card)
        {
            DataObjectValue = new MessageAction(fileMsg, type.Value),
            Text = buttonText,
            CommandButtonVisibility = Microsoft.UI.Xaml.Visibility.Visible
        };
    }

    /// <summary>
    /// Messages from others show only "whispered" or nothing. The user's own messages show a
    /// delivery label, prefixed with "whispered, " when whispered. Note that Sent maps to the "not
    /// delivered" key.
    /// </summary>
    private string GetMessageStatus(DeliveryStatus delivery, bool isWhispered, bool IsMine)
    {
        // Status doesn't apply here
        if (IsMine == false)
        {
            if (isWhispered) return _localizationService.GetString("t_Whispered/Text");
            return string.Empty;
        }

        var statusKey = delivery switch
        {
            DeliveryStatus.Failed => "t_Message_failed/Text",
            DeliveryStatus.Sent => "t_Message_was_not_delivered/Text",
            DeliveryStatus.Delivered => "t_Message_delivered/Text",
            DeliveryStatus.Read => "t_Message_read/Text",
            _ => string.Empty
        };

        // An unmapped delivery status yields an empty string even when the message is whispered.
        if (statusKey.IsEmpty()) return string.Empty;

        if (isWhispered)
            return _localizationService.GetString("t_Whispered/Text") + ", " + _localizationService.GetString(statusKey);

        return _localizationService.GetString(statusKey);
    }


    private void SetMessageStatus(IInlineMessage inlineMsg, MessageInfo messageInfo)
    {
        // Telerik ConversationUI doesn't support setting different colour to different parts of the message text
        // using string now, we can't set only Whispered in purple

        inlineMsg.InlineViewModel.Status = GetMessageStatus(messageInfo.DeliveryStatus, messageInfo.IsWhispered, messageInfo.IsMine);
        
        // An empty status collapses the status line instead of leaving a blank gap.
        inlineMsg.InlineViewModel.StatusVisibility =
            string.IsNullOrEmpty(inlineMsg.InlineViewModel.Status) ? Microsoft.UI.Xaml.Visibility.Collapsed : Microsoft.UI.Xaml.Visibility.Visible;
    }
}
