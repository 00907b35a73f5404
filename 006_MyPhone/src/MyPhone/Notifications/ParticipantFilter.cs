/*
 * Describes one side of a call to filter on, using three optional strings: DidNumber, DNName and
 * CallerId. Each getter returns "" when unset. ShouldSerializeX checks the backing field for null,
 * not emptiness, so an explicitly set "" is still written while a null value is not.
 */
using System.ComponentModel; using System; using ProtoBuf; using System.Collections.Generic;
namespace MyPhone.Notifications
{
	[ProtoContract()]
	public class ParticipantFilter : IExtensible
	{
		private IExtension __pbn__extensionData;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
		[ProtoMember(1, IsRequired = false, Name = @"DidNumber", DataFormat = DataFormat.Default)]
		[DefaultValue("")]
		public string DidNumber
		{
			get => __pbn__DidNumber ?? "";
			set => __pbn__DidNumber = value;
		}
		/// <summary>
		/// RequestGetRecordings uses this type for From, To and Filter, so each filter can be
		/// absent as a whole or present with only some of its strings set.
		/// </summary>
		public bool ShouldSerializeDidNumber() => __pbn__DidNumber != null;
		public void ResetDidNumber() => __pbn__DidNumber = null;
		private string __pbn__DidNumber;

		[ProtoMember(2, IsRequired = false, Name = @"DNName", DataFormat = DataFormat.Default)]
		[DefaultValue("")]
		public string DNName
		{
			get => __pbn__DNName ?? "";
			set => __pbn__DNName = value;
		}
		public bool ShouldSerializeDNName() => __pbn__DNName != null;
		public void ResetDNName() => __pbn__DNName = null;
		private string __pbn__DNName;

		[ProtoMember(3, IsRequired = false, Name = @"CallerId", DataFormat = DataFormat.Default)]
		[DefaultValue("")]
		public string CallerId
		{
			get => __pbn__CallerId ?? "";
			set => __pbn__CallerId = value;
		}
		public bool ShouldSerializeCallerId() => __pbn__CallerId != null;
		public void ResetCallerId() => __pbn__CallerId = null;
		private string __pbn__CallerId;

	}
}
