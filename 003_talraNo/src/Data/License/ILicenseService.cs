/*
 * License acceptance stream, license text fetch, and an acceptance command.
 */
namespace _talraNo.Data.License;

using System;
using System.Reactive;

public interface ILicenseService
{
    IObservable<bool> LicenseAcceptedStream { get; }
    IObservable<string> GetLicenceText();
    IObservable<Unit> AcceptLicense();
}
