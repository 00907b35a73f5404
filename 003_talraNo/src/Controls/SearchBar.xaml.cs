/*
 * A user control that groups a search text field, an optional filter selector and a slot for extra
 * content. Its state lives in seven dependency properties, so a host can bind the search text,
 * placeholder, filter items, selected filter item, filter width, filter enablement and the extra
 * content, while each property wrapper only forwards to GetValue or SetValue. The ContentProperty
 * attribute sends content written inside the control's tag to AdditionalContent. SetSelectedIndex
 * works on the named Filter element directly, and the static ShouldShowFilter decides the filter's
 * visibility from its items source and the current search text.
 */
namespace _talraNo.Controls
{
    [global::Microsoft.UI.Xaml.Markup.ContentProperty(Name = "AdditionalContent")]
    public sealed partial class SearchBar : global::Microsoft.UI.Xaml.Controls.UserControl
    {

        /// <summary>
        /// The default is an empty string rather than null, so reading SearchText before anything
        /// is set returns an empty string.
        /// </summary>
        public static readonly global::Microsoft.UI.Xaml.DependencyProperty SearchTextProperty = global::Microsoft.UI.Xaml.DependencyProperty.Register(
                    nameof(SearchText),
                    typeof(string),
                    typeof(global::_talraNo.Controls.SearchBar),
                    new global::Microsoft.UI.Xaml.PropertyMetadata(string.Empty)
                );

        public static readonly global::Microsoft.UI.Xaml.DependencyProperty PlaceholderTextProperty = global::Microsoft.UI.Xaml.DependencyProperty.Register(
                    nameof(PlaceholderText),
                    typeof(string),
                    typeof(global::_talraNo.Controls.SearchBar),
                    new global::Microsoft.UI.Xaml.PropertyMetadata(string.Empty)
                );

        /// <summary>
        /// Typed as object so that any collection can be assigned. The default is null, which
        /// ShouldShowFilter treats as having no filter and collapses it.
        /// </summary>
        public static readonly global::Microsoft.UI.Xaml.DependencyProperty FilterItemsSourceProperty = global::Microsoft.UI.Xaml.DependencyProperty.Register(
                    nameof(FilterItemsSource),
                    typeof(object),
                    typeof(global::_talraNo.Controls.SearchBar),
                    new global::Microsoft.UI.Xaml.PropertyMetadata(null)
                );

        /// <summary>
        /// Holds the selected filter item as a plain object with a null default. It is a separate
        /// value from the index that SetSelectedIndex writes.
        /// </summary>
        public static readonly global::Microsoft.UI.Xaml.DependencyProperty FilterSelectedItemProperty = global::Microsoft.UI.Xaml.DependencyProperty.Register(
                    nameof(FilterSelectedItem),
                    typeof(object),
                    typeof(global::_talraNo.Controls.SearchBar),
                    new global::Microsoft.UI.Xaml.PropertyMetadata(null)
                );

        /// <summary>
        /// Written as 110.0 so the boxed default is a double, matching the registered type. A boxed
        /// int default would make the (double) unboxing cast in FilterWidth throw
        /// InvalidCastException.
        /// </summary>
        public static readonly global::Microsoft.UI.Xaml.DependencyProperty FilterWidthProperty = global::Microsoft.UI.Xaml.DependencyProperty.Register(
                    nameof(FilterWidth),
                    typeof(double),
                    typeof(global::_talraNo.Controls.SearchBar),
                    new global::Microsoft.UI.Xaml.PropertyMetadata(110.0)
                );

        /// <summary>
        /// Defaults to true, so the filter starts enabled unless a host turns it off.
        /// </summary>
        public static readonly global::Microsoft.UI.Xaml.DependencyProperty IsFilterEnabledProperty = global::Microsoft.UI.Xaml.DependencyProperty.Register(
                    nameof(IsFilterEnabled),
                    typeof(bool),
                    typeof(global::_talraNo.Controls.SearchBar),
                    new global::Microsoft.UI.Xaml.PropertyMetadata(true)
                );

        /// <summary>
        /// Receives the child content placed inside the control's tag, through the ContentProperty
        /// attribute on the class.
        /// </summary>
        public static readonly global::Microsoft.UI.Xaml.DependencyProperty AdditionalContentProperty = global::Microsoft.UI.Xaml.DependencyProperty.Register(
                    nameof(AdditionalContent),
                    typeof(global::Microsoft.UI.Xaml.UIElement),
                    typeof(global::_talraNo.Controls.SearchBar),
                    new global::Microsoft.UI.Xaml.PropertyMetadata(null)
                );

        public SearchBar()
        {
            // Loads the control's markup and creates its named parts. Filter must exist before
            // SetSelectedIndex is called.
            this.InitializeComponent();
        }


        public string SearchText
        {
            get
            {
                return (string)GetValue(SearchTextProperty);
            }

            set
            {
                SetValue(SearchTextProperty, value);
            }
        }


        public string PlaceholderText
        {
            get
            {
                return (string)GetValue(PlaceholderTextProperty);
            }

            set
            {
                SetValue(PlaceholderTextProperty, value);
            }
        }


        public object FilterItemsSource
        {
            get
            {
                return (object)GetValue(FilterItemsSourceProperty);
            }

            set
            {
                SetValue(FilterItemsSourceProperty, value);
            }
        }


        public object FilterSelectedItem
        {
            get
            {
                return (object)GetValue(FilterSelectedItemProperty);
            }

            set
            {
                SetValue(FilterSelectedItemProperty, value);
            }
        }


        public double FilterWidth
        {
            get
            {
                return (double)GetValue(FilterWidthProperty);
            }

            set
            {
                SetValue(FilterWidthProperty, value);
            }
        }


        public bool IsFilterEnabled
        {
            get
            {
                return (bool)GetValue(IsFilterEnabledProperty);
            }

            set
            {
                SetValue(IsFilterEnabledProperty, value);
            }
        }


        public global::Microsoft.UI.Xaml.UIElement AdditionalContent
        {
            get
            {
                return (global::Microsoft.UI.Xaml.UIElement)GetValue(AdditionalContentProperty);
            }

            set
            {
                SetValue(AdditionalContentProperty, value);
            }
        }


        /// <summary>
        /// Writes the index straight to Filter, bypassing the FilterSelectedItem property. The idx
        /// value is passed through unchanged, so how an out-of-range value is handled is left to
        /// Filter.
        /// </summary>
        public void SetSelectedIndex(int idx)
        {
            Filter.SelectedIndex = idx;
        }


        /// <summary>
        /// Depends only on its two arguments. It returns Collapsed when there is no items source,
        /// or when StringExtensions.IsEmpty reports the search text as non-empty, and Visible
        /// otherwise. For example, a set source with an empty search returns Visible, the same
        /// source with "abc" returns Collapsed, and a null source returns Collapsed whatever the
        /// text.
        /// </summary>
        public static global::Microsoft.UI.Xaml.Visibility ShouldShowFilter(object filterItemsSource, string searchText)
        {
            if (filterItemsSource == null || !global::_talraNo.Data.Util.StringExtensions.IsEmpty(searchText))
            {
                return global::Microsoft.UI.Xaml.Visibility.Collapsed;
            }
            return global::Microsoft.UI.Xaml.Visibility.Visible;
        }
    }
}
