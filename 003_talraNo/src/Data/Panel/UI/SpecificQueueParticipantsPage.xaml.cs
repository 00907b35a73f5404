/*
 * Declares a non-generic page type that derives from ReactiveUI's ReactivePage, with
 * SpecificQueueParticipantsPageVm as its view model type. It adds no behavior of its own.
 */
using _talraNo.Models;
using _talraNo.UWP;
using ReactiveUI;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;

namespace _talraNo.Data.Panel.UI;

/// <summary>
/// XAML cannot name a generic base class, so pages derive from this closed type to get the typed
/// ReactivePage.
/// </summary>
public class SpecificQueueParticipantsPageReactive : ReactiveUI.ReactivePage<SpecificQueueParticipantsPageVm>
{
        public SpecificQueueParticipantsPageReactive()
        {
        }
}
