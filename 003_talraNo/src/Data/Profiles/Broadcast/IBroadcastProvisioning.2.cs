/*
 * Declares a source of received URLs with Start and Stop controls.
 */
using System;

namespace _talraNo.Data.Profiles.Broadcast;

public interface IBroadcastProvisioning
{
    IObservable<Uri> UrlReceivedStream { get; }

    void Start();

    void Stop();
}
