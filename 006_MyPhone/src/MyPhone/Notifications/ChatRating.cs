/*
 * Carries a rating for one conversation as a protobuf-net message with three optional fields. Each
 * value sits in a backing field that can be null, so the message can tell "never set" apart from 0
 * or "". The getter falls back to 0 or "", ShouldSerializeX tells the serializer whether to write
 * the field, and ResetX returns it to unset.
 */
using System.ComponentModel; using System; using ProtoBuf; using System.Collections.Generic;
namespace MyPhone.Notifications
{
	[ProtoContract()]
	public class ChatRating : IExtensible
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
		/// <summary>
		/// Setting IdConversation to 0 still marks it present, so 0 is written. Only
		/// ResetIdConversation leaves it out.
		/// </summary>
		public bool ShouldSerializeIdConversation() => __pbn__IdConversation != null;
		public void ResetIdConversation() => __pbn__IdConversation = null;

		private int? __pbn__Rating;
		[ProtoMember(2, IsRequired = false, Name = @"Rating", DataFormat = DataFormat.TwosComplement)]
		public int Rating
		{
			get => __pbn__Rating ?? default;
			set => __pbn__Rating = value;
		}
		public bool ShouldSerializeRating() => __pbn__Rating != null;
		public void ResetRating() => __pbn__Rating = null;

		[ProtoMember(3, IsRequired = false, Name = @"Comments", DataFormat = DataFormat.Default)]
		[DefaultValue("")]
		public string Comments
		{
			// Reading Comments never yields null. Assigning null reads back as "" and also stops
			// the field being written.
			get => __pbn__Comments ?? "";
			set => __pbn__Comments = value;
		}
		public bool ShouldSerializeComments() => __pbn__Comments != null;
		public void ResetComments() => __pbn__Comments = null;
		private string __pbn__Comments;

	}
}
