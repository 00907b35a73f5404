/*
 * Coordinates a GNP lock held through the device connector transport. Acquiring sends a lock
 * request carrying a fresh token and waits for the lock response that carries the same token.
 * Releasing sends the transport id and that token back. CreateGnpLockContext combines both steps
 * into a disposable whose Dispose releases the lock.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Fenlario.NET.Sdk.Comm;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Actions;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Events;
using Fenlario.NET.Sdk.ToolsAndHelpers;

namespace Fenlario.NET.Sdk.GNP
{
    internal class GnpLock : IGnpLock
    {
        private readonly IObservable<String> gnpLockAcquired;
        private readonly ITransport transport;

        public GnpLock(ITransport transport)
        {
            this.transport = transport;
            // Built once per instance and shared, so every acquisition watches the same stream of
            // lock responses and picks out its own token.
            gnpLockAcquired = this.transport.DeviceConnectorEvents.OfType<EventResponseGnpLock>().Select(r => r.Token).ShareReplayHot(1);
        }

        public IObservable<string> AcquireGnpLock(string transportId)
        {
            var lockToken = Guid.NewGuid().ToString();
           
            var acquiredEvent = new ActionRequestGnpLock { Id = transportId, Token = lockToken };

            // Take(1) completes the sequence after the first response carrying this request's
            // token; responses with other tokens are ignored.
            var whenAcquired = gnpLockAcquired.Where(i => i == lockToken).Take(1);
            transport.WriteAction(acquiredEvent);

            return whenAcquired;
        }

        public void ReleaseGnpLock(string transportId, string token)
        {
            var releaseLock = new ActionReleaseGnpLock { Id = transportId, Token = token };
            transport.WriteAction(releaseLock);
        }

        public async Task<IDisposable> CreateGnpLockContext(string transportId)
        {
            // The await completes only when the matching response arrives; no timeout is applied
            // here.
            var token = await AcquireGnpLock(transportId).FirstAsync();
            return new GnpLockContext(this, transportId, token); 
        }
        
        private sealed class GnpLockContext : IDisposable
        {
            private GnpLock gnpLock;
            private string transportId;
            private readonly string token;

            public GnpLockContext(GnpLock gnpLock, string transportId, string token)
            {
                this.gnpLock = gnpLock;
                this.transportId = transportId;
                this.token = token;
            }

            public void Dispose()
            {
                gnpLock.ReleaseGnpLock(transportId, token);
            }
        }
    }
}
