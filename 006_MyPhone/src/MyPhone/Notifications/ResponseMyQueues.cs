/*
 * Returns the queue numbers as a repeated string list that is created empty and never null.
 */
using System.ComponentModel; using System; using ProtoBuf; using System.Collections.Generic;
namespace MyPhone.Notifications
{
	[ProtoContract()]
	public class ResponseMyQueues : IExtensible
	{
		private IExtension __pbn__extensionData;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
		/// <summary>
		/// The property is named QueueNumbers but the field name is QueueNumber. Only tag 1 is used
		/// on the wire.
		/// </summary>
		[ProtoMember(1, Name = @"QueueNumber")]
		public List<string> QueueNumbers { get; } = new List<string>();

	}
}
