/*
 * Returns matching recordings as a repeated RecordingData list under tag 1. The list is created
 * with the object, so it is never null, and an empty result leaves it empty.
 */
using System.ComponentModel; using System; using ProtoBuf; using System.Collections.Generic;
namespace MyPhone.Notifications
{
	[ProtoContract()]
	public class ResponseRecordings : IExtensible
	{
		private IExtension __pbn__extensionData;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
		[ProtoMember(1, Name = @"Records")]
		public List<RecordingData> Records { get; } = new List<RecordingData>();

	}
}
