/*
 * Submits a rating as a request, wrapping one ChatRating the same way NotificationChatRating does.
 * If Rating is left null, tag 1 is not written and the message is empty.
 */
using System.ComponentModel; using System; using ProtoBuf; using System.Collections.Generic;
namespace MyPhone.Notifications
{
	[ProtoContract()]
	public class RequestChatRating : IExtensible
	{
		private IExtension __pbn__extensionData;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
		[ProtoMember(1, IsRequired = false, Name = @"Rating", DataFormat = DataFormat.Default)]
		public ChatRating Rating { get; set; }

	}
}
