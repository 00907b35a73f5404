using System.Reactive;
using _talraNo.Data.Util.Wrappers;

namespace _talraNo.Data.License;

/// <summary>
/// Acceptance state is a stream, so screens can wait on it before going on.
/// </summary>
public interface ILicenseService
{
    IObservable<string> GetLicenceText();
    IObservable<Unit> AcceptLicense();
    IObservable<OperationResult> DeclineLicense();
    IObservable<bool> LicenseAcceptedStream { get; }
}
