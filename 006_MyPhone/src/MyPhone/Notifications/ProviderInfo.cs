/*
 * Describes one provider entry as a protobuf-net message of ten optional fields, nine strings and
 * one bool. It travels in the Providers list of ResponseAvailableProviders and as the Provider of
 * each ProviderMapping. Every field follows one pattern: a backing field that can be null records
 * presence, the getter substitutes "" or false when unset, ShouldSerializeX lets the serializer
 * write only present fields, and ResetX clears presence. To know whether a value was actually
 * received, call ShouldSerializeX, since the getter alone cannot tell an absent field from an
 * empty one.
 */
using System.ComponentModel; using System; using ProtoBuf; using System.Collections.Generic;
namespace MyPhone.Notifications
{
	[ProtoContract()]
	public class ProviderInfo : IExtensible
	{
		private IExtension __pbn__extensionData;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
		[ProtoMember(1, IsRequired = false, Name = @"ExternalNumber", DataFormat = DataFormat.Default)]
		[DefaultValue("")]
		public string ExternalNumber
		{
			get => __pbn__ExternalNumber ?? "";
			set => __pbn__ExternalNumber = value;
		}
		/// <summary>
		/// ResetExternalNumber and assigning null have the same effect: the field reads as "" and
		/// is left out of the output.
		/// </summary>
		public bool ShouldSerializeExternalNumber() => __pbn__ExternalNumber != null;
		public void ResetExternalNumber() => __pbn__ExternalNumber = null;
		private string __pbn__ExternalNumber;

		[ProtoMember(2, IsRequired = false, Name = @"EncodedProvider", DataFormat = DataFormat.Default)]
		[DefaultValue("")]
		public string EncodedProvider
		{
			get => __pbn__EncodedProvider ?? "";
			set => __pbn__EncodedProvider = value;
		}
		public bool ShouldSerializeEncodedProvider() => __pbn__EncodedProvider != null;
		public void ResetEncodedProvider() => __pbn__EncodedProvider = null;
		private string __pbn__EncodedProvider;

		/// <summary>
		/// Type is a plain string, not an enum, so any value the peer sends is accepted as it
		/// stands.
		/// </summary>
		[ProtoMember(3, IsRequired = false, Name = @"Type", DataFormat = DataFormat.Default)]
		[DefaultValue("")]
		public string Type
		{
			get => __pbn__Type ?? "";
			set => __pbn__Type = value;
		}
		public bool ShouldSerializeType() => __pbn__Type != null;
		public void ResetType() => __pbn__Type = null;
		private string __pbn__Type;

		[ProtoMember(4, IsRequired = false, Name = @"InstanceName", DataFormat = DataFormat.Default)]
		[DefaultValue("")]
		public string InstanceName
		{
			get => __pbn__InstanceName ?? "";
			set => __pbn__InstanceName = value;
		}
		public bool ShouldSerializeInstanceName() => __pbn__InstanceName != null;
		public void ResetInstanceName() => __pbn__InstanceName = null;
		private string __pbn__InstanceName;

		[ProtoMember(5, IsRequired = false, Name = @"LocalLogo", DataFormat = DataFormat.Default)]
		[DefaultValue("")]
		public string LocalLogo
		{
			get => __pbn__LocalLogo ?? "";
			set => __pbn__LocalLogo = value;
		}
		public bool ShouldSerializeLocalLogo() => __pbn__LocalLogo != null;
		public void ResetLocalLogo() => __pbn__LocalLogo = null;
		private string __pbn__LocalLogo;

		/// <summary>
		/// The wire name Provider_id differs from the property name Providerid. Binary encoding
		/// uses only tag 6, so renaming the property leaves the wire format alone, while changing
		/// the tag would stop existing peers from matching the field.
		/// </summary>
		[ProtoMember(6, IsRequired = false, Name = @"Provider_id", DataFormat = DataFormat.Default)]
		[DefaultValue("")]
		public string Providerid
		{
			get => __pbn__Providerid ?? "";
			set => __pbn__Providerid = value;
		}
		public bool ShouldSerializeProviderid() => __pbn__Providerid != null;
		public void ResetProviderid() => __pbn__Providerid = null;
		private string __pbn__Providerid;

		[ProtoMember(7, IsRequired = false, Name = @"LocalIcon", DataFormat = DataFormat.Default)]
		[DefaultValue("")]
		public string LocalIcon
		{
			get => __pbn__LocalIcon ?? "";
			set => __pbn__LocalIcon = value;
		}
		public bool ShouldSerializeLocalIcon() => __pbn__LocalIcon != null;
		public void ResetLocalIcon() => __pbn__LocalIcon = null;
		private string __pbn__LocalIcon;

		/// <summary>
		/// UsePhoneNumbers has no DefaultValue attribute. Unset, it reads false, and setting it to
		/// false still marks it present, so false is written.
		/// </summary>
		[ProtoMember(8, IsRequired = false, Name = @"UsePhoneNumbers", DataFormat = DataFormat.Default)]
		public bool UsePhoneNumbers
		{
			get => __pbn__UsePhoneNumbers ?? default;
			set => __pbn__UsePhoneNumbers = value;
		}
		public bool ShouldSerializeUsePhoneNumbers() => __pbn__UsePhoneNumbers != null;
		public void ResetUsePhoneNumbers() => __pbn__UsePhoneNumbers = null;
		private bool? __pbn__UsePhoneNumbers;

		[ProtoMember(9, IsRequired = false, Name = @"UnavailableAutoReply", DataFormat = DataFormat.Default)]
		[DefaultValue("")]
		public string UnavailableAutoReply
		{
			get => __pbn__UnavailableAutoReply ?? "";
			set => __pbn__UnavailableAutoReply = value;
		}
		public bool ShouldSerializeUnavailableAutoReply() => __pbn__UnavailableAutoReply != null;
		public void ResetUnavailableAutoReply() => __pbn__UnavailableAutoReply = null;
		private string __pbn__UnavailableAutoReply;

		/// <summary>
		/// Like the other strings, RouteTo is written whenever it holds a non-null value, including
		/// "".
		/// </summary>
		[ProtoMember(10, IsRequired = false, Name = @"RouteTo", DataFormat = DataFormat.Default)]
		[DefaultValue("")]
		public string RouteTo
		{
			get => __pbn__RouteTo ?? "";
			set => __pbn__RouteTo = value;
		}
		public bool ShouldSerializeRouteTo() => __pbn__RouteTo != null;
		public void ResetRouteTo() => __pbn__RouteTo = null;
		private string __pbn__RouteTo;

	}
}
