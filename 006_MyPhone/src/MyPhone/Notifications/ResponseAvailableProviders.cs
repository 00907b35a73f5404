/*
 * Returns providers as a repeated ProviderInfo list under tag 1. The list is never null; an empty
 * response simply leaves it empty.
 */
using System.ComponentModel; using System; using ProtoBuf; using System.Collections.Generic;
namespace MyPhone.Notifications
{
	[ProtoContract()]
	public class ResponseAvailableProviders : IExtensible
	{
		private IExtension __pbn__extensionData;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
		[ProtoMember(1, Name = @"Providers")]
		public List<ProviderInfo> Providers { get; } = new List<ProviderInfo>();

	}
}
