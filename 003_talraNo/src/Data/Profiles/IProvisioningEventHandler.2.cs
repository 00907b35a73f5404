namespace _talraNo.Data.Profiles;

public interface IProvisioningEventHandler
{
    void TriggerReprovisioning();

    /// <summary>
    /// Takes several URLs but yields the provisioning text as a single stream.
    /// </summary>
    IObservable<string> GetProvTextFromUrls(IEnumerable<Uri> urls);
}
