/*
 * Presents profiles to the list page as a read-only bindable collection of BindingProfile items.
 * It also offers commands to remove, toggle and add profiles, and a ReactiveUI activator.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Windows.Input;
using DynamicData;
using DynamicData.Binding;
using _talraNo.Data.Profiles.UI;
using _talraNo.Data.Util;
using _talraNo.Data.Util.UI;

using ReactiveUI;

namespace _talraNo.Data.Profiles.UI
{
    public class ProfilesListVm : ReactiveObject, IActivatableViewModel
    {
        private readonly ReadOnlyObservableCollection<BindingProfile> _items;

        public ReadOnlyObservableCollection<BindingProfile> ProfileItems => _items;
        public ICommand RemoveCommand { get; }

        public ICommand ToggleCommand { get; }

        public ICommand AddProfile { get; }
        /// <summary>
        /// The page's WhenActivated call drives this activator.
        /// </summary>
        public ViewModelActivator Activator { get; }
    }
}
