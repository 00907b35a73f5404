/*
 * Defines an asynchronous port that reads TRead values and writes TWrite values, with each call
 * cancellable by an optional token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Fenlario.NET.Sdk.DeviceConnector.Protocol.Port
{
    public interface IStreamProtocolPort<TRead, TWrite>
    {
        Task<TRead> Read(CancellationToken cancellationToken = default);

        Task Write(TWrite input, CancellationToken cancellationToken = default);
    }
}
