/*
 * Mirrors a sorted DynamicData stream of chat messages into a Telerik chat control. Each added
 * message becomes a text or image-card UI message. The UI message is tracked by id through a weak
 * reference so later updates and removals can find it. Authors are cached per participant.
 * Delivery status text and file action buttons are rebuilt from the same message info on both
 * creation and update.
 */
using System.Collections.Concurrent;
using System.IO;
using System.Text;
using _talraNo.Data.Chats.Messages;
using _talraNo.Data.Util;
using DynamicData;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Serilog;
using Telerik.UI.Xaml.Controls;
using Telerik.UI.Xaml.Controls.ConversationalUI;
using FileInfo = _talraNo.Data.Chats.Messages.FileInfo;

namespace _talraNo.Data.Chats.UI;

internal class ChatAdapter(RadChatExt _chat, ILocalizationService _localizationService)
  : ISortedChangeSetAdaptor<IChatMessage, ChatMsgId>
{
  private static readonly BitmapImage _placeholderImage =
    new(new Uri($"ms-appx:///Assets/Images/placeholder.png"));

  private static readonly ParticipantId _unknownParticipant = new(-1);

  /// <summary>
  /// Weak references let the control own the UI messages. An entry whose target is gone is dropped
  /// the next time an update arrives for that id.
  /// </summary>
  private readonly Dictionary<ChatMsgId, WeakReference<MessageBase>> _msgs = new();
  private readonly Dictionary<ParticipantId, Author> _authors = new();

  /// <summary>
  /// Changes are handled one at a time in their given order. The index positions in the sorted
  /// change set are never used, so added messages are placed only by _chat.AddMessage. Changes with
  /// any reason other than Add, Remove or Update are ignored.
  /// </summary>
  public void Adapt(ISortedChangeSet<IChatMessage, ChatMsgId> changes)
  {
    foreach (var change in changes)
    {
      if (change.Reason == ChangeReason.Add)
      {
        var newMsg = CreateMessage(change.Current);
        _chat.AddMessage(newMsg);
        // A repeated Add for the same id replaces the tracked reference.
        _msgs.AddOrReplace(change.Current.Id, new WeakReference<MessageBase>(newMsg));
      }
      else if (change.Reason == ChangeReason.Remove)
      {
        var item = _msgs.GetValueOrDefault(change.Current.Id);
        if (item != null)
        {
          // The tracking entry is removed even when the UI message has already been collected.
          if (item.TryGetTarget(out var msg) && msg != null)
            _chat.RemoveMessage(msg);
          _msgs.Remove(change.Current.Id);
        }
      }
      else if (change.Reason == ChangeReason.Update)
      {
        var item = _msgs.GetValueOrDefault(change.Current.Id);
        if (item != null)
        {
          if (item.TryGetTarget(out var msg))
          {
            if (msg != null)
              UpdateMsg(msg, change.Current);
          }
          else
          {
            _msgs.Remove(change.Current.Id);
          }
        }
      }
    }
  }

  /// <summary>
  /// The name is read only when a participant is first seen. Later name changes reach the shared
  /// Author through UpdateMsg, so every message from that sender shows the new name.
  /// </summary>
  private Author GetAuthor(ParticipantId participantId, string name)
  {
    if (_authors.TryGetValue(participantId, out var author) && author != null)
      return author;
    author = new Author(name);
    _authors[participantId] = author;
    return author;
  }

  private void UpdateMsg(MessageBase msg, IChatMessage current)
  {
    // Own messages use Author.DefaultAuthor, so their name is never overwritten from sender info.
    if (!current.Info.IsMine && msg.Author.Name != current.Info.SenderName)
      msg.Author.Name = current.Info.SenderName;
    if (msg is IInlineMessage inline)
      SetMessageStatus(inline, current.Info);
    // Only text and image-card messages are updated. A card is refreshed only when the incoming
    // message is still a file message.
    switch (msg)
    {
      case SollavexRadTextMessage textMsg:
        textMsg.Text = current.Info.MessageText;
        break;
      case SollavexRadImageCardMessage cardMsg when current is IChatMessage.File fileMsg:
        {
          cardMsg.ReportActions.Clear();
          var action = GetAction(fileMsg, cardMsg);
          if (action != null)
            cardMsg.ReportActions.Add(action);
          cardMsg.SubTitle = $"{fileMsg.FileInfo.Name}, {FileUtils.FormatFileSize(fileMsg.FileInfo.Size)}";
          cardMsg.Text = fileMsg.Info.MessageText;
          // The image is reloaded only when its URI text differs from the new preview path. A
          // placeholder or null image therefore always gets replaced.
          if (cardMsg.ImageSource is not BitmapImage image || image.UriSource.ToString() != fileMsg.FileInfo.LocalPreviewPath)
            cardMsg.ImageSource = GetImage(fileMsg.FileInfo);
        }
        break;
    }
  }

  private MessageBase CreateMessage(IChatMessage msg)
  {
    var author = msg.Info.IsMine
      ? Author.DefaultAuthor
      : GetAuthor(msg.Info.SenderId ?? _unknownParticipant, msg.Info.SenderName);

    MessageBase result;
    if (msg is IChatMessage.Text textMsg)
    {
      result = new SollavexRadTextMessage(
        msg.Id,
        textMsg.Info.IsForwardAllowed,
        author,
        textMsg.Info.MessageText,
        msg.Info.Time.ToLocalTime());
    }
    else if (msg is IChatMessage.File fileMsg)
    {
      var cardMsg = new SollavexRadImageCardMessage(
        msg.Id,
        msg.Info.IsForwardAllowed,
        author,
        msg.Info.Time.ToLocalTime());
      cardMsg.SubTitle = $"{fileMsg.FileInfo.Name}, {FileUtils.FormatFileSize(fileMsg.FileInfo.Size)}";
      cardMsg.Text = fileMsg.Info.MessageText;
      cardMsg.ImageSource = GetImage(fileMsg.FileInfo);
      var action = GetAction(fileMsg, cardMsg);
      if (action != null)
        cardMsg.ReportActions.Add(action);
      result = cardMsg;
    } else
      throw new ArgumentException("Unknown subtype of IChatMessage");

    if (result is IInlineMessage inline)
    {
      SetMessageStatus(inline, msg.Info);
      inline.InlineViewModel.CreationDateVisibility = Microsoft.UI.Xaml.Visibility.Visible;
    }

    return result;
  }

  /// <summary>
  /// Returns null, meaning no image, when the file has no preview. Returns the shared placeholder
  /// while the preview path is empty or cannot be parsed as a URI.
  /// </summary>
  private static BitmapImage? GetImage(FileInfo fileInfo)
  {
    if (!fileInfo.HasPreview)
      return null;
    if (fileInfo.LocalPreviewPath.IsEmpty())
      return _placeholderImage;
    Uri? imgPath = fileInfo.LocalPreviewPath.ToUri(UriKind.RelativeOrAbsolute);
    if (imgPath == null)
      return _placeholderImage;
    return new BitmapImage(imgPath);
  }

  /// <summary>
  /// Maps the file status to one action button: Remote gives Download, Downloading gives Cancel,
  /// and NotChecked or Local give Open. Any other status yields no button.
  /// </summary>
  private ValueResponseAction? GetAction(
    IChatMessage.File fileMsg,
    MessageBase card)
  {
    MessageActionType? actionType = default;
    switch (fileMsg.FileInfo.Status)
    {
      case ChatFileStatus.Remote:
        actionType = MessageActionType.StartDownloading;
        break;
      case ChatFileStatus.Downloading:
        actionType = MessageActionType.CancelDownloading;
        break;
      case ChatFileStatus.NotChecked:
      case ChatFileStatus.Local:
        actionType = MessageActionType.Open;
        break;
    }

    if (actionType == null)
      return null;

    string res = actionType switch
    {
      MessageActionType.StartDownloading => "t_Download/Text",
      MessageActionType.CancelDownloading => "t_Cancel/Text",
      MessageActionType.Open => "t_OpenPreview/Text",
      _ => throw new ArgumentException($"Unknown value of `{nameof(MessageActionType)}` enum - `{actionType.Value}`")
    };
    var resStr = _localizationService.GetString(res);
    return new ValueResponseActionExt(card)
    {
      DataObjectValue = new MessageAction(fileMsg, actionType.Value),
      Text = resStr,
      CommandButtonVisibility = Microsoft.UI.Xaml.Visibility.Visible
    };
  }

  /// <summary>
  /// Shows whispered state for other people's messages. For own messages it adds delivery state;
  /// for example, mine, whispered and Read gives the whispered text, a comma, then the read text.
  /// </summary>
  private string GetMessageStatus(
    DeliveryStatus delivery,
    bool isWhispered,
    bool IsMine)
  {
    if (!IsMine)
    {
      if (isWhispered)
        return _localizationService.GetString("t_Whispered/Text");
      return string.Empty;
    }

    var stateRes = delivery switch
    {
      DeliveryStatus.Failed => "t_Message_failed/Text",
      DeliveryStatus.Sent => "t_Message_was_not_delivered/Text",
      DeliveryStatus.Delivered => "t_Message_delivered/Text",
      DeliveryStatus.Read => "t_Message_read/Text",
      _ => string.Empty
    };
    // A delivery status with no text also hides the whispered marker for own messages.
    if (stateRes.IsEmpty())
      return string.Empty;
    if (isWhispered)
      return _localizationService.GetString("t_Whispered/Text") + ", " + _localizationService.GetString(stateRes);
    return _localizationService.GetString(stateRes);
  }

  private void SetMessageStatus(IInlineMessage inlineMsg, MessageInfo messageInfo)
  {
    inlineMsg.InlineViewModel.Status = GetMessageStatus(messageInfo.DeliveryStatus, messageInfo.IsWhispered, messageInfo.IsMine);
    // An empty status collapses the status line instead of showing a blank one.
    inlineMsg.InlineViewModel.StatusVisibility = string.IsNullOrEmpty(inlineMsg.InlineViewModel.Status) ?
      Microsoft.UI.Xaml.Visibility.Collapsed :
      Microsoft.UI.Xaml.Visibility.Visible;
  }

}

/// <summary>
/// A response action whose command runs the base command with the action itself as parameter.
/// </summary>
public class ValueResponseActionExt : ValueResponseAction
{
  private readonly DelegateCommand command;
  public override System.Windows.Input.ICommand Command => command;

  public ValueResponseActionExt(
    MessageBase message)
    : base(message)
  {
    command = new DelegateCommand(_ =>
    {
      base.Command.Execute(this);
      // Sets the button visible again after each run, so it remains clickable.
      base.CommandButtonVisibility = Microsoft.UI.Xaml.Visibility.Visible;
    });
  }
}
