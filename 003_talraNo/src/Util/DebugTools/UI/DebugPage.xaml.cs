/*
 * Code-behind for the debug page, which gets its DebugPageVm from App on construction and joins
 * ReactiveUI activation.
 */
using System.Reactive;
using _talraNo.Data.Util.DebugTools;
using CommunityToolkit.WinUI.UI.Controls;
using DynamicData;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using ReactiveUI;

namespace _talraNo.Util.DebugTools.UI
{
    public partial class DebugPage
    {
        public DebugPage()
        {
            InitializeComponent();
            ViewModel = App.GetReactiveVm<DebugPageVm>();
            // Hooks the page into ReactiveUI's activation lifecycle; the handler registers nothing
            // to dispose.
            this.WhenActivated(_ => {});
        }
    }

    /// <summary>
    /// Non-generic base type, since XAML cannot name the generic ReactivePage&lt;DebugPageVm&gt;
    /// directly.
    /// </summary>
    public class ReactiveDebugPage : ReactiveUI.ReactivePage<DebugPageVm>
    {
    }
}
