/*
 * Starts chat monitoring for the queue named by QueueNumber. The string reads "" when unset, and
 * ShouldSerializeQueueNumber checks for null rather than emptiness, so an explicit "" is still
 * sent.
 */
using System.ComponentModel; using System; using ProtoBuf; using System.Collections.Generic;
namespace MyPhone.Notifications
{
	[ProtoContract()]
	public class RequestStartChatMonitoring : IExtensible
	{
		private IExtension __pbn__extensionData;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
		[ProtoMember(1, IsRequired = false, Name = @"QueueNumber", DataFormat = DataFormat.Default)]
		[DefaultValue("")]
		public string QueueNumber
		{
			get => __pbn__QueueNumber ?? "";
			set => __pbn__QueueNumber = value;
		}
		public bool ShouldSerializeQueueNumber() => __pbn__QueueNumber != null;
		public void ResetQueueNumber() => __pbn__QueueNumber = null;
		private string __pbn__QueueNumber;

	}
}
