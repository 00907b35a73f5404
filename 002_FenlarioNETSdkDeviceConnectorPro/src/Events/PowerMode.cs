/*
 * Lists power states, each mapped by EnumMember to the lowercase wire string that a data-contract
 * serializer reads and writes.
 */
using System.Runtime.Serialization;

namespace Fenlario.NET.Sdk.DeviceConnector.Protocol.Events
{
    public enum PowerMode
    {
        [EnumMember(Value = "resume")]
        Resume,

        [EnumMember(Value = "normal")]
        Normal,

        [EnumMember(Value = "statuschange")]
        StatusChange,

        [EnumMember(Value = "suspend")]
        Suspend
    }
}
