/*
 * An empty request message whose only state is the extension store for unknown fields, so
 * serializing a fresh instance produces zero bytes.
 */
using System.ComponentModel; using System; using ProtoBuf; using System.Collections.Generic;
namespace MyPhone.Notifications
{
	[ProtoContract()]
	public class RequestAvailableProviders : IExtensible
	{
		private IExtension __pbn__extensionData;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
	}
}
