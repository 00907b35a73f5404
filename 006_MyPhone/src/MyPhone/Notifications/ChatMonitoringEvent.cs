/*
 * Holds one chat-monitoring notification as a protobuf-net message with four optional sub-message
 * slots, one for each kind of event: conversation change, closed session, typing, or new message.
 * Each slot is a plain reference, so a slot that was not sent stays null after deserializing.
 */
using System.ComponentModel; using System; using ProtoBuf; using System.Collections.Generic;
namespace MyPhone.Notifications
{
	[ProtoContract()]
	public class ChatMonitoringEvent : IExtensible
	{
		private IExtension __pbn__extensionData;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
		[ProtoMember(1, IsRequired = false, Name = @"OnConversationChanged", DataFormat = DataFormat.Default)]
		public ResponseConversationInfo OnConversationChanged { get; set; }

		[ProtoMember(2, IsRequired = false, Name = @"OnCloseConversation", DataFormat = DataFormat.Default)]
		public AnonymousSessionClosed OnCloseConversation { get; set; }

		/// <summary>
		/// Tags jump from 2 to 5. If a peer sends tags 3 or 4, they are kept in the extension data
		/// rather than dropped.
		/// </summary>
		[ProtoMember(5, IsRequired = false, Name = @"OnTyping", DataFormat = DataFormat.Default)]
		public ChatTyping OnTyping { get; set; }

		[ProtoMember(6, IsRequired = false, Name = @"OnNewMessage", DataFormat = DataFormat.Default)]
		public ChatMessage OnNewMessage { get; set; }

	}
}
