/*
 * Holds the recording filter choices, All and Personal with localized labels, and the selected
 * choice. The selection starts at the first entry and returns to it whenever the active profile
 * GUID stream emits.
 */
using System;
using System.Collections.Immutable;
using System.Reactive.Linq;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;

namespace _talraNo.Data.Recordings.UI
{
    public sealed class RecordingsSelectorVm : ReactiveObject
    {
        [Reactive] public RecordingsFilterItem SelectedFilter { get; set; }
        public IImmutableList<RecordingsFilterItem> FiltersItemSource { get; }

        public RecordingsSelectorVm(
            IProfileRegistry profileRegistry,
            ILocalizationService localizationService)
        {
            FiltersItemSource = CreateFiltersItemSource(localizationService);
            SelectedFilter = FiltersItemSource[0];

            // The assignment inside Select runs once per emission, and the empty Subscribe
            // discards the returned item.
            profileRegistry.GetActiveProfileGuidStream().Select(_ => {
                return SelectedFilter = FiltersItemSource[0];
            }).Subscribe();
        }

        private static IImmutableList<RecordingsFilterItem> CreateFiltersItemSource(
            ILocalizationService localizationService) => [
            new(localizationService.GetString("t_AllRecordings/Text"), RecordingType.All),
            new(localizationService.GetString("t_MyRecordings/Text"), RecordingType.Personal)
        ];
    }
}
