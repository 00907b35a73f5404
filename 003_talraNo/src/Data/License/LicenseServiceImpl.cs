/*
 * Records whether the user has accepted the current licence by storing its version number in
 * settings, and exposes that as a shared observable. Acceptance writes LICENSE_VERSION and decline
 * writes the setting's default. The licence text is read from the packaged EULA file on demand.
 * When the constant provider does not require acceptance, the stream is constantly true and the
 * text is empty.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Text;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using Serilog;
using Windows.Storage;

namespace _talraNo.Data.License;

public class LicenseServiceImpl : ILicenseService
{
	/// <summary>
	/// Acceptance only holds while the stored value equals this number, so raising it makes earlier
	/// acceptances read as false.
	/// </summary>
	private const int LICENSE_VERSION = 1;

	private readonly IConstantProvider _constantProvider;
	private readonly ISettingsService  _settingsService;
	private readonly ILogger           _logger;

	public LicenseServiceImpl(ISettingsService settingsService,
	                          IConstantProvider constantProvider,
	                          ILoggerFactory loggerFactory)
	{
		_settingsService = settingsService;
		_logger          = loggerFactory.Get<LicenseServiceImpl>();
		_constantProvider = constantProvider;

		if (constantProvider.MustAcceptLicense)
		{
			// Replay(1).RefCount shares one settings subscription among all subscribers and hands
			// late subscribers the latest value. The subscription ends when the last subscriber
			// leaves.
			LicenseAcceptedStream = (from acceptedLicense in settingsService
			                                                 .Get(
				                                                  SettingsRegistry
					                                                  .AcceptedLicenseVersion)
			                         select acceptedLicense == LICENSE_VERSION)
			                        .Replay(1)
			                        .RefCount();
		}
		else
		{
			LicenseAcceptedStream = Observable.Return(true);
		}
	}

	/// <inheritdoc />
	public IObservable<bool> LicenseAcceptedStream { get; }

	/// <inheritdoc />
	public IObservable<string> GetLicenceText()
	{
		if (!_constantProvider.MustAcceptLicense)
		{
			return Observable.Return(string.Empty);
		}

		// FromAsync defers the read until subscription, so each subscriber reads the file again.
		return Observable.FromAsync(async () =>
		                            {
			                            try
			                            {
				                            var              eulaFile = await StorageFile.GetFileFromApplicationUriAsync(EulaUri);
				                            using var eula = await eulaFile.OpenReadAsync();

				                            var text = await MigrationUtils.ReadTextAsync(eula, Encoding.UTF8);

				                            _logger.Debug("Loaded license [len={LicenseLength}]", text.Length);
				                            return text;
			                            }
			                            catch (Exception e)
			                            {
				                            _logger.Error(e, "Failed to get the license text");
				                            // Any failure, including a missing asset, is logged
				                            // and reaches subscribers as OnError, with the
				                            // original exception kept as the inner exception.
				                            throw new Exception("Failed to get the license text", e);
			                            }
		                            });
	}

	/// <inheritdoc />
	public IObservable<Unit> AcceptLicense()
	{
		// The log line is written only after Save emits a value, so a failed save logs nothing
		// here.
		return _settingsService.Save(SettingsRegistry.AcceptedLicenseVersion, LICENSE_VERSION)
		                       .Do(_ => _logger.Information("License v{LicenseVersion} accepted", LICENSE_VERSION));
	}

	/// <inheritdoc />
	public IObservable<Unit> DeclineLicense()
	{
		// The default version (0) matches no licence, so nothing connects until it is accepted again.
		return _settingsService.Save(SettingsRegistry.AcceptedLicenseVersion, SettingsRegistry.AcceptedLicenseVersion.DefaultValue)
		                       .Do(_ => _logger.Information("License declined"));
	}

	private static readonly Uri          EulaUri  = new("ms-appx:///Assets/Embedded/EULA.txt");
}
