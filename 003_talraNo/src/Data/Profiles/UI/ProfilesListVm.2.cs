/*
 * Keeps a bindable list of profiles in step with the registry's profile stream, and exposes
 * commands to remove, toggle and add profiles. Each list the registry emits is diffed into a cache
 * keyed by Guid. Each cached profile becomes a BindingProfile row, and the rows are bound into a
 * read-only collection on the main scheduler for the page. The view model also reads a
 * provisioning file's text for callers.
 */
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using _talraNo.Data.Shell;
using DynamicData;
using _talraNo.Data.Util;
using _talraNo.UI;
using ReactiveUI;
using Windows.Storage;
using DynamicData.Binding;
using ObservableExtensions = System.ObservableExtensions;

namespace _talraNo.Data.Profiles.UI;

public class ProfilesListVm : ReactiveObject, IActivatableViewModel
{
    private readonly Serilog.ILogger _log;

    public ReadOnlyObservableCollection<BindingProfile> ProfileItems => _derived;

    public ICommand RemoveCommand { get; }

    public ICommand ToggleCommand { get; }

    public ICommand AddProfile { get; }

    public ViewModelActivator Activator { get; }
    
    private readonly ReadOnlyObservableCollection<BindingProfile> _derived;

    public ProfilesListVm(IProfileRegistry profileRegistry, INavigationService navigationService, ILoggerFactory loggerFactory,
        ISchedulerProvider schedulerProvider)
    {
        _log = loggerFactory.Get<ProfilesListVm>();
        Activator = new ViewModelActivator();

        // One row per stored profile; a changed profile updates its row in place.
        var profiles = new SourceCache<Profile, string>(profile => profile.Guid);
        // EditDiff matches emitted profiles to cached ones by Guid, removes keys that are absent,
        // and adds or replaces entries whose == comparison fails.
        profileRegistry.GetProfilesStream().Subscribe(list => profiles.EditDiff(list, (a, b) => a == b));
        profiles.Connect()
            .TransformWithInlineUpdate(profile => new BindingProfile(profile), (row, profile) => row.UpdateValue(profile))
            .ObserveOn(schedulerProvider.Main)
            .Bind(out _derived)
            .Subscribe();

        // Both commands pass their string parameter directly to the registry.
        RemoveCommand = ReactiveCommand.Create<string>(profileRegistry.RemoveProfile);
        ToggleCommand = ReactiveCommand.Create<string>(profileRegistry.ToggleActiveProfile);
        AddProfile = ReactiveCommand.Create(navigationService.NavigateToLoginPage);
    }

    public async Task<string> Get3cxConfigFileContentAsync(StorageFile file)
    {
        // A failed read is logged and returns an empty string, so callers get no exception.
        try
        {
            return await FileUtils.GetContentAsync(file);
        }
        catch (Exception e)
        {
            _log.Error(e, "Failed to parse the provisioning file");
            return string.Empty;
        }
    }
}
