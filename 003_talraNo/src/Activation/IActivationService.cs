namespace _talraNo.Activation;

internal interface IActivationService
{
    /// <summary>
    /// Receives the built service provider so activation can resolve services from it.
    /// </summary>
    Task InitializeAsync(IServiceProvider services);
}
