/*
 * Returns the transcription text for the recording named by Id. Both fields track presence, so a
 * missing Transcription reads "" just like an empty one; ShouldSerializeTranscription tells them
 * apart.
 */
using System.ComponentModel; using System; using ProtoBuf; using System.Collections.Generic;
namespace MyPhone.Notifications
{
	[ProtoContract()]
	public class ResponseGetTranscription : IExtensible
	{
		private IExtension __pbn__extensionData;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
		/// <summary>
		/// Id reads 0 when absent, and callers cannot tell that from a real 0 without calling
		/// ShouldSerializeId.
		/// </summary>
		private int? __pbn__Id;
		[ProtoMember(1, IsRequired = false, Name = @"Id", DataFormat = DataFormat.TwosComplement)]
		public int Id
		{
			get => __pbn__Id ?? default;
			set => __pbn__Id = value;
		}
		public bool ShouldSerializeId() => __pbn__Id != null;
		public void ResetId() => __pbn__Id = null;

		[ProtoMember(2, IsRequired = false, Name = @"Transcription", DataFormat = DataFormat.Default)]
		[DefaultValue("")]
		public string Transcription
		{
			get => __pbn__Transcription ?? "";
			set => __pbn__Transcription = value;
		}
		public bool ShouldSerializeTranscription() => __pbn__Transcription != null;
		public void ResetTranscription() => __pbn__Transcription = null;
		private string __pbn__Transcription;

	}
}
