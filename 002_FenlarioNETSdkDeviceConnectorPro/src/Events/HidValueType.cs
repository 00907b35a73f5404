/*
 * Value kinds; StringEnumConverter writes the lowercased member names, which match these
 * EnumMember values.
 */
using System.Runtime.Serialization;

namespace Fenlario.NET.Sdk.DeviceConnector.Protocol.Events;

public enum HidValueType
{
	[EnumMember(Value = "absolute")]
	Absolute,

	[EnumMember(Value = "relative")]
	Relative
}
