/*
 * Asks for recordings matching a set of optional filters: a time range in After and Before, flags
 * for archived, internal-only and personal-only, a paging window in Offset and Limit, the
 * participant filters From, To and Filter, and a Transcription string. Scalars keep presence in
 * backing fields that can be null, so only the fields the caller set are written. The Timestamp
 * and ParticipantFilter slots are plain references, written only when non-null.
 */
using System.ComponentModel; using System; using ProtoBuf; using System.Collections.Generic;
namespace MyPhone.Notifications
{
	[ProtoContract()]
	public class RequestGetRecordings : IExtensible
	{
		private IExtension __pbn__extensionData;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
		[ProtoMember(1, IsRequired = false, Name = @"After", DataFormat = DataFormat.Default)]
		public Timestamp After { get; set; }

		[ProtoMember(2, IsRequired = false, Name = @"Before", DataFormat = DataFormat.Default)]
		public Timestamp Before { get; set; }

		/// <summary>
		/// Leaving IsArchived unset and setting it to false read the same here, but only setting it
		/// writes a false value on the wire.
		/// </summary>
		[ProtoMember(3, IsRequired = false, Name = @"IsArchived", DataFormat = DataFormat.Default)]
		public bool IsArchived
		{
			get => __pbn__IsArchived ?? default;
			set => __pbn__IsArchived = value;
		}
		public bool ShouldSerializeIsArchived() => __pbn__IsArchived != null;
		public void ResetIsArchived() => __pbn__IsArchived = null;
		private bool? __pbn__IsArchived;

		[ProtoMember(4, IsRequired = false, Name = @"InternalCallsOnly", DataFormat = DataFormat.Default)]
		public bool InternalCallsOnly
		{
			get => __pbn__InternalCallsOnly ?? default;
			set => __pbn__InternalCallsOnly = value;
		}
		public bool ShouldSerializeInternalCallsOnly() => __pbn__InternalCallsOnly != null;
		public void ResetInternalCallsOnly() => __pbn__InternalCallsOnly = null;
		private bool? __pbn__InternalCallsOnly;

		/// <summary>
		/// Offset and Limit are plain varint ints. A negative value is not rejected here and would
		/// take ten bytes on the wire.
		/// </summary>
		[ProtoMember(5, IsRequired = false, Name = @"Offset", DataFormat = DataFormat.TwosComplement)]
		public int Offset
		{
			get => __pbn__Offset ?? default;
			set => __pbn__Offset = value;
		}
		public bool ShouldSerializeOffset() => __pbn__Offset != null;
		public void ResetOffset() => __pbn__Offset = null;
		private int? __pbn__Offset;

		[ProtoMember(6, IsRequired = false, Name = @"Limit", DataFormat = DataFormat.TwosComplement)]
		public int Limit
		{
			get => __pbn__Limit ?? default;
			set => __pbn__Limit = value;
		}
		public bool ShouldSerializeLimit() => __pbn__Limit != null;
		public void ResetLimit() => __pbn__Limit = null;
		private int? __pbn__Limit;

		/// <summary>
		/// From, To and Filter share the ParticipantFilter type, and each may carry any subset of
		/// its three strings.
		/// </summary>
		[ProtoMember(7, IsRequired = false, Name = @"From", DataFormat = DataFormat.Default)]
		public ParticipantFilter From { get; set; }

		[ProtoMember(8, IsRequired = false, Name = @"To", DataFormat = DataFormat.Default)]
		public ParticipantFilter To { get; set; }

		[ProtoMember(9, IsRequired = false, Name = @"Filter", DataFormat = DataFormat.Default)]
		public ParticipantFilter Filter { get; set; }

		[ProtoMember(10, IsRequired = false, Name = @"PersonalOnly", DataFormat = DataFormat.Default)]
		public bool PersonalOnly
		{
			get => __pbn__PersonalOnly ?? default;
			set => __pbn__PersonalOnly = value;
		}
		public bool ShouldSerializePersonalOnly() => __pbn__PersonalOnly != null;
		public void ResetPersonalOnly() => __pbn__PersonalOnly = null;
		private bool? __pbn__PersonalOnly;

		/// <summary>
		/// Transcription is written even when set to "", because presence is tracked by null, not
		/// by emptiness.
		/// </summary>
		[ProtoMember(11, IsRequired = false, Name = @"Transcription", DataFormat = DataFormat.Default)]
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
