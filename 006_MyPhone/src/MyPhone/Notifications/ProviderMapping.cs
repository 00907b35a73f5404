/*
 * Links one provider to the DNs and groups that use it. Both lists are get-only and created with
 * the object, so they are never null. Deserializing appends to them, and an empty list writes
 * nothing.
 */
using System.ComponentModel; using System; using ProtoBuf; using System.Collections.Generic;
namespace MyPhone.Notifications
{
	[ProtoContract()]
	public class ProviderMapping : IExtensible
	{
		private IExtension __pbn__extensionData;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
		[ProtoMember(1, IsRequired = false, Name = @"Provider", DataFormat = DataFormat.Default)]
		public ProviderInfo Provider { get; set; }

		[ProtoMember(2, Name = @"DNs")]
		public List<string> DNs { get; } = new List<string>();

		[ProtoMember(3, Name = @"Groups")]
		public List<string> Groups { get; } = new List<string>();

	}
}
