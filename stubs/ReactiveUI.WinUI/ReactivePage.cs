// Stand-in for ReactiveUI.WinUI (not served): a Page whose ViewModel is a dependency property (IViewFor<T>).
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace ReactiveUI;

public partial class ReactivePage<TViewModel> : Page, IViewFor<TViewModel>
    where TViewModel : class
{
    public static readonly DependencyProperty ViewModelProperty =
        DependencyProperty.Register(nameof(ViewModel), typeof(TViewModel), typeof(ReactivePage<TViewModel>), new PropertyMetadata(null));

    public TViewModel BindingRoot => ViewModel;

    public TViewModel ViewModel
    {
        get => (TViewModel)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }

    object IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (TViewModel)value;
    }
}
