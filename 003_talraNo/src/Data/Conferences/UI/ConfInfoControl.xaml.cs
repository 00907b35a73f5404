using Microsoft.UI.Xaml.Controls;

namespace _talraNo.Data.Conferences.UI;

public sealed partial class ConfInfoControl : UserControl
{
    public ConfInfoControl()
    {
        // Builds the visual tree from the markup file; named elements stay null until this call
        // runs.
        InitializeComponent();
    }
}
