#pragma warning disable 1591

namespace _talraNo.Data.OverrideOfficeHours.UI
{
    public sealed partial class AnnouncementPromptSelector : Microsoft.UI.Xaml.Controls.UserControl
    {
        /// <summary>
        /// UploadCommand Dependency Property
        /// </summary>
        public static readonly global::Microsoft.UI.Xaml.DependencyProperty UploadCommandProperty =
            global::Microsoft.UI.Xaml.DependencyProperty.Register(
                "UploadCommand", typeof(global::System.Windows.Input.ICommand), typeof(global::_talraNo.Data.OverrideOfficeHours.UI.AnnouncementPromptSelector), new global::Microsoft.UI.Xaml.PropertyMetadata(default(global::System.Windows.Input.ICommand)));

        /// <summary>
        /// RecordCommand Dependency Property
        /// </summary>
        public static readonly global::Microsoft.UI.Xaml.DependencyProperty RecordCommandProperty =
            global::Microsoft.UI.Xaml.DependencyProperty.Register(
                "RecordCommand", typeof(global::System.Windows.Input.ICommand), typeof(global::_talraNo.Data.OverrideOfficeHours.UI.AnnouncementPromptSelector), new global::Microsoft.UI.Xaml.PropertyMetadata(default(global::System.Windows.Input.ICommand)));

        /// <summary>
        /// RecordViaCallCommand Dependency Property
        /// </summary>
        public static readonly global::Microsoft.UI.Xaml.DependencyProperty RecordViaCallCommandProperty =
            global::Microsoft.UI.Xaml.DependencyProperty.Register(
                "RecordViaCallCommand", typeof(global::System.Windows.Input.ICommand), typeof(global::_talraNo.Data.OverrideOfficeHours.UI.AnnouncementPromptSelector), new global::Microsoft.UI.Xaml.PropertyMetadata(default(global::System.Windows.Input.ICommand)));

        /// <summary>
        /// DownloadCommand Dependency Property
        /// </summary>
        public static readonly global::Microsoft.UI.Xaml.DependencyProperty DownloadCommandProperty =
            global::Microsoft.UI.Xaml.DependencyProperty.Register(
                "DownloadCommand", typeof(global::System.Windows.Input.ICommand), typeof(global::_talraNo.Data.OverrideOfficeHours.UI.AnnouncementPromptSelector), new global::Microsoft.UI.Xaml.PropertyMetadata(default(global::System.Windows.Input.ICommand)));

        /// <summary>
        /// RevealInExplorerCommand Dependency Property
        /// </summary>
        public static readonly global::Microsoft.UI.Xaml.DependencyProperty RevealInExplorerCommandProperty =
            global::Microsoft.UI.Xaml.DependencyProperty.Register(
                "RevealInExplorerCommand", typeof(global::System.Windows.Input.ICommand), typeof(global::_talraNo.Data.OverrideOfficeHours.UI.AnnouncementPromptSelector), new global::Microsoft.UI.Xaml.PropertyMetadata(default(global::System.Windows.Input.ICommand)));

        /// <summary>
        /// DeleteCommand Dependency Property
        /// </summary>
        public static readonly global::Microsoft.UI.Xaml.DependencyProperty DeleteCommandProperty =
            global::Microsoft.UI.Xaml.DependencyProperty.Register(
                "DeleteCommand", typeof(global::System.Windows.Input.ICommand), typeof(global::_talraNo.Data.OverrideOfficeHours.UI.AnnouncementPromptSelector), new global::Microsoft.UI.Xaml.PropertyMetadata(default(global::System.Windows.Input.ICommand)));

        /// <summary>
        /// Selector Dependency Property
        /// </summary>
        public static readonly global::Microsoft.UI.Xaml.DependencyProperty SelectorProperty =
            global::Microsoft.UI.Xaml.DependencyProperty.Register(
                "Selector", typeof(global::_talraNo.Controls.Selectors.DynamicSelectorVm<_talraNo.Data.OverrideOfficeHours.UI.AnnouncementPromptItem>), typeof(global::_talraNo.Data.OverrideOfficeHours.UI.AnnouncementPromptSelector), new global::Microsoft.UI.Xaml.PropertyMetadata(default(global::_talraNo.Controls.Selectors.DynamicSelectorVm<_talraNo.Data.OverrideOfficeHours.UI.AnnouncementPromptItem>)));

        public global::System.Windows.Input.ICommand UploadCommand
        {
            get
            {
                return (global::System.Windows.Input.ICommand) GetValue(UploadCommandProperty);
            }

            set
            {
                SetValue(UploadCommandProperty, value);
            }
        }

        public global::System.Windows.Input.ICommand RecordCommand
        {
            get
            {
                return (global::System.Windows.Input.ICommand) GetValue(RecordCommandProperty);
            }

            set
            {
                SetValue(RecordCommandProperty, value);
            }
        }

        public global::System.Windows.Input.ICommand RecordViaCallCommand
        {
            get
            {
                return (global::System.Windows.Input.ICommand) GetValue(RecordViaCallCommandProperty);
            }

            set
            {
                SetValue(RecordViaCallCommandProperty, value);
            }
        }

        public global::System.Windows.Input.ICommand DownloadCommand
        {
            get
            {
                return (global::System.Windows.Input.ICommand) GetValue(DownloadCommandProperty);
            }

            set
            {
                SetValue(DownloadCommandProperty, value);
            }
        }

        public global::System.Windows.Input.ICommand RevealInExplorerCommand
        {
            get
            {
                return (global::System.Windows.Input.ICommand) GetValue(RevealInExplorerCommandProperty);
            }

            set
            {
                SetValue(RevealInExplorerCommandProperty, value);
            }
        }

        public global::System.Windows.Input.ICommand DeleteCommand
        {
            get
            {
                return (global::System.Windows.Input.ICommand) GetValue(DeleteCommandProperty);
            }

            set
            {
                SetValue(DeleteCommandProperty, value);
            }
        }

        public global::_talraNo.Controls.Selectors.DynamicSelectorVm<_talraNo.Data.OverrideOfficeHours.UI.AnnouncementPromptItem> Selector
        {
            get
            {
                return (global::_talraNo.Controls.Selectors.DynamicSelectorVm<_talraNo.Data.OverrideOfficeHours.UI.AnnouncementPromptItem>) GetValue(SelectorProperty);
            }

            set
            {
                SetValue(SelectorProperty, value);
            }
        }

        public AnnouncementPromptSelector()
        {
            this.InitializeComponent();
        }
    }
}

#pragma warning restore 1591
