/*
 * Declares a non-generic ReactivePage subclass bound to AllParticipantsPageVM, giving the page a
 * concrete base type.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Data.Util;
using CommunityToolkit.WinUI.UI.Controls;
using Microsoft.UI.Xaml.Controls;
using ReactiveUI;
using Microsoft.UI.Input;
using Windows.Foundation;
using FontAwesome6;

namespace _talraNo.Data.Panel.UI;

public class AllParticipantsPageReactive : ReactivePage<AllParticipantsPageVM>
{
}
