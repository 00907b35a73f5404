/*
 * Names three report kinds, each serialized through EnumMember as a lowercase string instead of
 * its member name.
 */
using System.Runtime.Serialization;

namespace Fenlario.NET.Sdk.DeviceConnector.Protocol.Events
{
    public enum ReportType
    {
        [EnumMember(Value = "input")]
        Input,

        [EnumMember(Value = "output")]
        Output,

        [EnumMember(Value = "feature")]
        Feature,
    }
}
