/*
 * Creates one ChildConnectionDetector per parent connection event, handing it the event and
 * connection factories this factory was built with.
 */
using Fenlario.NET.Sdk.Core.Types;

namespace Fenlario.NET.Sdk.ConnectionDetection;

internal class ChildConnectionDetectorFactory(IConnectionEventFactory connectionEventFactory, IConnectionFactory connectionFactory) : IChildConnectionDetectorFactory
{
    public IChildConnectionDetector CreateDetectorForParent(IConnectionEvent parentEvent)
    {
        return new ChildConnectionDetector(parentEvent, connectionEventFactory, connectionFactory);
    }
}
