/*
 * Pushes a ChatRating as a notification payload. The single Rating slot is a nested message that
 * stays null when absent, and its own fields keep their set or unset state.
 */
using System.ComponentModel; using System; using ProtoBuf; using System.Collections.Generic;
namespace MyPhone.Notifications
{
	[ProtoContract()]
	public class NotificationChatRating : IExtensible
	{
		private IExtension __pbn__extensionData;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
		[ProtoMember(1, IsRequired = false, Name = @"Rating", DataFormat = DataFormat.Default)]
		public ChatRating Rating { get; set; }

	}
}
