/*
 * Loads two embedded JSON license lists each time the page activates, merges them, sorts them by
 * package id and exposes the result as a read-only collection for binding. Loading runs
 * asynchronously. A failure in either file is logged and leaves the list empty, and results are
 * added on the main scheduler. The open command prefers a bundled text file for the package and
 * shows it through navigation; otherwise it launches the license URL in the default app.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Text.Json;
using System.Windows.Input;
using CommunityToolkit.WinUI.Helpers;
using DynamicData;
using ReactiveUI;
using Serilog;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using _talraNo.Platform;
using Windows.Storage;
using Windows.Storage.Streams;

namespace _talraNo.Data.Credits;

public class CreditsPageVm : ReactiveObject, IActivatableViewModel
{
    private static readonly Uri licenseAssetsUri = new("ms-appx:///Assets/Embedded/");
    private static readonly Uri generatedFile = new(licenseAssetsUri, "licenses.json");
    private static readonly Uri manuallyCreatedFile = new(licenseAssetsUri, "licenses_ext.json");
    /// <summary>
    /// Lets either file contain trailing commas and comments; nesting deeper than five levels fails
    /// the parse, which activation logs and turns into an empty list.
    /// </summary>
    private static readonly JsonDocumentOptions options = new()
    {
        AllowTrailingCommas = true,
        CommentHandling = JsonCommentHandling.Skip,
        MaxDepth = 5
    };
    private readonly ObservableCollection<LicenseInfo> _licenseInfo = [];
    private readonly IAppLauncher _appLauncher;
    private readonly INavigationService _navigationService;
    private readonly ILogger _logger;

    public ViewModelActivator Activator { get; } = new();

    public CreditsPageVm(ISchedulerProvider schedulerProvider, IAppLauncher appLauncher, INavigationService navigationService, ILoggerFactory loggerFactory)
    {
        _appLauncher = appLauncher;
        _navigationService = navigationService;
        _logger = loggerFactory.Get<CreditsPageVm>();

        Licenses = new ReadOnlyObservableCollection<LicenseInfo>(_licenseInfo);
        OpenLicense = ReactiveCommand.CreateFromTask<LicenseInfo>(OpenLicenseAsync);

        this.WhenActivated(subscriptions =>
        {
            // Cleared on every activation so that returning to the page does not add a second copy
            // of the entries.
            _licenseInfo.Clear();

            Observable
                .FromAsync(async (token) =>
                {
                    // Both reads must succeed; if either throws, the whole result becomes an empty
                    // list, so the generated entries are not shown on their own.
                    var licenses = await ReadLicensesAsync(generatedFile, token);
                    var manual = await ReadLicensesAsync(manuallyCreatedFile, token);
                    
                    // Merge generated and manually created parts
                    licenses.AddRange(manual);

                    // Alphabetical order sorted by package id
                    return licenses
                        .OrderBy(license => license.PackageId)
                        .ToList();
                })
                .OnErrorReturnItem([], e => _logger.Error(e, "Failed to fetch license info"))
                .ObserveOn(schedulerProvider.Main)
                .Subscribe(licenses => _licenseInfo.AddRange(licenses))
                .DisposeWith(subscriptions);
        });
    }

    public ReadOnlyObservableCollection<LicenseInfo> Licenses { get; }

    public ICommand OpenLicense { get; }

    /// <summary>
    /// Throws when the file is missing or the JSON deserializes to null; the token is passed only
    /// to the parse. Each entry is rebuilt through the three-argument constructor, keeping only
    /// PackageId, PackageProjectUrl and LicenseUrl.
    /// </summary>
    private static async Task<List<LicenseInfo>> ReadLicensesAsync(Uri fileUri, CancellationToken token)
    {
        var file = await StorageFile.GetFileFromApplicationUriAsync(fileUri);
        if (!await file.ExistsAsync())
            throw new Exception("License info file not found");

        using var stream = await file.OpenReadAsync();
        using var document = await JsonDocument.ParseAsync(stream.AsStream() ?? throw new Exception("Failed to open the license info file"), options, token);
        return (JsonSerializer.Deserialize<List<LicenseInfo>>(document) ?? throw new Exception("Failed to deserialize license info"))
            .Select(info => new LicenseInfo(info.PackageId, info.PackageProjectUrl, info.LicenseUrl))
            .ToList();
    }

    private async Task OpenLicenseAsync(LicenseInfo info)
    {
        try
        {
            StorageFile? file = null;
            try
            {
                // A missing asset throws FileNotFoundException, which is swallowed so control
                // falls through to the URL fallback.
                file = await StorageFile.GetFileFromApplicationUriAsync(new(licenseAssetsUri, $"CreditsLicenses/{info.PackageId}.txt"));
            }
            catch (FileNotFoundException)
            {
            }
            // Local text takes precedence; without it, LicenseUrl is launched only if it parses as
            // a URI, and otherwise nothing happens.
            if (file != null && await file.ExistsAsync())
            {
                using IRandomAccessStreamWithContentType stream = await file.OpenReadAsync();
                var fileContent = await stream.ReadTextAsync();
                _navigationService.NavigateToLicensePage(fileContent);
            }
            else if (Uri.TryCreate(info.LicenseUrl, new UriCreationOptions(), out Uri? uri))
                await _appLauncher.OpenUriInDefaultAppAsync(uri);
        }
        catch (Exception e)
        {
            // Launcher and navigation errors are also logged here and not rethrown, so the command
            // does not surface them.
            _logger.Error(e, "Failed to open a license");
        }
    }
}
