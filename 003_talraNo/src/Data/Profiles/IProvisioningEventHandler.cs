/*
 * Triggers reprovisioning and fetches provisioning text from a set of URLs.
 */
namespace _talraNo.Data.Profiles;

public interface IProvisioningEventHandler
{
    void TriggerReprovisioning();

    IObservable<string> GetProvTextFromUrls(IEnumerable<Uri> urls);
}
