using Microsoft.Extensions.Hosting;

namespace _talraNo.Activation;

internal interface IActivationService
{
    /// <summary>
    /// Receives the host so activation can resolve services after the host is built.
    /// </summary>
    Task InitializeAsync(object activationArgs, IHost host);
}
