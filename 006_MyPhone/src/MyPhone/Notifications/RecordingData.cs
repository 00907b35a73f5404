/*
 * Describes one call recording as returned in ResponseRecordings: an Id, start and end Timestamps,
 * a summary, three flags and a list of participants. Scalar fields keep presence in backing fields
 * that can be null, so unset values read as 0, "" or false but are skipped on output. The
 * Timestamp fields are plain references that stay null when absent.
 */
using System.ComponentModel; using System; using ProtoBuf; using System.Collections.Generic;
namespace MyPhone.Notifications
{
	[ProtoContract()]
	public class RecordingData : IExtensible
	{
		private IExtension __pbn__extensionData;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
		/// <summary>
		/// Id is encoded as a plain varint (TwosComplement), so a negative id takes ten bytes on
		/// the wire.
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

		/// <summary>
		/// Tag 2 is not used, and tag 8 is skipped between IsArchived and CanDelete. Fields with
		/// those tags from a peer end up in the extension data.
		/// </summary>
		[ProtoMember(3, IsRequired = false, Name = @"StartTime", DataFormat = DataFormat.Default)]
		public Timestamp StartTime { get; set; }

		[ProtoMember(4, IsRequired = false, Name = @"EndTime", DataFormat = DataFormat.Default)]
		public Timestamp EndTime { get; set; }

		[ProtoMember(6, IsRequired = false, Name = @"Summary", DataFormat = DataFormat.Default)]
		[DefaultValue("")]
		public string Summary
		{
			get => __pbn__Summary ?? "";
			set => __pbn__Summary = value;
		}
		public bool ShouldSerializeSummary() => __pbn__Summary != null;
		public void ResetSummary() => __pbn__Summary = null;
		private string __pbn__Summary;

		[ProtoMember(7, IsRequired = false, Name = @"IsArchived", DataFormat = DataFormat.Default)]
		public bool IsArchived
		{
			get => __pbn__IsArchived ?? default;
			set => __pbn__IsArchived = value;
		}
		public bool ShouldSerializeIsArchived() => __pbn__IsArchived != null;
		public void ResetIsArchived() => __pbn__IsArchived = null;
		private bool? __pbn__IsArchived;

		[ProtoMember(9, IsRequired = false, Name = @"CanDelete", DataFormat = DataFormat.Default)]
		public bool CanDelete
		{
			get => __pbn__CanDelete ?? default;
			set => __pbn__CanDelete = value;
		}
		public bool ShouldSerializeCanDelete() => __pbn__CanDelete != null;
		public void ResetCanDelete() => __pbn__CanDelete = null;
		private bool? __pbn__CanDelete;

		[ProtoMember(10, IsRequired = false, Name = @"HasTranscription", DataFormat = DataFormat.Default)]
		public bool HasTranscription
		{
			get => __pbn__HasTranscription ?? default;
			set => __pbn__HasTranscription = value;
		}
		public bool ShouldSerializeHasTranscription() => __pbn__HasTranscription != null;
		public void ResetHasTranscription() => __pbn__HasTranscription = null;
		private bool? __pbn__HasTranscription;

		/// <summary>
		/// Participants is declared last but carries tag 5. The tag, not the position in the class,
		/// identifies it on the wire. The list is created once and is never null.
		/// </summary>
		[ProtoMember(5, Name = @"Participants")]
		public List<RecordingParticipant> Participants { get; } = new List<RecordingParticipant>();

	}
}
