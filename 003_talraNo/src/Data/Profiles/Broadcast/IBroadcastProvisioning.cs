/*
 * Start and Stop control a source whose received URLs arrive on UrlReceivedStream.
 */
namespace _talraNo.Data.Profiles.Broadcast;

public interface IBroadcastProvisioning
{
    IObservable<Uri> UrlReceivedStream { get; }

    void Start();

    void Stop();
}
