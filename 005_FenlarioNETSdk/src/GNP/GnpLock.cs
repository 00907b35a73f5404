/*
 * Acquires and releases a per-transport GNP lock by writing lock actions to the transport,
 * matching each request to its response by a fresh GUID token. AcquireGnpLock sends the request
 * and completes once any EventResponseGnpLock carrying that token arrives, whatever its content.
 * ReleaseGnpLock sends the matching release with the same transport id and token.
 * CreateGnpLockContext combines the two and returns an IDisposable whose Dispose sends the
 * release, so callers can scope the lock with using.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Fenlario.NET.Sdk.Comm;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Actions;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Events;

namespace Fenlario.NET.Sdk.GNP
{
    internal class GnpLock : IGnpLock
    {
        private readonly ITransport transport;

        public GnpLock(ITransport transport) => this.transport = transport;

        private sealed class GnpLockContext : IDisposable
        {
            private readonly GnpLock gnpLock;
            private readonly string transportId;
            private readonly string token;

            public GnpLockContext(GnpLock gnpLock, string transportId, string token)
                => (this.gnpLock, this.transportId, this.token) = (gnpLock, transportId, token);

            /// <summary>
            /// Each Dispose call writes a release action, so disposing twice sends two releases.
            /// </summary>
            public void Dispose() => gnpLock.ReleaseGnpLock(transportId, token);
        }

        public async Task<string> AcquireGnpLock(string transportId)
        {
            // A new token per call lets concurrent acquirers on the same transport tell their own
            // responses apart.
            var token = Guid.NewGuid().ToString();

            var action = new ActionRequestGnpLock
            {
                Id = transportId,
                Token = token
            };

            // Subscribe to lock-response before the request is sent
            // to avoid race conditions with events arriving before subscription.
            var responseSubscription = transport.DeviceConnectorEvents
                .OfType<EventResponseGnpLock>()
                .Where(l => l.Token == token)
                .Replay(1);

            // Connecting the replayed sequence before WriteAction buffers the latest matching
            // response, so FirstAsync below still sees one that arrived before the await;
            // disposing on return ends the subscription.
            using var subscription = responseSubscription.Connect();

            this.transport.WriteAction(action);

            // Ignore the result. Wait until we receive _some_ response...
            await responseSubscription.FirstAsync();
            return token;
        }

        public void ReleaseGnpLock(string transportId, string token) => transport.WriteAction(new ActionReleaseGnpLock { Id = transportId, Token = token });

        public async Task<IDisposable> CreateGnpLockContext(string transportId)
        {
            var token = await AcquireGnpLock(transportId);
            return new GnpLockContext(this, transportId, token);
        }
    }
}
