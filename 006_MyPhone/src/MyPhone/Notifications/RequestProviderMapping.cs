/*
 * Sends a list of ProviderMapping entries under repeated tag 1. The get-only list starts empty, so
 * callers add to it rather than assign it.
 */
using System.ComponentModel; using System; using ProtoBuf; using System.Collections.Generic;
namespace MyPhone.Notifications
{
	[ProtoContract()]
	public class RequestProviderMapping : IExtensible
	{
		private IExtension __pbn__extensionData;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
		[ProtoMember(1, Name = @"Mappings")]
		public List<ProviderMapping> Mappings { get; } = new List<ProviderMapping>();

	}
}
