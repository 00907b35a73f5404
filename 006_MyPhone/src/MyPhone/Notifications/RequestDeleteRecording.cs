/*
 * Names one recording by Id and carries two flags, Delete and Archive. Each value tracks whether
 * it was set, so sending Archive = false explicitly differs on the wire from leaving it out, even
 * though both read false here.
 */
using System.ComponentModel; using System; using ProtoBuf; using System.Collections.Generic;
namespace MyPhone.Notifications
{
	[ProtoContract()]
	public class RequestDeleteRecording : IExtensible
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

		/// <summary>
		/// Delete and Archive are separate fields with no check between them, so a request may set
		/// both.
		/// </summary>
		[ProtoMember(2, IsRequired = false, Name = @"Delete", DataFormat = DataFormat.Default)]
		public bool Delete
		{
			get => __pbn__Delete ?? default;
			set => __pbn__Delete = value;
		}
		public bool ShouldSerializeDelete() => __pbn__Delete != null;
		public void ResetDelete() => __pbn__Delete = null;
		private bool? __pbn__Delete;

		[ProtoMember(3, IsRequired = false, Name = @"Archive", DataFormat = DataFormat.Default)]
		public bool Archive
		{
			get => __pbn__Archive ?? default;
			set => __pbn__Archive = value;
		}
		public bool ShouldSerializeArchive() => __pbn__Archive != null;
		public void ResetArchive() => __pbn__Archive = null;
		private bool? __pbn__Archive;

	}
}
