/*
 * A request message with no fields; a new instance serializes to nothing but whatever extension
 * data it holds.
 */
using System.ComponentModel; using System; using ProtoBuf; using System.Collections.Generic;
namespace MyPhone.Notifications
{
	[ProtoContract()]
	public class RequestMyQueues : IExtensible
	{
		private IExtension __pbn__extensionData;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
	}
}
