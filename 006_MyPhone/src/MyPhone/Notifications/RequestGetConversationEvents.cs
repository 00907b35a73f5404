/*
 * Asks for a range of events from one conversation, given by IdConversation, Offset and Count. All
 * three are optional ints with presence tracking: an unset value reads 0 and is not written, while
 * an explicit 0 is written.
 */
using System.ComponentModel; using System; using ProtoBuf; using System.Collections.Generic;
namespace MyPhone.Notifications
{
	[ProtoContract()]
	public class RequestGetConversationEvents : IExtensible
	{
		private IExtension __pbn__extensionData;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
		private int? __pbn__IdConversation;
		[ProtoMember(1, IsRequired = false, Name = @"IdConversation", DataFormat = DataFormat.TwosComplement)]
		public int IdConversation
		{
			get => __pbn__IdConversation ?? default;
			set => __pbn__IdConversation = value;
		}
		public bool ShouldSerializeIdConversation() => __pbn__IdConversation != null;
		public void ResetIdConversation() => __pbn__IdConversation = null;

		private int? __pbn__Offset;
		[ProtoMember(2, IsRequired = false, Name = @"Offset", DataFormat = DataFormat.TwosComplement)]
		public int Offset
		{
			get => __pbn__Offset ?? default;
			set => __pbn__Offset = value;
		}
		public bool ShouldSerializeOffset() => __pbn__Offset != null;
		public void ResetOffset() => __pbn__Offset = null;

		/// <summary>
		/// A Count set to 0 and a Count never set both read as 0. Use ShouldSerializeCount to tell
		/// them apart.
		/// </summary>
		private int? __pbn__Count;
		[ProtoMember(3, IsRequired = false, Name = @"Count", DataFormat = DataFormat.TwosComplement)]
		public int Count
		{
			get => __pbn__Count ?? default;
			set => __pbn__Count = value;
		}
		public bool ShouldSerializeCount() => __pbn__Count != null;
		public void ResetCount() => __pbn__Count = null;

	}
}
