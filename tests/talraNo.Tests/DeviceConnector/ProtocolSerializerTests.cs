/*
 * Checks that a lock action serialized by the SDK-end serializer is read back by the
 * device-connector-end serializer as the same type with its Id and Token intact, so the two ends
 * agree on the wire format.
 */
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Actions;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Serializer;
using Xunit;

namespace talraNo.Tests.DeviceConnector;

public class ProtocolSerializerTests
{
    [Fact]
    public void ActionWrittenBySdkEndIsReadByDeviceConnectorEnd()
    {
        var json = Serializers.SdkEndSerializer.Serialize(new ActionRequestGnpLock { Id = "dev1", Token = "t7" });

        var read = Assert.IsType<ActionRequestGnpLock>(Serializers.DeviceConnectorEndSerializer.Deserialize(json));
        Assert.Equal("dev1", read.Id);
        Assert.Equal("t7", read.Token);
    }
}
