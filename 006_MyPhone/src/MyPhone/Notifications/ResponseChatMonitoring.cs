/*
 * Returns monitoring state as two repeated lists, conversations under tag 1 and messages under tag
 * 2. Both are get-only and created empty, so deserializing appends items in the order they are
 * read.
 */
using System.ComponentModel; using System; using ProtoBuf; using System.Collections.Generic;
namespace MyPhone.Notifications
{
	[ProtoContract()]
	public class ResponseChatMonitoring : IExtensible
	{
		private IExtension __pbn__extensionData;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
		[ProtoMember(1, Name = @"Conversations")]
		public List<ChatPartyInfo> Conversations { get; } = new List<ChatPartyInfo>();

		[ProtoMember(2, Name = @"Messages")]
		public List<ChatMessage> Messages { get; } = new List<ChatMessage>();

	}
}
