/*
 * Asks for the transcription of one recording by Id. Id is the only field; unset, it reads 0 and
 * is omitted, so a fresh request serializes to no fields.
 */
using System.ComponentModel; using System; using ProtoBuf; using System.Collections.Generic;
namespace MyPhone.Notifications
{
	[ProtoContract()]
	public class RequestGetTranscription : IExtensible
	{
		private IExtension __pbn__extensionData;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
		private int? __pbn__Id;
		[ProtoMember(1, IsRequired = false, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
		public int Id
		{
			get => __pbn__Id ?? default;
			set => __pbn__Id = value;
		}
		public bool ShouldSerializeId() => __pbn__Id != null;
		public void ResetId() => __pbn__Id = null;

	}
}
