using Microsoft.UI.Xaml.Controls;

namespace _talraNo.Controls;

/// <summary>
/// One row of a list or suggestion box: holds the row's content.
/// </summary>
public sealed class RowAction : ContentControl
{
}
