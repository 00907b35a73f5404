/*
 * Reports whether the end-user license has been accepted, and supplies the license text. When the
 * constant provider requires acceptance, LicenseAcceptedStream compares the stored
 * accepted-version setting with LICENSE_VERSION. Otherwise acceptance is reported as true and the
 * license text is empty. GetLicenceText reads the embedded EULA as UTF-8, and AcceptLicense writes
 * the version through the settings service.
 */
using _talraNo.Data.Settings;
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Text;

using _talraNo.Data.Util;

using CommunityToolkit.WinUI.Helpers;

using Serilog;

using Windows.Storage;

namespace _talraNo.Data.License;
public class LicenseServiceImpl : ILicenseService
{
	private const int LICENSE_VERSION = 1;
	private static readonly Uri EulaUri = new Uri("ms-appx:///Assets/Embedded/EULA.txt");


	private readonly IConstantProvider _constantProvider;
	private readonly ISettingsService _settingsService;
	private readonly ILogger _logger;

	public LicenseServiceImpl(ISettingsService settingsService, IConstantProvider constantProvider, ILoggerFactory loggerFactory)
	{
		_settingsService = settingsService;
		_logger = loggerFactory.Get<LicenseServiceImpl>();
		_constantProvider = constantProvider;

		if (constantProvider.MustAcceptLicense)
		{
			// Replay(1).RefCount() shares one settings subscription among concurrent subscribers
			// and hands late subscribers the last value. For example, a stored 0 gives false and a
			// stored 1 gives true.
			LicenseAcceptedStream = settingsService
				.Get(SettingsRegistry.AcceptedLicenseVersion)
				.Select(acceptedLicense => acceptedLicense == LICENSE_VERSION)
				.Replay(1)
				.RefCount();
		}
		else
		{
			LicenseAcceptedStream = Observable.Return(true);
		}
	}


	public IObservable<bool> LicenseAcceptedStream { get; }

	public IObservable<string> GetLicenceText()
	{
		if (!_constantProvider.MustAcceptLicense)
			return Observable.Return(string.Empty);
		// FromAsync defers the file read until subscription, so each new subscription reads the
		// file again.
		return Observable.FromAsync(async () =>
		{
			try
			{
				var eula = await StorageFile.GetFileFromApplicationUriAsync(EulaUri);

				using (var stream = await eula.OpenReadAsync())
				{
					var licenseText = await StreamHelper.ReadTextAsync(stream, Encoding.UTF8);
					_logger.Debug("Loaded license [len={LicenseLength}]", licenseText.Length);
					return licenseText;
				}
			}
			catch (Exception ex)
			{
				_logger.Error(ex, "Failed to get the license text");
				// The failure is logged and then rethrown wrapped, so subscribers receive it
				// through OnError.
				throw new Exception("Failed to get the license text", ex);
			}
		});
	}

	/// <summary>
	/// The log entry is written for each value that Save emits.
	/// </summary>
	public IObservable<Unit> AcceptLicense() =>
		_settingsService
			.Save(SettingsRegistry.AcceptedLicenseVersion, 1)
			.Do(_ => _logger.Information("License v{LicenseVersion} accepted", LICENSE_VERSION));
}
