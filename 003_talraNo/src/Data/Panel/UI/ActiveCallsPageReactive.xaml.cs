/*
 * Declares the active calls page as a ReactiveUI ReactivePage typed to ActiveCallsVM.
 */
using ReactiveUI;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using _talraNo.Data.Util;
using DynamicData.Binding;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using Windows.Foundation;
using Windows.Foundation.Collections;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Network.MyPhone.State;
using Serilog;
using DynamicData;

namespace _talraNo.Data.Panel.UI;

public class ActiveCallsPageReactive : ReactivePage<ActiveCallsVM>
{
    /// <summary>
    /// The constructor body is empty, so no components, view model or bindings are set up here.
    /// </summary>
    public ActiveCallsPageReactive()
    {
    }
}
