/*
 * Fetches license text, records acceptance or decline, and streams whether the license is
 * accepted.
 */
using System.Reactive;

namespace _talraNo.Data.License;

public interface ILicenseService
{
    IObservable<string> GetLicenceText();
    IObservable<Unit> AcceptLicense();
    IObservable<Unit> DeclineLicense();
    IObservable<bool> LicenseAcceptedStream { get; }
}
