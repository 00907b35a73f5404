/*
 * Logs a protobuf message as compact JSON next to a caption, and skips serialization entirely when
 * the logger would discard the chosen level, which defaults to Verbose.
 */
namespace _talraNo.Data.Network.MyPhone.State;

using ProtoBuf;
using Destructurama;
using Destructurama.Attributed;
using Serilog;
using Serilog.Events;

internal static class DumpProtoEx
{
    public static void DumpProto<T>(this ILogger logger, string message,  T protobuf, LogEventLevel logLevel = LogEventLevel.Verbose) where T: IExtensible
    {
        if (!logger.IsEnabled(logLevel))
        {
            return;
        }

        var proto = _talraNo.Data.Util.ProtobufExtensions.ToJson(protobuf, prettyPrint: false);
        
        logger.Write(logLevel, "{ProtoDumpMsg} - {ProtoMsgJson}", message, proto);
    }
}
