/*
 * Event with the peer's Version and the FenlarioDirectInstalled flag, read from "version" and
 * "fenlarioDirectInstalled".
 */
using System;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Serializer;

namespace Fenlario.NET.Sdk.DeviceConnector.Protocol.Events
{
    public class EventReady : EventBase
	{
		public const string EventKey = "ready";
		public string? Version { get; set; }
		public bool FenlarioDirectInstalled { get; set; }

		public EventReady() => Event = EventKey;
	}
}
