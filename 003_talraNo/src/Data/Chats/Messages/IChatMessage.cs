/*
 * All message variants share one MessageInfo, which the default Id and MessageText members read.
 * Image derives from File and adds a preview Uri.
 */
using System;

namespace _talraNo.Data.Chats.Messages;

public interface IChatMessage {
    MessageInfo Info { get; }

    ChatMsgId Id => Info.MsgId;
    string MessageText => Info.MessageText;

    record Text(MessageInfo Info) : IChatMessage;

    record File(MessageInfo Info, FileInfo FileInfo) : IChatMessage;

    record Image(MessageInfo Info, FileInfo FileInfo, Uri Preview) : File(Info, FileInfo);
}
