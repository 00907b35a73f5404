using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Data.Dialer.UI;
using _talraNo.Data.License;
using _talraNo.Data.Profiles;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using Microsoft.Extensions.DependencyInjection;
using NSubstitute;
using Xunit;

namespace talraNo.Tests.AppStart;

/// <summary>
/// Job 5: a second start's activation (Program redirects it through AppInstance, Windows only) reaches
/// the running instance as a protocol event; the shell opens the dialer with the link's number and
/// brings the main window to the front.
/// </summary>
public sealed class SecondStartTests
{
    [Fact]
    public async Task RedirectedTelLinkOpensTheDialerWithItsNumberAndBringsTheWindowForward()
    {
        // WindowsActivatedEventServiceImpl turns AppInstance's Activated args into these events.
        var redirected = new Subject<IAppActivationEvent>();
        var activation = Substitute.For<IAppActivatedEventService>();
        activation.LastProtocolEventStream.Returns(redirected);
        // The XAML frame behind NavigationService exists only on Windows.
        var navigation = Substitute.For<INavigationService>();
        using var provider = AppContainerTests.BuildFromApp(s => s.AddSingleton(activation).AddSingleton(navigation)
            .AddSingleton<ILicenseService>(sp => new PackageEula(ActivatorUtilities.CreateInstance<LicenseServiceImpl>(sp))));
        await provider.GetRequiredService<ILicenseService>().AcceptLicense();
        var registry = provider.GetRequiredService<IProfileRegistry>();
        await registry.GetProfilesStream().FirstAsync().Timeout(Network.SignInTests.Wait); // stored list loaded first
        registry.AddProfile("<tconfig><EXTGUID>100</EXTGUID><Extension>100</Extension>" +
                            "<MyPhoneServerLocalSSLAddr>https://localhost/</MyPhoneServerLocalSSLAddr></tconfig>", true);
        await registry.GetActiveProfileStream().Where(p => p != null).FirstAsync().Timeout(Network.SignInTests.Wait);
        var shell = provider.GetRequiredService<ShellVM>();
        using (shell.Activator.Activate())
        {
            redirected.OnNext(new IAppActivationEvent.PhoneNumber("+44 123"));
        }

        navigation.Received(1).NavigateTo("_talraNo.Data.Dialer.UI.DialerPage",
            Arg.Is<CallNavigation>(n => n.Number == "+44 123" && n.DialOnly), false);
        provider.GetRequiredService<IAppWindowManager>().Received(1).BringToFrontActive();
    }

    /// <summary>App's LicenseServiceImpl, but for the EULA text StorageFile reads from the package
    /// (ms-appx:///Assets/Embedded/EULA.txt, a file the repo does not hold).</summary>
    internal sealed class PackageEula(ILicenseService app) : ILicenseService
    {
        public IObservable<bool> LicenseAcceptedStream => app.LicenseAcceptedStream;
        public IObservable<Unit> AcceptLicense() => app.AcceptLicense();
        public IObservable<Unit> DeclineLicense() => app.DeclineLicense();
        public IObservable<string> GetLicenceText() => Observable.Return(string.Empty);
    }
}
