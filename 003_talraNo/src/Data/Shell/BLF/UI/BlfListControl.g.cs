#pragma warning disable 1591

using _talraNo.UI;

namespace _talraNo.Data.Shell.BLF.UI
{
    /// <summary>
    /// BlfListControl.
    /// </summary>
    public sealed partial class BlfListControl : global::Microsoft.UI.Xaml.Controls.UserControl
    {
        /// <summary>
        /// ItemsSourceProperty
        /// </summary>
        public static readonly global::Microsoft.UI.Xaml.DependencyProperty ItemsSourceProperty =
                global::Microsoft.UI.Xaml.DependencyProperty.Register(
                nameof(ItemsSource),
                typeof(global::System.Collections.ObjectModel.ReadOnlyCollection<BlfItem>),
                typeof(BlfListControl),
                new global::Microsoft.UI.Xaml.PropertyMetadata(default(global::System.Collections.ObjectModel.ReadOnlyCollection<BlfItem>)) );
    
        /// <summary>
        /// SelectedPageIndexProperty
        /// </summary>
        public static readonly global::Microsoft.UI.Xaml.DependencyProperty SelectedPageIndexProperty =
                global::Microsoft.UI.Xaml.DependencyProperty.Register(
                nameof(SelectedPageIndex),
                typeof(int),
                typeof(BlfListControl),
                new global::Microsoft.UI.Xaml.PropertyMetadata(0) );
    
        /// <summary>
        /// NumberOfPagesProperty
        /// </summary>
        public static readonly global::Microsoft.UI.Xaml.DependencyProperty NumberOfPagesProperty =
                global::Microsoft.UI.Xaml.DependencyProperty.Register(
                nameof(NumberOfPages),
                typeof(int),
                typeof(BlfListControl),
                new global::Microsoft.UI.Xaml.PropertyMetadata(1) );
    
        /// <summary>
        /// ActivateBlfCommandProperty
        /// </summary>
        public static readonly global::Microsoft.UI.Xaml.DependencyProperty ActivateBlfCommandProperty =
                global::Microsoft.UI.Xaml.DependencyProperty.Register(
                nameof(ActivateBlfCommand),
                typeof(global::System.Windows.Input.ICommand),
                typeof(BlfListControl),
                new global::Microsoft.UI.Xaml.PropertyMetadata(default(global::System.Windows.Input.ICommand)) );

        public global::System.IObservable<int> PageSizeStream = System.Reactive.Linq.Observable.Return<int>(34);
        public BlfListControl()
        {
            InitializeComponent();
        }
    
        /// <summary>
        /// ItemsSource
        /// </summary>
    
        public global::System.Collections.ObjectModel.ReadOnlyCollection<BlfItem> ItemsSource
        {
            get
            {
                return (global::System.Collections.ObjectModel.ReadOnlyCollection<BlfItem>)(this.GetValue(ItemsSourceProperty));
            }
            set
            {
                this.SetValue(ItemsSourceProperty, (object)value);
            }
        }
        /// <summary>
        /// SelectedPageIndex
        /// </summary>
    
        public int SelectedPageIndex
        {
            get
            {
                return (int)this.GetValue(SelectedPageIndexProperty);
            }
            set
            {
                this.SetValue(SelectedPageIndexProperty, value);
            }
        }
        /// <summary>
        /// NumberOfPages
        /// </summary>
    
        public int NumberOfPages
        {
            get
            {
                return (int)this.GetValue(NumberOfPagesProperty);
            }
            set
            {
                this.SetValue(NumberOfPagesProperty, value);
            }
        }
        /// <summary>
        /// ActivateBlfCommand
        /// </summary>
    
        public global::System.Windows.Input.ICommand ActivateBlfCommand
        {
            get
            {
                return (global::System.Windows.Input.ICommand)(this.GetValue(ActivateBlfCommandProperty));
            }
            set
            {
                this.SetValue(ActivateBlfCommandProperty, value);
            }
        }

        private void ItemsView_ItemInvoked(global::Microsoft.UI.Xaml.Controls.ItemsView sender, global::Microsoft.UI.Xaml.Controls.ItemsViewItemInvokedEventArgs args)
        {
            if (args.InvokedItem is BlfItem blfItem)
            {
                ActivateBlfCommand?.CheckAndExecute(blfItem);
            }
        }
    }
}

#pragma warning restore 1591
